// Stand-in for a fire panel (see Program.cs): the panel's side, or that of a unit on its loop,
// of the other serial transfers of the Site Installer (Lorletor.SI.Fire and Lorletor.Utils) and of
// the older UK ones (Lorletor.Panel.ConfigTransfer.UK).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Dallatia.Stubs.PanelSim
{
    public class Units
    {
        private readonly Link mLink;
        private readonly Action<string> mLog;
        private readonly List<KeyValuePair<DateTime, string>> mEvents;

        /// <summary>ARO packets (ID, payload) as the PC last sent them.</summary>
        private List<KeyValuePair<byte, byte[]>> mAro;
        /// <summary>Fan controller streams as the PC last sent them, by stream number.</summary>
        private readonly Dictionary<byte, byte[]> mFanStreams = new Dictionary<byte, byte[]>();

        public Units(Link link, Action<string> log, List<KeyValuePair<DateTime, string>> events)
        {
            mLink = link;
            mLog = log;
            mEvents = events;
        }

        // ---------------------------------------------------------------- repeater

        /// <summary>
        /// A repeater taking its rules: ACK 'M' / NACK '}' replies; the unit's version as three
        /// bytes and their sum; the PC's version, the rule count (6, high, low) and each 7-byte rule
        /// end with their byte sum.
        /// </summary>
        public string ReceiveRepeater(Version version)
        {
            mLink.Discard();
            mLink.Write(REPEATER_ACK);
            mLink.Await(REPEATER_ACK, 60000);
            mLink.Write(ConfigPanel.sVersionPacket(version));
            mLink.Await(REPEATER_ACK, mLink.TimeoutMS);

            byte[] pc = xRepeaterPacket(4);
            byte[] count = xRepeaterPacket(4);
            if (count[0] != 6)
                throw new Exception("no rule count");
            int rules = (count[1] << 8) | count[2];
            var channels = new SortedSet<int>();
            for (int i = 0; i < rules; i++)
                channels.Add(xRepeaterPacket(7)[0]);

            mLog(string.Format("Repeater rules received: {0}", rules));
            return string.Format("pc={0}.{1}.{2} rules={3} channels={4}", pc[0], pc[1], pc[2], rules, string.Join(",", channels));
        }

        const byte REPEATER_ACK = 0x4D, REPEATER_NACK = 0x7D;

        byte[] xRepeaterPacket(int size)
        {
            byte[] p = mLink.ReadBlock(size);
            if (Sums.Sum8(p, 1) != p[size - 1])
            {
                mLink.Write(REPEATER_NACK);
                throw new Exception("bad sum");
            }
            mLink.Write(REPEATER_ACK);
            return p;
        }

        // ---------------------------------------------------------------- ARO

        const byte READYTOSEND = 45, READYTORECV = 61, ACK = 77, NACK = 93, IGNORED = 109, PACKET = 141, COMPLETE = 157;

        /// <summary>
        /// An ARO gas extinguishing unit taking its settings: PACKET, ID, length, payload and the
        /// sum of the whole frame; ACK, NACK (bad sum) or IGNORED (unknown ID); COMPLETE ends.
        /// </summary>
        public string ReceiveAro()
        {
            mLink.Await(READYTOSEND, 60000);
            mLink.Write(READYTORECV);
            var packets = new List<KeyValuePair<byte, byte[]>>();
            int nacks = 0;
            while (true)
            {
                byte b = mLink.Read();
                if (b == READYTOSEND)
                    continue;
                if (b == COMPLETE)
                {
                    mLink.Write(ACK);
                    break;
                }
                if (b != PACKET)
                    throw new Exception("unexpected byte " + b);
                byte id = mLink.Read();
                byte len = mLink.Read();
                byte[] payload = mLink.ReadBlock(len);
                byte sum = mLink.Read();
                if ((byte)(PACKET + id + len + Sums.Sum8(payload)) != sum)
                {
                    nacks++;
                    mLink.Write(NACK);
                    continue;
                }
                if (id != 1 && id != 2 && id != 3)
                {
                    mLink.Write(IGNORED);
                    continue;
                }
                packets.RemoveAll(p => p.Key == id);
                packets.Add(new KeyValuePair<byte, byte[]>(id, payload));
                mLink.Write(ACK);
            }
            mAro = packets;
            mLog("ARO settings received");
            return string.Format("packets={0} nacks={1}", packets.Count, nacks);
        }

        /// <summary>
        /// The unit giving its settings back: READYTOSEND, then each packet with the sum of its ID,
        /// length and payload, sent again on NACK; COMPLETE ends.
        /// </summary>
        public string SendAro()
        {
            if (mAro == null)
                throw new Exception("no ARO settings to send: receive them first");
            mLink.Discard();
            mLink.Write(READYTOSEND);
            mLink.Await(READYTORECV, 60000);
            int sent = 0;
            foreach (var p in mAro)
            {
                var frame = new List<byte> { PACKET, p.Key, (byte)p.Value.Length };
                frame.AddRange(p.Value);
                frame.Add((byte)(p.Key + p.Value.Length + Sums.Sum8(p.Value)));
                for (int tries = 0; ; tries++)
                {
                    mLink.Write(frame.ToArray());
                    byte reply = mLink.Read();
                    if (reply == ACK || reply == IGNORED)
                        break;
                    if (tries >= 9)
                        throw new Exception("packet not taken");
                }
                sent++;
            }
            mLink.Write(COMPLETE);
            mLink.Await(ACK, mLink.TimeoutMS);
            mLog("ARO settings sent");
            return "packets=" + sent;
        }

        // ---------------------------------------------------------------- loop fan controller

        /// <summary>
        /// A loop fan controller: frames of command, length, payload and CRC-16 (low byte first),
        /// each answered by a feedback frame 0x30 (command, status 0 or 1 = send again, and the
        /// stream or offset). The PC opens with a bare 0xAA; it sends a stream as 0x10 (stream,
        /// length), 0x20 (offset, data)..., 0x40 (stream); 0x10 with the stream alone asks for one,
        /// which the controller sends the same way; 0x50 ends. Streams 0x81/0x82 sent are given back
        /// as 0x01/0x02.
        /// </summary>
        public string FanController()
        {
            mLink.Await(0xAA, 60000);
            xFeedback(0xAA, 0, 0, 0, 0);
            var received = new List<string>();
            var sent = new List<string>();
            byte[] buffer = null;
            byte stream = 0;
            int length = 0;
            while (true)
            {
                byte[] frame = xRecvFrame();
                if (frame == null)
                    continue;
                byte cmd = frame[0];
                switch (cmd)
                {
                    case 0x10:
                        if (frame[1] == 1)
                        {
                            byte[] data;
                            if (!mFanStreams.TryGetValue((byte)(frame[2] | 0x80), out data))
                                throw new Exception("no stream " + frame[2] + " to send: receive it first");
                            xSendStream(frame[2], data);
                            sent.Add(frame[2].ToString("X2") + ":" + data.Length);
                            continue;
                        }
                        stream = frame[2];
                        length = frame[3] | (frame[4] << 8) | (frame[5] << 16);
                        buffer = new byte[length];
                        xFeedback(cmd, 0, stream, 0, 0);
                        break;
                    case 0x20:
                        int offset = frame[2] | (frame[3] << 8) | (frame[4] << 16);
                        Array.Copy(frame, 5, buffer, offset, frame[1] - 3);
                        xFeedback(cmd, 0, frame[2], frame[3], frame[4]);
                        break;
                    case 0x40:
                        mFanStreams[frame[2]] = buffer;
                        received.Add(frame[2].ToString("X2") + ":" + length);
                        xFeedback(cmd, 0, frame[2], 0, 0);
                        break;
                    case 0x50:
                        xFeedback(cmd, 0, 0, 0, 0);
                        mLog(received.Count > 0 ? "Fan controller settings received" : "Fan controller settings sent");
                        return string.Format("received={0} sent={1}", string.Join(",", received), string.Join(",", sent));
                    default:
                        throw new Exception("unknown command " + cmd);
                }
            }
        }

        /// <summary>A frame (command, length, payload); null after answering a bad CRC.</summary>
        byte[] xRecvFrame()
        {
            byte cmd = mLink.Read();
            byte len = mLink.Read();
            var frame = new List<byte> { cmd, len };
            frame.AddRange(mLink.ReadBlock(len));
            byte[] crc = mLink.ReadBlock(2);
            if (Sums.Crc16(frame) != (crc[0] | (crc[1] << 8)))
            {
                xFeedback(cmd, 1, 0, 0, 0);
                return null;
            }
            return frame.ToArray();
        }

        void xWriteFrame(params byte[] frame)
        {
            ushort crc = Sums.Crc16(frame);
            mLink.Write(frame);
            mLink.Write((byte)crc, (byte)(crc >> 8));
        }

        void xFeedback(byte cmd, byte status, byte a, byte b, byte c) { xWriteFrame(0x30, 5, cmd, status, a, b, c); }

        /// <summary>Sends a frame until the PC's feedback for it has status 0.</summary>
        void xSendFrame(byte[] frame)
        {
            for (int tries = 0; tries < 10; tries++)
            {
                xWriteFrame(frame);
                byte[] fb = xRecvFrame();
                if (fb != null && fb[0] == 0x30 && fb[2] == frame[0] && fb[3] == 0)
                    return;
            }
            throw new Exception("frame not taken");
        }

        void xSendStream(byte stream, byte[] data)
        {
            for (int pos = 0; pos < data.Length; pos += 16)
            {
                int n = Math.Min(16, data.Length - pos);
                var frame = new byte[5 + n];
                frame[0] = 0x20;
                frame[1] = (byte)(n + 3);
                frame[2] = (byte)pos;
                frame[3] = (byte)(pos >> 8);
                frame[4] = (byte)(pos >> 16);
                Array.Copy(data, pos, frame, 5, n);
                xSendFrame(frame);
            }
            xSendFrame(new byte[] { 0x40, 1, stream });
        }

        // ---------------------------------------------------------------- logo

        /// <summary>
        /// The panel display taking a logo: 4 bytes 0, width and height (16 bits, low byte first),
        /// the pixels one bit each, and the byte sum of all that. Nothing is answered.
        /// </summary>
        public string ReceiveLogo()
        {
            byte[] head = mLink.Read(8, 60000);
            int width = head[4] | (head[5] << 8), height = head[6] | (head[7] << 8);
            byte[] pixels = mLink.ReadBlock(width * height / 8);
            byte sum = mLink.Read();
            if ((byte)(Sums.Sum8(head) + Sums.Sum8(pixels)) != sum)
                throw new Exception("logo sum wrong");
            int set = pixels.Sum(p => Enumerable.Range(0, 8).Count(i => (p & (1 << i)) != 0));
            mLog(string.Format("Logo received: {0}x{1}", width, height));
            return string.Format("size={0}x{1} set={2}", width, height, set);
        }

        const byte FF = 0xFF, STUFF_SEND_WITH_ACK = 0xFC, STUFF_EOT = 0xFD, STUFF_ACK = 0xFB;

        /// <summary>
        /// A display chassis asking for its logo over the byte-stuffed link (Lorletor.Utils.ByteStuff):
        /// a frame is FF FC, the payload, a counter and the complement of the byte sum of both, then
        /// FF FD, with a run of FF inside sent as FF FF and its length; it is answered FF FB and its
        /// sum. The display asks (0x10, its width and height in 8-pixel units) and takes a header
        /// (0x11, width and height) and then one frame per row (0x12, the pixels one bit each).
        /// </summary>
        public string ReceiveStuffedLogo(int width, int height)
        {
            mLink.Discard();
            byte[] request = { 0x10, (byte)(width / 8), (byte)(height / 8), 1, 0 };
            request[4] = (byte)~Sums.Sum8(request, 1);
            mLink.Write(FF, STUFF_SEND_WITH_ACK);
            foreach (byte b in request)
                mLink.Write(b == FF ? new byte[] { FF, FF, 1 } : new[] { b });
            mLink.Write(FF, STUFF_EOT);
            mLink.Await(FF, 60000);
            if (mLink.Read() != STUFF_ACK || mLink.Read() != request[4])
                throw new Exception("request not acknowledged");

            byte[] header = xStuffedFrame();
            if (header[0] != 0x11)
                throw new Exception("no header");
            width = header[1] * 8;
            height = header[2] * 8;
            int set = 0;
            for (int row = 0; row < height; row++)
            {
                byte[] line = xStuffedFrame();
                if (line[0] != 0x12 || line.Length != 2 + width / 8 || line[line.Length - 1] != (byte)(header[header.Length - 1] + row + 1))
                    throw new Exception("row " + row + " wrong");
                set += line.Skip(1).Take(width / 8).Sum(p => Enumerable.Range(0, 8).Count(i => (p & (1 << i)) != 0));
            }
            mLog(string.Format("Logo received: {0}x{1}", width, height));
            return string.Format("size={0}x{1} set={2}", width, height, set);
        }

        /// <summary>Reads and decodes one frame, checks its sum and acknowledges it; returns the payload and counter.</summary>
        byte[] xStuffedFrame()
        {
            mLink.Await(FF, mLink.TimeoutMS);
            if (mLink.Read() != STUFF_SEND_WITH_ACK)
                throw new Exception("frame without FF FC");
            var data = new List<byte>();
            for (byte b; ; )
            {
                if ((b = mLink.Read()) != FF)
                    data.Add(b);
                else if ((b = mLink.Read()) == FF)
                    data.AddRange(Enumerable.Repeat(FF, mLink.Read()));
                else if (b == STUFF_EOT)
                    break;
                else
                    throw new Exception("unknown escape " + b);
            }
            byte sum = data[data.Count - 1];
            if ((byte)~Sums.Sum8(data, 1) != sum)
                throw new Exception("frame sum wrong");
            mLink.Write(FF, STUFF_ACK, sum);
            return data.Take(data.Count - 1).ToArray();
        }

        // ---------------------------------------------------------------- firmware

        /// <summary>
        /// The panel's boot loader: 0x18 asks to erase ("Erase program (Y/N)?", then 'Y'), then
        /// "WAITING FOR PROG"; each row is its length, a 32-bit address (high byte first), data and
        /// the complement of the byte sum, answered 0xAA (taken) or 0x55 (send again). A row without
        /// data carries the file checksum and ends the upload.
        /// </summary>
        public string ReceiveFirmware()
        {
            mLink.Await(0x18, 60000);
            mLink.Write("Erase program (Y/N)?");
            mLink.Await((byte)'Y', mLink.TimeoutMS);
            Thread.Sleep(200);
            mLink.Write("WAITING FOR PROG");
            Thread.Sleep(100);
            mLink.Discard();

            int rows = 0, bytes = 0, resends = 0;
            uint checksum = 0;
            while (true)
            {
                byte len = mLink.Read();
                byte[] row = new byte[len + 1];
                row[0] = len;
                Array.Copy(mLink.ReadBlock(len), 0, row, 1, len);
                if ((byte)~Sums.Sum8(row, 1) != row[len] || len < 5)
                {
                    resends++;
                    mLink.Write(0x55);
                    continue;
                }
                mLink.Write(0xAA);
                rows++;
                if (len == 5)
                {
                    checksum = (uint)((row[1] << 24) | (row[2] << 16) | (row[3] << 8) | row[4]);
                    break;
                }
                bytes += len - 5;
            }
            mLog(string.Format("Firmware received: {0} bytes", bytes));
            return string.Format("rows={0} bytes={1} checksum={2:X8} resends={3}", rows, bytes, checksum, resends);
        }

        // ---------------------------------------------------------------- event log

        /// <summary>The panel's event log, as the HTML table the log viewer reads.</summary>
        byte[] xEventLog()
        {
            var sb = new StringBuilder();
            sb.Append("<html><head><meta charset=\"windows-1252\"></head><body><table><caption>Event log</caption>");
            sb.Append("<thead><tr><th>Date</th><th>Time</th><th>Event</th><th>Panel</th><th>Loop</th><th>Zone</th><th>Address</th><th>Type</th><th>Value</th><th>Text</th></tr></thead><tbody>");
            foreach (var e in mEvents)
                sb.AppendFormat("<tr><td>{0:yyyy-MM-dd}</td><td>{0:HH:mm:ss}</td><td>Info</td><td>1</td><td></td><td></td><td></td><td></td><td></td><td>{1}</td></tr>",
                    e.Key, System.Security.SecurityElement.Escape(e.Value));
            sb.Append("</tbody></table></body></html>");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        /// <summary>
        /// XModem block number (from 1) of data: SOH, number, its complement, the 128 bytes at
        /// (number - 1) * 128 padded with 0x1A, and their CRC-16, high byte first.
        /// </summary>
        public static byte[] XModemBlock(byte[] data, int number)
        {
            var block = new byte[133];
            block[0] = 1;
            block[1] = (byte)number;
            block[2] = (byte)~block[1];
            for (int i = 0; i < 128; i++)
                block[3 + i] = (number - 1) * 128 + i < data.Length ? data[(number - 1) * 128 + i] : (byte)0x1A;
            ushort crc = Sums.Crc16(block.Skip(3).Take(128));
            block[131] = (byte)(crc >> 8);
            block[132] = (byte)crc;
            return block;
        }

        /// <summary>
        /// XModem with CRC: on 'C', blocks of SOH, number, its complement, 128 bytes and the
        /// CRC-16 (high byte first), each sent again on NAK; EOT ends.
        /// </summary>
        public string SendEventLog()
        {
            byte[] log = xEventLog();
            mLink.Await((byte)'C', 60000);
            int blocks = (log.Length + 127) / 128, naks = 0;
            for (int b = 0; b < blocks; b++)
            {
                byte[] block = XModemBlock(log, b + 1);
                for (int tries = 0; ; tries++)
                {
                    mLink.Write(block);
                    byte reply = mLink.Read();
                    if (reply == 6)
                        break;
                    naks++;
                    if (tries >= 9)
                        throw new Exception("block " + (b + 1) + " not taken");
                }
            }
            mLink.Write(4);
            mLink.Await(6, mLink.TimeoutMS);
            return string.Format("bytes={0} blocks={1} naks={2}", log.Length, blocks, naks);
        }

        // ---------------------------------------------------------------- debug log

        /// <summary>The panel's debug output: one line (CR LF) per event it has recorded.</summary>
        public string SendDebugLog()
        {
            var lines = mEvents.Select(e => string.Format("{0:HH:mm:ss} {1}", e.Key, e.Value)).ToList();
            foreach (var line in lines)
                mLink.Write(line + "\r\n");
            return "lines=" + lines.Count;
        }
    }
}
