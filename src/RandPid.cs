/*
 * Builds and walks a 64-bit linear congruential sequence. sha1seed packs MAC, counter, timer, date
 * and time values into one padded SHA-1 block, compresses it, and advances the first two output
 * words once with ransuu. The constructors hold consecutive states in s with their upper halves in
 * r; extend, rotate and rn grow, slide and scale that window.
 */
using System;

namespace cstest1
{
    public class RandPid
    {
        public ulong[] s;
        public uint[] r;
        public int size;

        /// <summary>
        /// Packs a two-digit decimal into binary-coded decimal, e.g. 47 gives 4*16+7 = 0x47; only
        /// 0..99 fit one byte.
        /// </summary>
        private static uint ToBcd(int x)
        {
            return (uint)(x / 10 * 16 + x % 10);
        }

        // left rotate
        private static UInt32 SHA1Rot(Int32 bits, UInt32 word)
        {
            return (word << bits) | (word >> (32 - bits));
        }

        /// <summary>
        /// The SHA-1 round functions: choice for rounds 0..19, parity for 20..39 and 60..79, and
        /// majority for 40..59.
        /// </summary>
        private static UInt32 f00(UInt32 b, UInt32 c, UInt32 d) { return ((b & c) | ((~b) & d)); }
        private static UInt32 f20(UInt32 b, UInt32 c, UInt32 d) { return (b ^ c ^ d); }
        private static UInt32 f40(UInt32 b, UInt32 c, UInt32 d) { return ((b & c) | (b & d) | (c & d)); }
        private static UInt32 f60(UInt32 b, UInt32 c, UInt32 d) { return (b ^ c ^ d); }

        /// <summary>
        /// year is the two-digit offset from 2000. The result is the day of week, 0 = Sunday
        /// .. 6 = Saturday. An invalid date throws.
        /// </summary>
        private static uint youbiget(int year, int month, int day)
        {
            DateTime dt = new DateTime(2000 + year, month, day);
            return (uint)dt.DayOfWeek;
        }

        public static ulong sha1seed(uint mac1, uint mac2, uint nazo1, uint nazo2, uint nazo3, uint nazo4, uint nazo5, uint VCount, uint Timer0, uint Frame, uint GxStat, int year, int month, int day, int hour, int min, int sec)
        {
            return sha1seed(mac1, mac2, nazo1, nazo2, nazo3, nazo4, nazo5, VCount, Timer0, Frame, GxStat, year, month, day, hour, min, sec, 0x3FF);
        }

