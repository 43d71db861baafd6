/*
 * Compares doubles within a fixed tolerance of 0.000001 and normalises angles.
 */
using Lorletor.Utils;

namespace Lorletor.Utils
{
    public static class DoubleEx
    {
        public const double INACC_OFFSET = 0.000001;
        public const double ZERO_LOWERINACC = -INACC_OFFSET;
        public const double ZERO_HIGHERINACC = INACC_OFFSET;
        public const double ONE_LOWERINACC = 1 - INACC_OFFSET;
        public const double ONE_HIGHERINACC = 1 + INACC_OFFSET;

        public static double sHigherInAcc(double val)
        {
            return val + INACC_OFFSET;
        }

        public static double sLowerInAcc(this double val)
        {
            return val - INACC_OFFSET;
        }

        public static bool sEqualsInAcc(double lhs, double rhs)
        {
            // Both bounds are strict, so lhs must lie strictly inside rhs ± 0.000001.
            return lhs > sLowerInAcc(rhs) && lhs < sHigherInAcc(rhs);
        }

        public static bool sEqualsInAcc(double? lhs, double? rhs)
        {
            // Two nulls count as equal, and exactly one null counts as unequal.
            if (!lhs.HasValue && !rhs.HasValue)
                return true;
            else if (lhs.HasValue && !rhs.HasValue)
                return false;
            else if (!lhs.HasValue)
                return false;
            return sEqualsInAcc(lhs.Value, rhs.Value);
        }

        public static bool sEqualsZeroInAcc(double val)
        {
            return val > sLowerInAcc(0) && val < sHigherInAcc(0);
        }

        public static double NormaliseAngle(double val, bool zeroIfReq)
        {
            // Removes whole turns and keeps the sign: 725 becomes 5, -725 becomes -5 and 720
            // becomes 0. Values from -360 to 360 are left unchanged apart from the zeroIfReq
            // check.
            if (val < -360 || val > 360)
                val -= (int)(val / 360) * 360.0;
            if (zeroIfReq)
            {
                // With zeroIfReq, a result within tolerance of 360 or -360 is returned as 0.
                if (EqualsInAcc(val, 360) || EqualsInAcc(val, -360))
                    val = 0;
            }
            return val;
        }

        public static bool EqualsInAcc(this double o, double rhs)
        {
            return o > sLowerInAcc(rhs) && o < sHigherInAcc(rhs);
        }
    }
}
