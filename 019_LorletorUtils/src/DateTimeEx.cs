/*
 * Date and time helpers that format with resource-defined or fixed patterns and parse a 24-hour
 * time leniently.
 */
using Lorletor.Utils;
using System;
using System.Linq;

namespace Lorletor.Utils
{
    public static class DateTimeEx
    {
        public static string ToStringDateTimeLong(this DateTime o)
        {
            return o.ToString(Lorletor.Utils.Properties.Resources.DateFormat);
        }

        public static string ToStringTimeLong(this DateTime o)
        {
            return o.ToString(Lorletor.Utils.Properties.Resources.TimeFormat);
        }

        public static void sParse24HR(string str, out int hours, out int mins, out int secs)
        {
            hours = mins = secs = 0;
            if (string.IsNullOrEmpty(str))
                return;
            // Non-digits are dropped and the rest is read as two-digit pairs, so "12:34:56" gives
            // 12, 34 and 56. Hours must be zero-padded: "7:30" becomes "730", which is read as
            // hours "73", and minutes stay 0 because fewer than four digits remain.
            str = new string(str.Where(char.IsDigit).ToArray());
            if (str.Length >= 2)
                hours = Maths.sCap(int.Parse(str.Substring(0, 2)), 0, 23); // Hours
            if (str.Length >= 4)
                mins = Maths.sCap(int.Parse(str.Substring(2, 2)), 0, 59); // Mins
            if (str.Length >= 6)
                secs = Maths.sCap(int.Parse(str.Substring(4, 2)), 0, 59); // Secs
        }

        public static string ToStringYYYYMMDDHHMMSS(this DateTime o)
        {
            return o.ToString("yyyyMMddHHmmss");
        }
    }
}
