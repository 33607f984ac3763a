/*
 * Pins RandPid to externally computed values: the sha1seed result, the LCG states that follow it,
 * and how the constructors, extend, rotate and rn read them. Each r entry is expected to be the
 * high 32 bits of the matching state, so each slice of states shows which window a test expects.
 */
using System;
using Xunit;

namespace cstest1.Tests
{
    // Expected values were computed with Python (hashlib for SHA-1, plain integers for the LCG),
    // not with this library.
    public class RandPidTests
    {
        const uint mac1 = 0x12345678, mac2 = 0x9ABC, n1 = 0x02215F10, n2 = 0x0221600C, n3 = 0x0221600C, n4 = 0x02216058, n5 = 0x02216058;
        const ulong seed = 0x98265F5BCF6908B3;
        // seed and the next four LCG states
        static readonly ulong[] states = { 0x98265F5BCF6908B3, 0xC7E05C61CB23D862, 0x4CA60A3996C56F6D, 0x420669D12CA7E9C4, 0xF84465F68EDBBD17 };

        [Fact]
        public void Sha1seed_AfternoonDefaultKey_And_MorningGivenKey()
        {
            Assert.Equal(seed, RandPid.sha1seed(mac1, mac2, n1, n2, n3, n4, n5, 0x60, 0xC79, 8, 0x06000000, 10, 9, 18, 15, 30, 45));
            // The trailing 0x3FE is passed as the key; the first call omits it and uses the
            // default.
            Assert.Equal(0x950F5C9A58D93FA0UL, RandPid.sha1seed(mac1, mac2, n1, n2, n3, n4, n5, 0x60, 0xC79, 8, 0x06000000, 10, 9, 18, 9, 5, 7, 0x3FE));
        }

        [Fact]
        public void Sha1seed_InvalidDate_Throws()
        {
            // Month 2 with day 30 is no real date, so sha1seed must throw instead of returning a
            // seed.
            Assert.Throws<ArgumentOutOfRangeException>(() => RandPid.sha1seed(mac1, mac2, n1, n2, n3, n4, n5, 0x60, 0xC79, 8, 0x06000000, 10, 2, 30, 15, 30, 45));
        }

        [Fact]
        public void Constructors_HoldLcgStatesAndHighWords()
        {
            RandPid plain = new RandPid(3, seed);
            Assert.Equal(states[..3], plain.s);
            Assert.Equal(new uint[] { 0x98265F5B, 0xC7E05C61, 0x4CA60A39 }, plain.r);
            // The third argument skips that many states, so this window starts at states[2].
            RandPid offset = new RandPid(3, seed, 2);
            Assert.Equal(states[2..], offset.s);
            Assert.Equal(new uint[] { 0x4CA60A39, 0x420669D1, 0xF84465F6 }, offset.r);
        }

        [Fact]
        public void Extend_KeepsStatesAndContinues_NotLargerChangesNothing()
        {
            RandPid p = new RandPid(3, seed);
            p.extend(5);
            Assert.Equal(5, p.size);
            Assert.Equal(states, p.s);
            Assert.Equal(0xF84465F6u, p.r[4]);
            p.extend(5);
            p.extend(2);
            Assert.Equal(5, p.size);
            Assert.Equal(states, p.s);
        }

        [Fact]
        public void Rotate_SlidesByOneAndAppendsNext()
        {
            RandPid p = new RandPid(3, seed);
            p.rotate();
            Assert.Equal(states[1..4], p.s);
            Assert.Equal(new uint[] { 0xC7E05C61, 0x4CA60A39, 0x420669D1 }, p.r);
        }

        [Fact]
        public void Rn_ScalesHighWord()
        {
            // A high word of 0x80000000 is half of 2^32, so scaling to 100 gives 50.
            Assert.Equal(50, new RandPid(1, 0x8000000000000000).rn(0, 100));
        }
    }
}
