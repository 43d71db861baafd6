using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Lorletor.Utils
{
    /// <summary>
    /// String helpers. The ...I methods compare ignoring case (invariant culture); a null string
    /// equals only null and contains, starts or ends with nothing.
    /// </summary>
    public static class StringEx
    {
        public static bool EqualsI(this string o, string rhs)
        {
            return string.Equals(o, rhs, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool StartsWithI(this string o, string value)
        {
            if (o == null || value == null)
                return false;
            return o.StartsWith(value, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool EndsWithI(this string o, string value)
        {
            if (o == null || value == null)
                return false;
            return o.EndsWith(value, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool ContainsI(this string o, string value)
        {
            if (o == null || value == null)
                return false;
            return o.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Replaces every occurrence of from, in any case, with the text to, taken literally.
        /// </summary>
        public static string ReplaceI(this string o, string from, string to)
        {
            if (string.IsNullOrEmpty(o) || string.IsNullOrEmpty(from))
                return o;
            return Regex.Replace(o, Regex.Escape(from), m => to ?? string.Empty,
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        /// <summary>
        /// Matches a wildcard pattern ignoring case: '*' stands for any run of characters and '?'
        /// for any one character, so "report.PDF" matches "*.pdf".
        /// </summary>
        public static bool EqualsApproxI(this string o, string pattern)
        {
            if (o == null || pattern == null)
                return o == pattern;
            string regex = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(o, regex, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline);
        }

        /// <summary>
        /// See Formatters.TruncateString.
        /// </summary>
        public static string TruncateString(this string o, int maxLen)
        {
            return Formatters.TruncateString(o, maxLen);
        }

        /// <summary>
        /// See Formatters.EscapeLineBreaks.
        /// </summary>
        public static string EscapeLineBreaks(this string o)
        {
            return Formatters.EscapeLineBreaks(o);
        }

        /// <summary>
        /// See Formatters.DeEscapeLineBreaks.
        /// </summary>
        public static string DeEscapeLineBreaks(this string o)
        {
            return Formatters.DeEscapeLineBreaks(o);
        }

        /// <summary>
        /// Removes every occurrence of the given characters.
        /// </summary>
        public static string Remove(this string o, params char[] chars)
        {
            if (o == null || chars == null || chars.Length == 0)
                return o;
            return new string(o.Where(c => !chars.Contains(c)).ToArray());
        }

        /// <summary>
        /// Reads hex digit pairs, such as "0A1b", as bytes; a last odd digit is ignored.
        /// </summary>
        public static byte[] ConvertFromHexPairs(this string o)
        {
            if (string.IsNullOrEmpty(o))
                return new byte[0];
            var bytes = new byte[o.Length / 2];
            for (int i = 0; i < bytes.Length; ++i)
                bytes[i] = Convert.ToByte(o.Substring(i * 2, 2), 16);
            return bytes;
        }

        /// <summary>
        /// The UTF-8 bytes of the text as base64.
        /// </summary>
        public static string ConvertFromTextToBase64(this string o)
        {
            if (o == null)
                return null;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(o));
        }

        public static string ConvertFromBase64ToText(this string o)
        {
            var bytes = o.ConvertFromBase64ToBytes();
            if (bytes == null)
                return null;
            return Encoding.UTF8.GetString(bytes);
        }

        public static string ConvertFromBytesToBase64(this byte[] o)
        {
            if (o == null)
                return null;
            return Convert.ToBase64String(o);
        }

        /// <summary>
        /// Null, or text that is not base64, gives null.
        /// </summary>
        public static byte[] ConvertFromBase64ToBytes(this string o)
        {
            if (o == null)
                return null;
            try
            {
                return Convert.FromBase64String(o);
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// List helpers that find items by reference rather than by Equals.
    /// </summary>
    public static class ListEx
    {
        public static int IndexOfByRef<T>(this IList<T> list, T item)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (ReferenceEquals(list[i], item))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Removes the first entry that is this very object; false when there is none.
        /// </summary>
        public static bool RemoveByRef<T>(this IList<T> list, T item)
        {
            int idx = list.IndexOfByRef(item);
            if (idx < 0)
                return false;
            list.RemoveAt(idx);
            return true;
        }

        public static bool RemoveByRef(this IList list, object item)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (ReferenceEquals(list[i], item))
                {
                    list.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Exception helpers.
    /// </summary>
    public static class ExceptionEx
    {
        /// <summary>
        /// Writes a crash dump of the exception (see CrashDump).
        /// </summary>
        public static void sDumpState(this Exception e)
        {
            CrashDump.sDumpState(e);
        }
    }
}

namespace Lorletor.Utils
{
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Certificate helpers.
    /// </summary>
    public static class X509CertificateEx
    {
        /// <summary>
        /// The name the certificate was issued to (its subject's common name).
        /// </summary>
        public static string GetIssuedTo(this X509Certificate cert)
        {
            var cert2 = cert as X509Certificate2 ?? new X509Certificate2(cert);
            return cert2.GetNameInfo(X509NameType.SimpleName, false);
        }
    }
}
