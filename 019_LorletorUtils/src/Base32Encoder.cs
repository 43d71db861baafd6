/*
 * Converts bytes to and from a 32-character alphabet, five bits per character. Encoding reads the
 * bits in BitArray order, lowest bit of each byte first, and packs each run of five into one
 * character, lowest bit first. Decoding reverses this through CHARMAP_INV. For example, the byte
 * 0xFF encodes as "0H" (31, then the remaining three bits as 7), and "0H" decodes back to { 0xFF
 * }.
 */
using Lorletor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Lorletor.Utils
{
    /// <summary>
    /// I use this class for converting bytes to a more readable text string.
    /// This encoder doesn't use +/= or easily confused characters (I, L, O, 5) as they look scribbly and people cant read it. 
    /// </summary>
    public class Base32Encoder
    {
        public const string CHARMAP = "ABCDEFGHJKMNPQRSTUVWXYZ123467890";
        public static readonly Dictionary<char, int> CHARMAP_INV;

        static Base32Encoder()
        {
            CHARMAP_INV = new Dictionary<char, int>();
            var tempCharInv = new Dictionary<char, int>();
            for (int inx = 0; inx < CHARMAP.Length; inx++)
            {
                tempCharInv[CHARMAP[inx]] = inx;
                if (CHARMAP[inx] == '0')
                    tempCharInv['O'] = inx;
                if (CHARMAP[inx] == 'S')
                    tempCharInv['5'] = inx;
                if (CHARMAP[inx] == '1')
                {
                    tempCharInv['L'] = inx;
                    tempCharInv['I'] = inx;
                }
            }
            // The fully populated map replaces the empty one assigned at the start.
            Interlocked.Exchange(ref CHARMAP_INV, tempCharInv);
        }

        public static String sConvertToBase32(byte[] source)
        {
            StringBuilder output = new StringBuilder();
            var ba = new BitArray(source);
            int regVal = 0;
            int regInx = -1;
            for (int inx = 0; inx < ba.Length; inx++)
            {
                var regInxNew = ++regInx;
                regVal = regVal | (ba[inx] ? 1 << regInxNew : 0);
                if (regInx != 4)
                    continue;
                output.Append(xConvert(regVal));
                regVal = 0;
                regInx = -1;
            }
            // A final group of fewer than five bits is written with its high bits zero, giving
            // ceil(8n/5) characters for n bytes.
            if (regInx > -1)
                output.Append(xConvert(regVal));
            return output.ToString();
        }

        public static byte[] sConvertToBytes(string base32Text)
        {
            var grpRes = new List<byte>();
            byte grpTmp = 0;
            int grpInx = 0;
            // Upper-casing lets lower-case input, including lower-case aliases, decode as well.
            var base32TextU = base32Text.ToUpperInvariant();
            for (int inx = 0; inx < base32TextU.Length; inx++)
            {
                var c = base32TextU[inx];
                int val;
                if (!CHARMAP_INV.TryGetValue(c, out val))
                {
                    throw new Exception(Lorletor.Utils.Properties.Resources.InvalidBase32String);
                }
                for (int inx2 = 0; inx2 < 5; inx2++)
                {
                    // A byte is emitted when a further bit arrives after eight have been
                    // collected, or at the end if exactly eight are pending. Leftover padding bits
                    // are dropped.
                    if (grpInx > 7)
                    {
                        grpRes.Add(grpTmp);
                        grpInx = 0;
                        grpTmp = 0;
                    }
                    if ((val >> inx2 & 1) > 0)
                        grpTmp |= (byte)(1 << grpInx);
                    grpInx++;
                }
            }
            if (grpInx > 7)
                grpRes.Add(grpTmp);
            return grpRes.ToArray();
        }

        private static String xConvertToChunk(byte[] chunk)
        {
            return new string(new List<int>().Select(xConvert).ToArray());
        }

        private static char xConvert(int val)
        {
            // val must be in the range 0 to 31.
            return CHARMAP[val];
        }
    }
}
