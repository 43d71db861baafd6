/*
 * Reads a serial log text file into a list of packets, each tagged with its direction, and replays
 * the received bytes one at a time through IByteReader. Load turns each line into bytes and starts
 * a new packet whenever the direction switches. ReadByte loads the file on first use and skips
 * packets flagged WasSent. ReadByte, ReadDiscard and ResetRead all move one shared cursor: a
 * packet index plus a byte offset. Reset clears both the packets and that cursor.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Lorletor.Utils
{
    public class SerialLogParser : IByteReader
    {
        private readonly List<LogPacket> mPackets = new List<LogPacket>();

        /// <summary>
        /// Read cursor: the index of the current packet in mPackets and the next byte offset inside
        /// it.
        /// </summary>
        private int mReadPacketIndex;
        private int mReadContentIndex;

        public string LogPath { get; private set; }
        public bool IsLoaded { get; private set; }

        public SerialLogParser(string logPath)
        {
            LogPath = logPath;
        }

        public void Reset()
        {
            mPackets.Clear();
            IsLoaded = false;
            ResetRead();
        }

        public void Load()
        {
            Reset();

            // tmp holds the bytes of the packet being built across lines, and isRetrieve holds
            // their direction; both are passed by ref so xProcessLine can flush a packet and
            // switch direction.
            var tmp = new List<byte>();
            bool isRetrieve = false;
            using (StreamReader reader = File.OpenText(LogPath))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    xProcessLine(line, ref tmp, ref isRetrieve);
                }
            }

            // A packet is only flushed on a direction change, so the last one is added here; a log
            // with only recv lines ends up as a single packet.
            if (tmp.Count > 0)
            {
                mPackets.Add(new LogPacket(tmp.ToArray(), isRetrieve));
                tmp.Clear();
            }

            IsLoaded = true;
        }

        public void ResetRead()
        {
            mReadPacketIndex = 0;
            mReadContentIndex = 0;
        }

        /// <summary>
        /// Returns false once the packets run out. The loop moves past packets whose bytes are used
        /// up or that are flagged WasSent, resetting the offset each time. For example, with [recv
        /// 2 bytes, sent 3, recv 1], calls yield the two first bytes, then the byte of the third
        /// packet, then false.
        /// </summary>
        public bool ReadByte(ref byte b)
        {
            if (!IsLoaded)
            {
                Load();
            }

            if (mReadPacketIndex >= mPackets.Count)
            {
                return false;
            }

            var currentPacket = mPackets[mReadPacketIndex];
            while (mReadContentIndex >= currentPacket.Content.Length || currentPacket.WasSent)
            {
                if (++mReadPacketIndex >= mPackets.Count)
                {
                    return false;
                }

                currentPacket = mPackets[mReadPacketIndex];
                mReadContentIndex = 0;
            }

            b = currentPacket.Content[mReadContentIndex++];
            return true;
        }

        /// <summary>
        /// Zeroes the byte offset, then moves forward past packets flagged WasRetrieved. If none is
        /// left, the index ends at Count, so ReadByte returns false. Unlike ReadByte, it does not
        /// trigger Load.
        /// </summary>
        public void ReadDiscard()
        {
            if (mReadPacketIndex >= mPackets.Count)
            {
                return;
            }

            mReadContentIndex = 0;

            var currentPacket = mPackets[mReadPacketIndex];
            while (currentPacket.WasRetrieved)
            {
                if (++mReadPacketIndex >= mPackets.Count)
                {
                    return;
                }

                currentPacket = mPackets[mReadPacketIndex];
            }
        }

        /// <summary>
        /// Lines not starting with "sent" or "recv" (case-insensitive) are ignored, and a direction
        /// change flushes the bytes gathered so far. A leading "HH:mm:ss: " time stamp, which
        /// SerialCom writes before each sent line, is skipped first.
        /// </summary>
        private void xProcessLine(string line, ref List<byte> currentPacket, ref bool isRetrieve)
        {
            // Strips a leading stamp of three digit pairs with any non-digit separators, followed
            // by a colon; for example, "12:34:56: sent 0A" becomes "sent 0A".
            line = Regex.Replace(line.Trim(), @"^\d\d\D\d\d\D\d\d:\s*", string.Empty);

            if (line.StartsWithI("sent"))
            {
                // Direction switched, so the gathered bytes are flushed with the flag of the
                // previous direction, which here is true for received.
                if (isRetrieve && currentPacket.Count > 0)
                {
                    mPackets.Add(new LogPacket(currentPacket.ToArray(), true));
                    currentPacket.Clear();
                }
                isRetrieve = false;
            }
            else if (line.StartsWithI("recv"))
            {
                if (!isRetrieve && currentPacket.Count > 0)
                {
                    mPackets.Add(new LogPacket(currentPacket.ToArray(), false));
                    currentPacket.Clear();
                }
                isRetrieve = true;
            }
            else
            {
                return;
            }

            // Substring(4) drops the four-letter keyword, so "recv 0A 0B" leaves " 0A 0B" for hex
            // parsing.
            currentPacket.AddRange(xReadBytes(line.Substring(4)));
        }

        private IEnumerable<byte> xReadBytes(string line)
        {
            // Colons, spaces, tabs and "0x" prefixes are removed so that only hex digits reach
            // ConvertFromHexPairs; "0x0A: 0x0B" becomes "0A0B".
            line = line.Remove(':', ' ', '\t').Replace("0x", string.Empty).Trim();
            return line.ConvertFromHexPairs();
        }
    }
}
