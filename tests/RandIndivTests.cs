/*
 * Checks that after settable(5489) and retable, getkotai(i) matches the top five bits of reference
 * MT19937 output i.
 */
using Xunit;

namespace cstest1.Tests
{
    // Expected values come from numpy: RandomState(5489).randint(0, 2**32, size=1248, dtype=np.uint64) >> 27.
    public class RandIndivTests
    {
        [Fact]
        public void Getkotai_GivesTopFiveBitsOfMt19937()
        {
            RandIndiv m = new RandIndiv();
            m.settable(5489);
            m.retable();
            Assert.Equal(new[] { 26, 4, 28 }, new[] { m.getkotai(0), m.getkotai(1), m.getkotai(2) });
        }

        [Fact]
        public void Retable_LastWordsAndSecondPass()
        {
            RandIndiv m = new RandIndiv();
            m.settable(5489);
            m.retable();
            // Indices 620 to 623 are the last words of a 624-entry table; the second retable must
            // continue with outputs 624 onward, hence 1248 reference values.
            Assert.Equal(new[] { 21, 13, 16, 29 }, new[] { m.getkotai(620), m.getkotai(621), m.getkotai(622), m.getkotai(623) });
            m.retable();
            Assert.Equal(new[] { 31, 4, 20 }, new[] { m.getkotai(0), m.getkotai(1), m.getkotai(2) });
        }
    }
}
