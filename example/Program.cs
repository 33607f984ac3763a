/*
 * Derives a 64-bit seed with sha1seed, prints a four-entry RandPid window as hex words with rn
 * scaled to 100, grows it to six and slides it by one, then seeds RandIndiv with the seed's high
 * word and prints six getkotai values.
 */
using System;

namespace cstest1
{
    class Program
    {
        static void Print(RandPid p)
        {
            for (int i = 0; i < p.size; i++)
            {
                Console.WriteLine("r[{0}] = {1:X8}  rn({0}, 100) = {2}", i, p.r[i], p.rn(i, 100));
            }
        }

        static void Main()
        {
            // Start-up values and the date and time 2010-09-18 15:30:45, with the default key.
            ulong seed = RandPid.sha1seed(0x12345678, 0x9ABC, 0x02215F10, 0x0221600C, 0x0221600C, 0x02216058, 0x02216058, 0x60, 0xC79, 8, 0x06000000, 10, 9, 18, 15, 30, 45);
            Console.WriteLine("seed = {0:X16}", seed);

            RandPid p = new RandPid(4, seed);
            Print(p);
            // The four existing entries are kept and two added; rotate then drops the first, so
            // the second printout starts with the old r[1].
            p.extend(6);
            p.rotate();
            Console.WriteLine("after extend(6) and rotate():");
            Print(p);

            RandIndiv m = new RandIndiv();
            m.settable((uint)(seed >> 32));
            m.retable();
            for (int i = 0; i < 6; i++)
            {
                Console.WriteLine("getkotai({0}) = {1}", i, m.getkotai(i));
            }
        }
    }
}
