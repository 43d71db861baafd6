/*
 * Helpers that build integer bit masks and apply them.
 */
using Lorletor.Utils;

namespace Lorletor.Utils
{
    public static class Bits
    {
        /// <summary>
        /// Sets the low bitsReq bits, or with bitValues false clears them and sets all the others.
        /// For example, bitsReq 3 gives 7, or ~7 = -8.
        /// </summary>
        public static int sGenerateBitPatternInt32(int bitsReq, bool bitValues)
        {
            int pattern = 0;
            for (int inx = 0; inx < bitsReq; inx++)
            {
                pattern |= 1 << inx;
            }
            if (!bitValues)
                pattern = ~pattern;
            return pattern;
        }

        public static int sSetBit(int container, int bits, bool value)
        {
            if (!value)
                return container & ~bits;
            else
                return container | bits;
        }
    }
}
