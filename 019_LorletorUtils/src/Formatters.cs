/*
 * Small text helpers: hex renderings of bytes, reversible escaping of backslashes and line breaks,
 * decoding a pair of hex characters into one byte, and length limiting of strings and lists with
 * resource format strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lorletor.Utils.Properties;

namespace Lorletor.Utils
{
    public class Formatters
    {
        /// <summary>
        /// Each byte becomes a space, 0x and two lowercase hex digits, so {1, 255} gives " 0x01
        /// 0xff" with a leading space; HexName below gives "01ff".
        /// </summary>
        public static string HexArray(IEnumerable<byte> bs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bs) {
                sb.AppendFormat(" 0x{0:x2}", b);
            }
            return sb.ToString();
        }

        public static string HexName(IEnumerable<byte> bs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bs) {
                sb.AppendFormat("{0:x2}", b);
            }
            return sb.ToString();
        }

        public static string Hex(byte b)
        {
            return string.Format("0x{0:x2}", b);
        }

        /// <summary>
        /// Doubles backslashes and writes CR and LF as \r and \n, so the result fits on one line
        /// and DeEscapeLineBreaks restores it exactly.
        /// </summary>
        public static string EscapeLineBreaks(string orig)
        {
            if (orig == null) {
                return null;
            }
            StringBuilder ret = new StringBuilder();
            foreach (char c in orig) {
                if (c == '\\') {
                    ret.Append(@"\\");
                }
                else if (c == '\n') {
                    ret.Append(@"\n");
                }
                else if (c == '\r') {
                    ret.Append(@"\r");
                }
                else {
                    ret.Append(c);
                }
            }
            return ret.ToString();
        }

        /// <summary>
        /// Reverses EscapeLineBreaks and also accepts \R and \N. An unknown pair such as \t is kept
        /// as both characters, and a trailing lone backslash is kept as is.
        /// </summary>
        public static string DeEscapeLineBreaks(string orig)
        {
            if (orig == null) {
                return null;
            }
            StringBuilder ret = new StringBuilder();
            for (int i = 0; i < orig.Length; i++) {
                if (orig[i] == '\\' && i < orig.Length - 1) {
                    ++i;
                    if (orig[i] == '\\') {
                        ret.Append('\\');
                    }
                    else if (orig[i] == 'r' || orig[i] == 'R') {
                        ret.Append('\r');
                    }
                    else if (orig[i] == 'n' || orig[i] == 'N') {
                        ret.Append('\n');
                    }
                    else {
                        ret.Append(orig[i - 1]);
                        ret.Append(orig[i]);
                    }
                }
                else {
                    ret.Append(orig[i]);
                }
            }
            return ret.ToString();
        }

        /// <summary>
        /// Turns two hex character codes into one byte: '4' and 'F' give 4 and 15, so 0x4F. Letters
        /// are reduced by 'A' - 10 and masked to four bits, which also handles lowercase ('f' is
        /// 102 - 55 = 47, low nibble 15). Non-hex input is not rejected.
        /// </summary>
        public static byte DecodeTextBytePair(byte b1, byte b2)
        {
            if (b1 >= '0' && b1 <= '9') {
                b1 -= (byte)'0';
            }
            else if (b1 > '9') {
                b1 -= (byte)('A' - 10);
            }
            if (b2 >= '0' && b2 <= '9') {
                b2 -= (byte)'0';
            }
            else if (b2 > '9') {
                b2 -= (byte)('A' - 10);
            }
            return (byte)(((b1 & 0x0f) << 4) + (b2 & 0x0f));
        }

        /// <summary>
        /// Keeps only digits and dots, so "v1.2-b3" gives "1.23"; raw must not be null.
        /// </summary>
        public static string ExtractNumber(string raw)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in raw) {
                if (Char.IsDigit(c) || c == '.') {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Over-long text keeps maxLen - 3 characters and is formatted into
        /// Resources.TruncatedString; maxLen must be at least 3 or Substring throws.
        /// </summary>
        public static string TruncateString(string orig, int maxLen)
        {
            if (!string.IsNullOrEmpty(orig) && orig.Length > maxLen) {
                return string.Format(Resources.TruncatedString, orig.Substring(0, maxLen - 3));
            }
            return orig;
        }

        /// <summary>
        /// Hard cut to maxLen characters, with no marker added.
        /// </summary>
        public static string CapString(string orig, int maxLen)
        {
            if (!string.IsNullOrEmpty(orig) && orig.Length > maxLen) {
                return orig.Substring(0, maxLen);
            }
            return orig;
        }

        /// <summary>
        /// n++ compares the value before incrementing, so limit + 1 strings are kept: limit 2 with
        /// five strings keeps three and appends the PlusNumberMore line with 2. Lines are joined
        /// with Environment.NewLine.
        /// </summary>
        public static string CreateLimitedList(IEnumerable<string> strs, int limit)
        {
            int n = 0;
            int more = 0;
            List<string> res = new List<string>();
            foreach (string str in strs) {
                if (n++ > limit) {
                    more++;
                    continue;
                }
                res.Add(str);
            }
            if (more > 0) {
                res.Add(string.Format(Resources.PlusNumberMore, more));
            }
            return string.Join(Environment.NewLine, res);
        }
    }
}
