using System;
using System.Collections.Generic;

namespace Lorletor.Utils
{
    /// <summary>
    /// This class stores static methods relating to checksumming,
    /// which is required for communications
    /// </summary>
    public class Checksums
	{
        #region Exceptions

        /// <summary>
        /// This exception is thrown when a checksum does not check out
        /// </summary>
        public class ChecksumInvalidException : Exception
        {
            /// <summary>
            /// Constructs a checksum exception with a specified message
            /// </summary>
            /// <param name="msg">The message of the exception</param>
            public ChecksumInvalidException(string msg) : base(msg) { }

            /// <summary>
            /// Constructs a checksum exception with a generic message
            /// </summary>
            public ChecksumInvalidException() : base("Checksum invalid") { }
        }
        #endregion

        #region CRC32 stuff
        /// <summary>
        /// Reflected CRC-32 using a 256-entry lookup table, with the initial value all ones and the
        /// final result XORed with all ones. Data can be appended in several pieces and produces
        /// the same result as a single append.
        /// </summary>
        public class CRC32
        {
            static CRC32()
            {
                crc_tab = new uint[256];
                for (uint _i = 0; _i < 256; _i++)
                {
                    uint _crc = _i;
                    for (uint _j = 8; _j > 0; _j--)
                    {
                        if ((_crc & 1) != 0)
                            _crc = (_crc >> 1) ^ IEEE_POLY;
                        else
                            _crc >>= 1;
                    }
                    crc_tab[_i] = _crc;
                }
            }

            public CRC32()
            {
            }

            public CRC32(IEnumerable<byte> data)
            {
                this.AppendData(data);
            }

            public void AppendData(IEnumerable<byte> data)
            {
                foreach (byte _b in data)
                {
                    // The mask keeps the low 24 bits of the shifted value, which a logical shift
                    // on uint already guarantees.
                    this.crc = (this.crc >> 8 & 16777215U) ^
                        Checksums.CRC32.crc_tab[(int)(this.crc ^ (uint)_b) & 255];
                    this.byteCount += 1U;
                }
                // Counts calls rather than bytes, so an empty sequence still increments this
                // count.
                this.byteArrayCount += 1U;
            }

            public uint CRC
            {
                get { return crc ^ XOR_OUT; }
            }

            public uint ByteCount
            {
                get { return byteCount; }
            }

            public uint ByteArrayCount
            {
                get { return byteArrayCount; }
            }

            private uint crc = XOR_IN;

            private static uint[] crc_tab;
            private uint byteCount = 0, byteArrayCount = 0;
        }
        #endregion

        #region CRC16 stuff

        /// <summary>
        /// Implementation of the CRC16 checksum, as specified by the autoDLM Compatibility page (10/11/2011)
        /// Used to checksum binary data files to be transferred to autoDLM, and to transfer command 0x32 (Telemetry Contents Stream)
        /// </summary>
        /// <param name="data">The bytes to checksum</param>
        /// <returns>The calculated CRC16</returns>
        public static ushort CRC16(IEnumerable<byte> data)
        {
            // Starts from zero and has no final XOR; an empty input returns 0.
            ushort result = 0;
            foreach (byte b in data)
            {
                result = (ushort)((result >> 8) | (result << 8));
                result ^= b;
                result ^= (ushort)((result & 0xff) >> 4);
                result ^= (ushort)((result << 8) << 4);
                result ^= (ushort)(((result & 0xff) << 4) << 1);
            }
            return result;
        }

        #endregion

        #region Modulus Checks for BG7xx

        /// <summary>
        /// Modulus-8 sum checksum, used for radio modules
        /// </summary>
        /// <param name="data">The bytes over which the checksum will be calculated</param>
        /// <returns>The calculated checksum</returns>
        public static byte Mod8(IEnumerable<byte> data)
        {
            byte _result = 0;
            foreach (byte b in data)
                _result += b;
            return _result;
        }

        /// <summary>
        /// Overwrites the last byte with the byte sum of all the bytes before it. The array must
        /// not be empty, or the write goes to index -1.
        /// </summary>
        public static void WriteModulusCheckSumByte(byte[] data)
        {
            byte _result = 0;
            for (int _i = 0; _i < data.Length - 1; ++_i)
            {
                _result += data[_i];
            }
            data[data.Length - 1] = _result;
        }

        /// <summary>
        /// Modulus-16 inverted sum checksum, used for radio modules
        /// </summary>
        /// <param name="data">The bytes over which the checksum will be calculated</param>
        /// <returns>The calculated checksum</returns>
        public static ushort Mod16_1sComp(IEnumerable<byte> data)
        {
            // Starting from all ones and subtracting each byte gives the ones' complement of the
            // 16-bit sum; for {1,2} this is 0xFFFC.
            ushort result = 0xffff;
            foreach (byte b in data)
                result -= b;
            return result;
        }

        public static byte Mod8_1sComp(IEnumerable<byte> data)
        {
            byte result = 0xff;
            foreach (byte b in data)
                result -= b;
            return result;
        }

        #endregion

        #region Misc stuff
        /// <summary>
        /// Static random number generator
        /// </summary>
        private static System.Random r = new System.Random(System.Diagnostics.Process.GetCurrentProcess().Id);

        #endregion

        #region CRC32 algorithm stuff
        private const uint IEEE_POLY = 3988292384u;
        private const uint XOR_IN = 4294967295u;
        private const uint XOR_OUT = 4294967295u;
        #endregion

        public Checksums()
        {
        }

    }
}
