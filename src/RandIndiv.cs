/*
 * Implements the MT19937 Mersenne Twister. settable fills the 624-word state t from a seed,
 * retable regenerates all of t in place, copying each old word into t2 just before replacing it,
 * and getkotai tempers one word of t. Call settable, then retable, before reading; each later
 * retable gives the next 624 values.
 */
namespace cstest1
{
    public class RandIndiv
    {
        uint[] t;
        uint[] t2;

        public RandIndiv()
        {
            t = new uint[624];
            t2 = new uint[624];
        }

        public void settable(uint seed)
        {
            t[0] = seed;
            for (ulong i = 1; i <= 623; i++)
            {
                // The multiply runs in 64 bits, and the cast keeps the low 32, which is the
                // product modulo 2^32 that the recurrence needs.
                t[i] = (uint)(((t[i - 1] >> 30) ^ t[i - 1]) * 1812433253UL + i);
            }
        }

        public void retable()
        {
            int num = 0;
            uint temp;

            while (num <= 226)
            {
                t2[num] = t[num];
                temp = (t[num] & 0x80000000) + (t[num + 1] & 0x7FFFFFFF);
                temp = (temp >> 1) ^ t[num + 397];
                if (t[num + 1] % 2 == 1)
                {
                    t[num] = temp ^ 0x9908B0DF;
                }
                else
                {
                    t[num] = temp;
                }
                num++;
            }
            // From num 227 on, the partner index num+397 would pass 623, so it wraps to num-227, a
            // word this pass has already replaced.
            while (num <= 622)
            {
                t2[num] = t[num];
                temp = ((t[num] & 0x80000000) + (t[num + 1] & 0x7FFFFFFF));
                temp = (temp >> 1) ^ t[num - 227];
                if (t[num + 1] % 2 == 1)
                {
                    t[num] = temp ^ 0x9908B0DF;
                }
                else
                {
                    t[num] = temp;
                }
                num++;
            }
            t2[623] = t[623];
            temp = (t[623] & 0x80000000) + (t[0] & 0x7FFFFFFF);
            temp = (temp >> 1) ^ t[396];
            if (t[0] % 2 == 1)
            {
                t[623] = temp ^ 0x9908B0DF;
            }
            else
            {
                t[623] = temp;
            }
        }

        public int getkotai(int num)
        {
            uint kotai = t[num];
            kotai = kotai ^ (kotai >> 11);
            kotai = kotai ^ ((kotai << 7) & 0x9D2C5680);
            kotai = kotai ^ ((kotai << 15) & 0xEFC60000);
            kotai = kotai ^ (kotai >> 18);
            // Keeps only the top five bits, so the result is 0..31; num must be 0..623.
            return ((int)(kotai >> (32 - 5)));
        }
    }
}
