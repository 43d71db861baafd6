/*
 * Packs the flags into a long with bools[0] as bit 0 and hashes the result, so (true, false, true)
 * is 5 before hashing.
 */
using Lorletor.Utils;

namespace Lorletor.Utils
{
    public static class BoolEx
    {
        public static int sGetCombinedHashCode(params bool[] bools)
        {
            long num = 0;
            long pow = 1;
            for (int i = 0; i < bools.Length; i++)
            {
                if (bools[i])
                    num += pow << i;
            }
            return num.GetHashCode();
        }
    }
}
