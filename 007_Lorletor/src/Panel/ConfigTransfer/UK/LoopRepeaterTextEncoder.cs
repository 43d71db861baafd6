/*
 * Encodes text for the loop repeater display using a character table loaded once from the
 * CodePages.NT3881D_02 resource. A mapped character may become several bytes, and characters
 * missing from the table become a single '?'. Only encoding works; the decoding methods throw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lorletor.Panel.ConfigTransfer.UK.Properties;

namespace Lorletor.Panel.ConfigTransfer.UK
{
    public class LoopRepeaterTextEncoder : Encoding
    {
        /// <summary>
        /// Shared by all instances; the static constructor fills it once and it is only read
        /// afterwards.
        /// </summary>
        private static Dictionary<char, List<byte>> encodingDictionary;

        public override string EncodingName
        {
            get { return "NT3881D-02"; }
        }


        public override bool IsSingleByte
        {
            get
            {
                return false;
            }
        }

        static LoopRepeaterTextEncoder()
        {
            encodingDictionary = new Dictionary<char, List<byte>>();
            // Splitting on both '\n' and '\r' and dropping empty entries handles either line
            // ending.
            string[] lines = CodePages.NT3881D_02.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (String item in lines)
            {
                if (item.Length == 0 || item[0] == '#')
                {
                    continue;
                }
                String[] parts = item.Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // A usable line has at least two fields, both starting with 0x: the first is the
                // byte sequence and the second the character code. Any other line is skipped.
                if (parts.Length < 2 || !parts[0].ToLower().StartsWith("0x") || !parts[1].ToLower().StartsWith("0x")) { continue; }

                List<byte> b = new List<byte>();
                // The byte field may hold several comma-separated values, so a line of the form
                // 0xNN,0xMM 0xUUUU maps character U+UUUU to the two bytes NN MM.
                foreach (String bit in parts[0].Split(','))
                {
                    b.Add(Byte.Parse(bit.Substring(2), System.Globalization.NumberStyles.HexNumber));
                }
                // A later line for the same character replaces an earlier one.
                encodingDictionary[System.Convert.ToChar(Int16.Parse(parts[1].Substring(2), System.Globalization.NumberStyles.HexNumber))] = b;
            }
        }

        /// <summary>
        /// Adds each mapped character's byte length and one byte for each unmapped character.
        /// Example: one two-byte character, one one-byte character and one unmapped character give
        /// 4.
        /// </summary>
        public override int GetByteCount(char[] chars, int index, int count)
        {
            int byteCount = 0;
            for (int c = index; c < index + count; c++)
            {
                if (encodingDictionary.ContainsKey(chars[c]))
                {
                    byteCount += encodingDictionary[chars[c]].Count;
                }
                else { byteCount++; }
            }
            return byteCount;
        }

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            int firstByteIndex = byteIndex;
            for (int c = charIndex; c < charIndex + charCount; c++)
            {
                if (encodingDictionary.ContainsKey(chars[c]))
                {
                    encodingDictionary[chars[c]].CopyTo(bytes, byteIndex);
                    byteIndex += encodingDictionary[chars[c]].Count;
                }
                else
                {
                    // An unmapped character becomes a single '?', matching the one byte
                    // GetByteCount counts for it.
                    bytes[byteIndex] = (Byte)'?';
                    byteIndex++;
                }
            }
            return byteIndex - firstByteIndex;
        }

        /// <summary>
        /// Allows three bytes per character, so buffers sized from it rely on no table entry being
        /// longer than three bytes.
        /// </summary>
        public override int GetMaxByteCount(int charCount)
        {
            return charCount * 3;
        }

        #region Not implemented methods

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override int GetMaxCharCount(int byteCount)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