        // compute pseudorandom seed on initialization
        public static ulong sha1seed(uint mac1, uint mac2, uint nazo1, uint nazo2, uint nazo3, uint nazo4, uint nazo5, uint VCount, uint Timer0, uint Frame, uint GxStat, int year, int month, int day, int hour, int min, int sec, uint key)
        {
            UInt32[] w = new UInt32[16];
            UInt32 A, B, C, D, E, T;
            // make frame complience
            UInt32 mac1p = GxStat ^ Frame;
            // swap mac[]
            mac1 ^= (mac1p >> 24 & 0xFF) | (mac1p >> 8 & 0xFF00) | (mac1p << 8 & 0xFF0000) | (mac1p << 24 & 0xFF000000);

            // Each nazo word is byte-reversed so its little-endian value enters SHA-1, which reads
            // words big-endian; mac2 and mac1 go in unreversed.
            w[0] = ((nazo1 & 0xFF) << 24) | ((nazo1 & 0xFF00) << 8) | ((nazo1 & 0xFF0000) >> 8) | ((nazo1 & 0xFF000000) >> 24);
            w[1] = ((nazo2 & 0xFF) << 24) | ((nazo2 & 0xFF00) << 8) | ((nazo2 & 0xFF0000) >> 8) | ((nazo2 & 0xFF000000) >> 24);
            w[2] = ((nazo3 & 0xFF) << 24) | ((nazo3 & 0xFF00) << 8) | ((nazo3 & 0xFF0000) >> 8) | ((nazo3 & 0xFF000000) >> 24);
            w[3] = ((nazo4 & 0xFF) << 24) | ((nazo4 & 0xFF00) << 8) | ((nazo4 & 0xFF0000) >> 8) | ((nazo4 & 0xFF000000) >> 24);
            w[4] = ((nazo5 & 0xFF) << 24) | ((nazo5 & 0xFF00) << 8) | ((nazo5 & 0xFF0000) >> 8) | ((nazo5 & 0xFF000000) >> 24);
            UInt32 vcnt = (VCount << 16) | Timer0;
            w[5] = ((vcnt & 0xFF) << 24) | ((vcnt & 0xFF00) << 8) | ((vcnt & 0xFF0000) >> 8) | ((vcnt & 0xFF000000) >> 24);
            w[6] = mac2;
            w[7] = mac1;
            UInt32 youbi = youbiget(year, month, day);
            // Year, month and day as BCD bytes with the weekday in the low byte; youbiget throws
            // for an impossible date.
            w[8] = (ToBcd(year) << 24) | (ToBcd(month) << 16) | (ToBcd(day) << 8) | youbi;
            // Afternoon hours carry 0x40 in the hour byte: hour 15, min 7, sec 30 gives
            // (0x15+0x40)<<24 | 0x07<<16 | 0x30<<8 = 0x55073000.
            if (hour < 12)
            {
                w[9] = (ToBcd(hour) << 24) | (ToBcd(min) << 16) | (ToBcd(sec) << 8);
            }
            else
            {
                w[9] = ((ToBcd(hour) + 0x40) << 24) | (ToBcd(min) << 16) | (ToBcd(sec) << 8);
            }
            // The 0x1A0-bit length in w[15] is 52 bytes, so the message spans w[0]..w[12] and
            // these two words are zero.
            w[10] = 0x00000000;
            w[11] = 0x00000000;
            // With the default key 0x3FF, flag is 0x2FFF and w[12] becomes 0xFF2F0000: the low
            // byte moves to the top and the next byte sits below it.
            UInt32 flag = key ^ 0x2C00;
            w[12] = ((flag & 0xFF) << 24) | ((flag >> 8) << 16);
            w[13] = 0x80000000; // SHA1-padding: first bit = 1
            w[14] = 0x00000000;
            w[15] = 0x000001A0; // length = 0x1A0

            A = 0x67452301;
            B = 0xEFCDAB89;
            C = 0x98BADCFE;
            D = 0x10325476;
            E = 0xC3D2E1F0;

            // The first 16 rounds read the block directly; later rounds overwrite w as a 16-word
            // ring, where offsets 13, 8 and 2 from j hold the words 3, 8 and 14 rounds back.
            for (uint i = 0; i < 16; i++)
            {
                UInt32 j = i & 0xF;
                T = SHA1Rot(5, A) + f00(B, C, D) + E + w[j] + 1518500249;
                E = D;
                D = C;
                C = SHA1Rot(30, B);
                B = A;
                A = T;
            }
            for (uint i = 16; i < 20; i++)
            {
                UInt32 j = i & 0xF;
                w[j] = SHA1Rot(1, w[(j + 13) & 0xF] ^ w[(j + 8) & 0xF] ^ w[(j + 2) & 0xF] ^ w[j]);
                T = SHA1Rot(5, A) + f00(B, C, D) + E + w[j] + 1518500249;
                E = D;
                D = C;
                C = SHA1Rot(30, B);
                B = A;
                A = T;
            }
            for (uint i = 20; i < 40; i++)
            {
                UInt32 j = i & 0xF;
                w[j] = SHA1Rot(1, w[(j + 13) & 0xF] ^ w[(j + 8) & 0xF] ^ w[(j + 2) & 0xF] ^ w[j]);
                T = SHA1Rot(5, A) + f20(B, C, D) + E + w[j] + 1859775393;
                E = D;
                D = C;
                C = SHA1Rot(30, B);
                B = A;
                A = T;
            }
            for (uint i = 40; i < 60; i++)
            {
                UInt32 j = i & 0xF;
                w[j] = SHA1Rot(1, w[(j + 13) & 0xF] ^ w[(j + 8) & 0xF] ^ w[(j + 2) & 0xF] ^ w[j]);
                T = SHA1Rot(5, A) + f40(B, C, D) + E + w[j] + 2400959708;
                E = D;
                D = C;
                C = SHA1Rot(30, B);
                B = A;
                A = T;
            }
            for (uint i = 60; i < 80; i++)
            {
                UInt32 j = i & 0xF;
                w[j] = SHA1Rot(1, w[(j + 13) & 0xF] ^ w[(j + 8) & 0xF] ^ w[(j + 2) & 0xF] ^ w[j]);
                T = SHA1Rot(5, A) + f60(B, C, D) + E + w[j] + 3395469782;
                E = D;
                D = C;
                C = SHA1Rot(30, B);
                B = A;
                A = T;
            }
            // Only A and B get their initial values added back, since only they feed the seed;
            // each is byte-reversed and B becomes the high half.
            A += 0x67452301;
            B += 0xEFCDAB89;
            UInt32 Aswap = ((A & 0xFF) << 24) | ((A & 0xFF00) << 8) | ((A & 0xFF0000) >> 8) | ((A & 0xFF000000) >> 24);
            UInt32 Bswap = ((B & 0xFF) << 24) | ((B & 0xFF00) << 8) | ((B & 0xFF0000) >> 8) | ((B & 0xFF000000) >> 24);
            ulong seed = (ulong)Bswap << 32 | Aswap;
            return ransuu(seed);
        }

