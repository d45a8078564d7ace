// Stand-in for the board's memory access library: the bank is a plain byte array that the caller
// fills, and the reads copy from it, little-endian. There is no board behind it.
using System;

namespace CSShowHex
{
    public static class phex
    {
        public static int banksize = 0x10000;
        public static byte[] memory = new byte[banksize];

        /// <summary>Reads count bytes from byte address.</summary>
        public static void ReadMemory8Bit(int count, int address, byte[] data)
        {
            Array.Copy(memory, address, data, 0, count);
        }

        /// <summary>Reads count 16-bit words from an address in 16-bit units.</summary>
        public static void ReadMemory(int count, int address, short[] data)
        {
            Buffer.BlockCopy(memory, 2 * address, data, 0, 2 * count);
        }

        /// <summary>Reads count 16-bit words from an address in 32-bit units.</summary>
        public static void ReadMemory32Bit(int count, int address, int[] data)
        {
            Buffer.BlockCopy(memory, 4 * address, data, 0, 2 * count);
        }
    }
}