        /// <summary>
        /// Requires num ≥ 1, since s[0] is always written; each s[i+1] is ransuu(s[i]) and r[i] is
        /// the upper 32 bits of s[i].
        /// </summary>
        public RandPid(int num, ulong seed)
        {
            size = num;
            s = new ulong[num];
            r = new uint[num];
            s[0] = seed;
            r[0] = (uint)(s[0] >> 32);
            for (int i = 0; i < num - 1; i++)
            {
                s[i + 1] = ransuu(s[i]);
                r[i + 1] = (uint)(s[i + 1] >> 32);
            }
        }

        public RandPid(int num, ulong seed, int offset)
        {
            size = num;
            s = new ulong[num];
            r = new uint[num];
            s[0] = seed;
            // Skips offset states first, e.g. offset 2 makes s[0] = ransuu(ransuu(seed)); zero or
            // negative offset skips none.
            for (int i = 0; i < offset; i++)
            {
                s[0] = ransuu(s[0]);
            }
            r[0] = (uint)(s[0] >> 32);
            for (int i = 0; i < num - 1; i++)
            {
                s[i + 1] = ransuu(s[i]);
                r[i + 1] = (uint)(s[i + 1] >> 32);
            }
        }

        /// <summary>
        /// Does nothing unless num exceeds size; Array.Resize keeps the existing states and the
        /// chain continues from s[size-1], so existing entries do not change.
        /// </summary>
        public void extend(int num)
        {
            if (num > size)
            {
                Array.Resize(ref s, num);
                r = new uint[num];
                for (int i = 0; i < size; i++)
                {
                    r[i] = (uint)(s[i] >> 32);
                }
                for (int i = size - 1; i < num - 1; i++)
                {
                    s[i + 1] = ransuu(s[i]);
                    r[i + 1] = (uint)(s[i + 1] >> 32);
                }
                size = num;
            }
        }

        /// <summary>
        /// Drops s[0] and appends the next state, e.g. [a,b,c] becomes [b,c,ransuu(c)], keeping the
        /// chain rule intact.
        /// </summary>
        public void rotate()
        {
            for (int i = 0; i < size - 1; i++)
            {
                s[i] = s[i + 1];
                r[i] = r[i + 1];
            }
            s[size - 1] = ransuu(s[size - 1]);
            r[size - 1] = (uint)(s[size - 1] >> 32);
        }

        // シード計算
        public static UInt64 ransuu(UInt64 seed)
        {
            // In an unchecked context the multiply-add wraps modulo 2^64, giving one 64-bit LCG
            // step.
            return (seed * 0x5d588b656c078965) + 0x269ec3;
        }

        public int rn(int num, int pattern)
        {
            // Maps r[num] into 0..pattern-1 for positive pattern by taking the high 32 bits of the
            // 64-bit product, e.g. r 0x80000000 with pattern 25 gives 12.
            return (int)((ulong)((long)r[num] * pattern) >> 32);
        }

    }
}
