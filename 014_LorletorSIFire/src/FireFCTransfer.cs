/*
 * Turns fire-loop controller settings into two binary blobs (a rules list and a fixed-size
 * controllers table), sends them to a device over a serial port, or reads them back and decodes
 * them. Every frame is a command byte, a length byte, data and a CRC16. Frames sent through
 * xSendPacket wait for a 0x30 feedback frame and are resent once after a checksum failure or
 * timeout. A blob travels as a stream: a 0x10 start frame, 0x20 chunk frames with 3-byte offsets,
 * and a 0x40 end frame. Send and Retrieve drive the whole session (0xAA handshake, two streams,
 * 0x50 finish) and report progress through the shared mCtrl stages and steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lorletor.Reporting;
using Lorletor.Utils;
using Lorletor.SI;
using Lorletor.SI.Common;
using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
    public abstract class FireFCTransfer : SerialTransfer
    {
        public FireFCTransfer(string title) : base(title) { }

        public override void Dispose() {
            base.Dispose();
        }

        /// <summary>
        /// With one response allowed, xRecvFeedbackPacket reads exactly one frame per send and
        /// throws if that frame acknowledges a different command.
        /// </summary>
        private const int MAX_RESPONSES = 1;
        /// <summary>
        /// The loop condition count++ &lt; MAX_RESENDS allows two transmissions in total: the first
        /// try and one resend.
        /// </summary>
        private const int MAX_RESENDS = 2;
        /// <summary>
        /// Size of the controllers table: 41 slave records of 602 bytes each (address byte, set
        /// byte, twelve 50-byte channel slots); the encoded blob adds a 3-byte header in front.
        /// </summary>
        private const int LENGTH_CONTROLLERS = 24682;
        /// <summary>
        /// Frame buffer holding the command byte, the length byte and then the data; the two CRC
        /// bytes travel separately and are never stored in Payload.
        /// </summary>
        private class Packet
        {
            public byte[] Payload = new byte[2];
            public byte Command {
                get { return Payload[0]; } set { Payload[0] = value; }
            }
            public byte Length {
                get { return Payload[1]; } 
                set {
                    Payload[1] = value;
                    // Array.Resize keeps existing bytes, so Length must be set after Command and
                    // before any data is written through the indexer; a value of 4 gives a 6-byte
                    // payload.
                    Array.Resize(ref Payload, value + 2);
                }
            }
            /// <summary>
            /// Index 0 is the first data byte, i.e. Payload[2].
            /// </summary>
            public byte this[int idx] {
                get { return Payload[idx + 2]; }
                set { Payload[idx + 2] = value; }
            }
            /// <summary>
            /// Recomputed over command, length and data on every read, so it reflects later edits
            /// to the payload.
            /// </summary>
            public UInt16 Checksum { get { return Checksums.CRC16(Payload); }  }

            /// <summary>
            /// Carries the failing packet so a receiver can echo its command in a negative feedback
            /// frame.
            /// </summary>
            public class Exception_CheckSumError : Exception
            {
                public Packet FaultyPacket { get; private set; }
                public Exception_CheckSumError(Packet faultPacket) : base("Checksum invalid")
                {
                    FaultyPacket = faultPacket;
                }
            }
        }

        protected override SerialConfig xSpawnSerialConfig(string comPort) {
            // The device link runs at 9600 baud with a 20 second timeout on the given port.
            return new SerialConfig { Port = comPort, TimeOutMS = 20000, Baud = 9600 };
        }


        private void xSendStream(byte[] data, byte cmd) {
            // The progress stage is sized from the unpadded length plus five units for the start
            // and end frames.
            mCtrl.StartNextStage(data.Length + 5);

            // An odd length is padded with one 0xFF byte, so the announced and sent lengths are
            // always even.
            if (data.Length % 2 != 0) {
                Array.Resize(ref data, data.Length + 1);
                data[data.Length - 1] = 0xFF;
            }
            {
                var packet = new Packet();
                // Start frame: data byte 0 is the stream id, and bytes 1-3 are the low three bytes
                // of the padded length in BitConverter order.
                packet.Command = 0x10; packet.Length = 4; packet[0] = cmd;
                for (int i = 0; i < 3; i++) packet[i + 1] = BitConverter.GetBytes(data.Length)[i];

                xSendPacket(packet, 0x10);
                mCtrl.StartNextStep(4);
            }
            // Chunks carry at most 16 data bytes behind a 3-byte offset, and each chunk waits for
            // its own 0x20 feedback. For example, a 35-byte stream is padded to 36 and goes out as
            // 16, 16 and 4 bytes at offsets 0, 16 and 32.
            for (int pos = 0; pos < data.Length; ) {
                mCtrl.EnsureShouldContinue();
                var length = Convert.ToByte(Math.Min(data.Length - pos, 16));
                var packet = new Packet();
                packet.Command = 0x20;
                packet.Length = Convert.ToByte(length + 3);
                for (int i = 0; i < 3; i++) packet[i] = BitConverter.GetBytes(pos)[i];
                for (int i = 0; i < length; i++) packet[i + 3] = data[pos + i];

                // The offset is already copied into the frame, so advancing pos before sending
                // does not change what is sent.
                pos = Math.Min(pos + length, data.Length);
                xSendPacket(packet, 0x20);
                mCtrl.StartNextStep(length);
            }
            {
                // The end frame 0x40 carries the same stream id as the start frame.
                var packet = new Packet();
                packet.Command = 0x40;
                packet.Length = 1;
                packet[0] = cmd;
                xSendPacket(packet, 0x40);
                mCtrl.StartNextStep(1);
            }
        }

        /// <summary>
        /// Requests stream cmd and rebuilds it from 0x20 chunks placed at their offsets until a
        /// 0x40 frame arrives; estimatedSize only sizes the progress stage.
        /// </summary>
        private byte[] xRecvStream(byte cmd, int estimatedSize) {
            List<byte> data = new List<byte>();

            mCtrl.StartNextStage(estimatedSize);
            Packet packet;
            {
                packet = new Packet();
                packet.Command = 0x10; packet.Length = 1; packet[0] = cmd;
                // The request goes out through xSendBytes rather than xSendPacket, so no feedback
                // frame is awaited and the next frames read are treated as stream data.
                xSendBytes(packet);
                mCtrl.StartNextStep(2);
            }

            for (;;) {
                mCtrl.EnsureShouldContinue();

                packet = xRecvPacketAndConfirm();
                // The end frame has already been confirmed by xRecvPacketAndConfirm when the loop
                // exits here.
                if (packet.Command == 0x40) break;
                if (packet.Length == 0) continue;
                if (packet.Command != 0x20) throw new Exception("Unexpected response: " + Lorletor.Utils.Formatters.Hex(packet.Command));
                // At least 4 data bytes are needed: a 3-byte offset plus one byte of content.
                if (packet.Length < 4) throw new Exception("Invalid length: " + packet.Length);

                // The offset is little-endian: packet[0]=0x20, packet[1]=0x01 and packet[2]=0 give
                // 288.
                int offset = (packet[2] << 16) + (packet[1] << 8) + (packet[0]);
                var length = packet.Length - 3;
                if (length == 0) continue;
                // Offsets above 1 MiB are rejected before the zero fill below could grow the list
                // that far.
                if (offset > 1024 * 1024) 
                    throw new Exception("Excessive offset: " + offset);
                // A gap before the offset is zero-filled, so chunks may arrive out of order, and a
                // repeated chunk overwrites the same bytes.
                while (offset > data.Count)
                    data.Add(0);
                {
                    var max = offset + length;
                    for (int pos = offset; pos < max; pos++) {
                        var v = packet[3 + pos - offset];
                        if (pos >= data.Count) data.Add(v);
                        else data[pos] = v;
                    }
                }

                mCtrl.StartNextStep(length);
            }

            mCtrl.StartNextStep(1);
            return data.ToArray();
        }

        /// <summary>
        /// Sends a frame and waits for its feedback. A checksum error (including a status-1 reply)
        /// or a timeout leads to one resend; any other failure, or a second failure, propagates.
        /// </summary>
        private void xSendPacket(Packet packet, Byte reqResp) {
            for (int count = 0; count++ < MAX_RESENDS; ) {
                mCtrl.EnsureShouldContinue();

                xSendBytes(packet);

                try {
                    xRecvFeedbackPacket(reqResp);
                }
                catch (Packet.Exception_CheckSumError) {
                    if (count >= MAX_RESENDS) throw;
                    continue;
                }
                catch (TimeoutException) {
                    if (count >= MAX_RESENDS) throw;
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Same retry loop for a raw byte range, which is sent as given without the CRC that the
        /// Packet overload appends.
        /// </summary>
        private void xSendPacket(byte[] packet, int offset, int count, Byte reqResp) {
            for (int count2 = 0; count2++ < MAX_RESENDS; ) {
                mCtrl.EnsureShouldContinue();

                xSendBytes(packet, offset, count);

                try {
                    xRecvFeedbackPacket(reqResp);
                }
                catch (Packet.Exception_CheckSumError) {
                    if (count2 >= MAX_RESENDS) throw;
                    continue;
                }
                catch (TimeoutException) {
                    if (count2 >= MAX_RESENDS) throw;
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Encodes the rules as a flat record per channel: slave address, zero-based channel
        /// number, stage count, then per stage its number, flags, delay, entry count and 4-byte
        /// allocated entries.
        /// </summary>
        private byte[] xGetRules(SISettings.FireLoopFC settings)
        {
            List<byte> data = new List<byte>();
            foreach (var loop in settings.Slaves)
            {
                foreach (var chn in loop.Channels)
                {
                    // retrieve stages count
                    var stageCount = Math.Min(chn.Output.StageCount, chn.Output.Stages.Count);
                    // Convert.ToByte throws OverflowException for any value outside 0-255, so an
                    // out-of-range setting fails encoding.
                    data.Add(Convert.ToByte(loop.Address));
                    data.Add(Convert.ToByte(chn.Number - 1));
                    data.Add(Convert.ToByte(stageCount));
                    for (int i = 0; i < stageCount; i++)
                    {
                        var stage = chn.Output.Stages[i];
                        data.Add(Convert.ToByte(stage.Number - 1));
                        byte flags = 0;
                        // Bits 2-3 encode the trigger: 00 call points, 01 zone, 10 panel, 11
                        // controller; xSetRules decodes the same bits.
                        if (stage.Trigger == SI.FireTrigger.AutoCallPoints) flags |= 0x00;
                        else if (stage.Trigger == SI.FireTrigger.AutoZone) flags |= 1 << 2;
                        else if (stage.Trigger == SI.FireTrigger.AutoPanel) flags |= 1 << 3;
                        else if (stage.Trigger == SI.FireTrigger.AutoController) flags |= 3 << 2;
                        // Bit 7 is continuous, bit 6 double knock, bit 5 delay present and bit 4
                        // dependency type C. For example, a zone stage with a delay and double
                        // knock gives 0x64.
                        if (stage.Continuous) flags |= 1 << 7;
                        if (stage.DoubleKnock) flags |= 1 << 6;
                        if (stage.Delay > 0) flags |= 1 << 5;
                        if (stage.DependencyTypeC) flags |= 1 << 4;
                        data.Add(flags);
                        data.Add(Convert.ToByte(stage.Delay));
                        data.Add(Convert.ToByte(stage.Allocated.Count));
                        // Every allocated entry takes exactly 4 bytes, with unused fields and the
                        // trailing byte set to zero, so the decoder can step through entries at a
                        // fixed size.
                        foreach (var allocated in stage.Allocated)
                        {
                            if (stage.Trigger == FireTrigger.AutoZone)
                            {
                                data.Add(Convert.ToByte(allocated.Zone));
                                data.Add(Convert.ToByte(0));
                                data.Add(Convert.ToByte(0));
                            }
                            else if (stage.Trigger == FireTrigger.AutoCallPoints)
                            {
                                data.Add(Convert.ToByte(allocated.Panel));
                                data.Add(Convert.ToByte(0));
                                data.Add(Convert.ToByte(0));
                            }
                            else
                            {
                                data.Add(Convert.ToByte(allocated.Panel));
                                data.Add(Convert.ToByte(allocated.Loop));
                                data.Add(Convert.ToByte(allocated.Address));
                            }
                            data.Add(Convert.ToByte(0));
                        }
                    }
                }
            }
            // The declared length includes the 7-byte header; a 3-byte body (one channel, no
            // stages) gives 10.
            var checkedLength = data.Count + 7;
            var temp = new List<byte>(5);
            temp.Insert(0, 0x10); // version
            temp.InsertRange(1, BitConverter.GetBytes(checkedLength));
            // CRC16 covers only the 5 header bytes (version and length), not the body.
            var checkSum = Checksums.CRC16(temp);
            data.InsertRange(0, temp.ToArray());
            // Final layout: version at 0, length at 1-4, CRC at 5-6, body from 7.
            data.InsertRange(5, BitConverter.GetBytes(checkSum));
            return data.ToArray();
        }

        private byte[] xGetControllers(SISettings.FireLoopFC settings)
        {
            var data = new byte[LENGTH_CONTROLLERS];
            // Every record starts with its index as address and a zero set byte, which
            // xSetControllers reads as an unused record.
            for (int i = 0; i < 41; i++) data[i * 602 + 0] = Convert.ToByte(i); // disable all
            // Records are filled by list position, not by slave address; the address goes into
            // byte 0 of the record.
            for (int i = 0; i < settings.Slaves.Count; i++)
            {
                // set default text
                var loop = settings.Slaves[i];
                // All twelve slots get default text in their 42-byte text field at slot offset 8,
                // so slots without their own text still carry a label.
                for (int k = 1; k <= 12; k++)
                {
                    int pos = i * 602 + 2 + (k - 1) * 50 + 8;
                    string text = string.Format("Channel {0}", k);
                    Encoding.ASCII.GetBytes(text, 0, text.Length, data, pos);
                }

                foreach (var chn in loop.Channels)
                {
                    // The address and set flag are written only when the slave has at least one
                    // channel, because they sit inside this loop.
                    data[i * 602 + 0] = Convert.ToByte(loop.Address);
                    data[i * 602 + 1] = 1;
                    var chnNum = Convert.ToByte(chn.Number);
                    // Only channels 1-6 are encoded; higher channels keep the default text written
                    // above.
                    if (chnNum > 6) continue;
                    // Slot layout is flags, type id, target panel/loop/address, confirm
                    // panel/loop/address, then 42 text bytes. For example, channel 3 of record 1
                    // starts at 602 + 2 + 100 = 704.
                    int idx = i * 602 + 2 + (chnNum - 1) * 50;
                    // Bit 7 marks the channel enabled and bit 6 a target present; confirm bytes
                    // are written only together with a target.
                    if (chn.Enabled)
                        data[idx + 0] |= 0x80;
                    if (chn.TargetPanel > 0)
                    {
                        data[idx + 0] |= 0x40;
                        data[idx + 1] = Convert.ToByte(loop.TypeID);
                        data[idx + 2] = Convert.ToByte(chn.TargetPanel);
                        data[idx + 3] = Convert.ToByte(chn.TargetLoop);
                        data[idx + 4] = Convert.ToByte(chn.TargetAddress);

                        if (chn.ConfirmPanel > 0)
                        {
                            data[idx + 5] = Convert.ToByte(chn.ConfirmPanel);
                            data[idx + 6] = Convert.ToByte(chn.ConfirmLoop);
                            data[idx + 7] = Convert.ToByte(chn.ConfirmAddress);
                        }
                    }
                    // Clears the default text before the channel's own text is written.
                    for (int j = 0; j < 42; j++) data[idx + 8 + j] = 0;

                    var text = chn.Text;
                    if (text.Length == 0)
                        text = string.Format(Properties.Resources.ChannelNumber, chnNum);
                    Encoding.ASCII.GetBytes(text, 0, text.Length, data, idx + 8);
                }
            }
            // The result is 24685 bytes: a version byte, the CRC16 of that single byte, then the
            // table; the CRC does not cover the table.
            var checkData = new List<byte>(data);
            var temp = new List<byte>(1);
            temp.Insert(0, 0); // version
            var checkSum = Checksums.CRC16(temp);
            checkData.InsertRange(0, temp.ToArray());
            checkData.InsertRange(1, BitConverter.GetBytes(checkSum));
            return checkData.ToArray();
        }

        private void xSetRules(byte[] data, SISettings.FireLoopFC settings)
        {
            // At least the 7-byte header must be present before the length and CRC are read.
            if (data.Length < 7) throw new Exception("Invalid rules data length.");
            if (data[0] != 0x10) throw new Exception("Unknown rules version format.");
            var length = BitConverter.ToInt32(data, 1);
            var checkSum = Checksums.CRC16(data.Take(5));
            var expectedCheckSum = BitConverter.ToUInt16(data.Skip(5).Take(2).ToArray(), 0);
            if (checkSum != expectedCheckSum)
                throw new Packet.Exception_CheckSumError(new Packet { Command = 0x20 });
            int pos = 7;
            try
            {
                // Existing slaves are dropped first, so the result holds only what the blob lists.
                settings.Slaves.Clear();

                SISettings.FireLoopFCSlave slave = null;
                SISettings.FireLoopFCChannel chn = null;
                // Parsing stops at the declared length, not the array length; a read past the
                // array ends up in the format exception below.
                while (pos < length)
                {
                    int slaveAddress = data[pos++];
                    int chnNumber = data[pos++] + 1;

                    // Consecutive records for the same slave reuse it. A new address is looked up
                    // and, if absent, a slave with its full channel set is created.
                    if (slave != null && slave.Address != slaveAddress)
                        slave = settings.Slaves.FirstOrDefault(r => r.Address == slaveAddress);
                    if (slave == null)
                    {
                        slave = new SISettings.FireLoopFCSlave();
                        slave.CreateMissingChannels();
                        settings.Slaves.Add(slave);
                        slave.Address = slaveAddress;
                    }

                    // Channel and stage numbers are stored zero-based and restored with +1; a
                    // number missing from the created set aborts parsing.
                    chn = slave.Channels.FirstOrDefault(r => r.Number == chnNumber);
                    if (chn == null)
                        throw new Exception();

                    var outObj = chn.Output;
                    int stageCount = outObj.StageCount = data[pos++];
                    chn.Output.CreateMissingStages();
                    for (int i = 0; i < stageCount; i++)
                    {
                        int stageNo = data[pos++] + 1;
                        var stage = chn.Output.Stages.FirstOrDefault(r => r.Number == stageNo);
                        if (stage == null)
                            throw new Exception();
                        var flags = data[pos++];
                        stage.Delay = data[pos++];
                        stage.Trigger = FireTrigger.AutoCallPoints;
                        // When both bits are set, the later test overrides the trigger to
                        // controller, matching the 11 encoding.
                        if ((flags & (1 << 2)) > 0) stage.Trigger = FireTrigger.AutoZone;
                        if ((flags & (1 << 3)) > 0) stage.Trigger = FireTrigger.AutoPanel;
                        if ((flags & (3 << 2)) == ((1 << 2) | (1 << 3))) stage.Trigger = FireTrigger.AutoController;
                        stage.Continuous = (flags & (1 << 7)) > 0;
                        stage.DoubleKnock = (flags & (1 << 6)) > 0;
                        // The delay byte is kept only when bit 5 marks it present.
                        if ((flags & (1 << 5)) == 0) stage.Delay = 0;
                        stage.DependencyTypeC = (flags & (1 << 4)) > 0;
                        var allocatedCnt = data[pos++];
                        // Each entry is 4 bytes; fields unused by the trigger are skipped as in
                        // xGetRules.
                        for (int j = 0; j < allocatedCnt; j++)
                        {
                            var allocated = new SISettings.AllocatedEntry();
                            stage.Allocated.Add(allocated);
                            if (stage.Trigger == FireTrigger.AutoZone)
                            {
                                allocated.Zone = data[pos++];
                                pos += 2;
                            }
                            else if (stage.Trigger == FireTrigger.AutoCallPoints)
                            {
                                allocated.Panel = data[pos++];
                                pos += 2;
                            }
                            else
                            {
                                allocated.Panel = data[pos++];
                                allocated.Loop = data[pos++];
                                allocated.Address = data[pos++];
                            }
                            pos++;
                        }
                    }
                }
            }
            catch { throw new Exception("Invalid rules format at index: " + pos); }
        }

        private void xSetControllers(byte[] data, SISettings.FireLoopFC settings)
        {
            // The table is read from offset 3 after the version and CRC bytes.
            if (data.Length < LENGTH_CONTROLLERS) throw new Exception("Invalid controllers data length.");
            if (data[0] != 0) throw new Exception("Unknown controllers version format.");
            // CRC16 covers only the version byte, as xGetControllers writes it.
            var checkSum = Checksums.CRC16(data.Take(1));
            var expectedCheckSum = BitConverter.ToUInt16(data.Skip(1).Take(2).ToArray(), 0);
            if (checkSum != expectedCheckSum)
                throw new Packet.Exception_CheckSumError(new Packet { Command = 0x20 });

            int pos = 3;
            try
            {
                for (int i = 0; i < 41; i++)
                {
                    int slaveAddress = data[pos++];
                    bool isSet = data[pos++] == 1;
                    var slave = settings.Slaves.FirstOrDefault(r => r.Address == slaveAddress);
                    // An unset record skips its 600 bytes of slots without creating a slave.
                    if (isSet == false)
                    {
                        pos += 12 * 50;
                        continue;
                    }

                    if (slave == null)
                    {
                        slave = new SISettings.FireLoopFCSlave();
                        slave.CreateMissingChannels();
                        settings.Slaves.Add(slave);
                        slave.Address = slaveAddress;
                    }

                    // All 12 slots are read, so channels 7-12 are decoded too when their slots
                    // carry a target flag.
                    for (int j = 0; j < 12; j++)
                    {
                        int chnNumber = j + 1;
                        var chn = slave.Channels.FirstOrDefault(r => r.Number == chnNumber);
                        if (chn == null)
                        {
                            pos += 50;
                            continue;
                        }
                        var flags = data[pos++];
                        chn.Enabled = (flags & (1 << 7)) > 0;
                        // Target, confirm and text are decoded only when bit 6 is set; otherwise
                        // the remaining 49 bytes of the slot are skipped and the channel keeps its
                        // text.
                        if ((flags & (1 << 6)) > 0)
                        {
                            // TypeID belongs to the slave, so the last channel with a target sets
                            // it.
                            slave.TypeID = data[pos++];
                            chn.UseTarget = true;
                            chn.TargetPanel = data[pos++];
                            chn.TargetLoop = data[pos++];
                            chn.TargetAddress = data[pos++];

                            chn.ConfirmPanel = data[pos++];
                            // A zero confirm panel leaves the confirm loop and address unread.
                            if (chn.ConfirmPanel > 0)
                            {
                                chn.UseConfirm = true;
                                chn.ConfirmLoop = data[pos++];
                                chn.ConfirmAddress = data[pos++];
                            }
                            else pos += 2;

                            // Text ends at the first zero byte inside the 42-byte field, or fills
                            // the field when there is none.
                            var idx = Array.IndexOf<byte>(data, 0, pos, 42);
                            if (idx > -1) chn.Text = Encoding.ASCII.GetString(data, pos, idx - pos);
                            else chn.Text = Encoding.ASCII.GetString(data, pos, 42);
                            pos += 42;
                        }
                        else pos += 42 + 7;
                    }
                }
            }
            catch { throw new Exception("Invalid controllers format at index: " + pos); }
        }

        /// <summary>
        /// Receives one frame and answers it with a feedback frame, returning the frame to the
        /// stream reader.
        /// </summary>
        private Packet xRecvPacketAndConfirm() {
            Packet recvPacket;
            // Keeps reading until a frame passes its checksum, answering each bad frame with
            // feedback status 1, which xSendPacket on the other side of this protocol treats as a
            // resend request.
            for (;;) {
                recvPacket = new Packet();
                try {
                    xRecvBytes(recvPacket);
                }
                catch (Packet.Exception_CheckSumError ex) {
                    var feedbackPacket0 = new Packet();
                    feedbackPacket0.Command = 0x30; feedbackPacket0.Length = 5;
                    feedbackPacket0[0] = ex.FaultyPacket.Command;
                    feedbackPacket0[1] = 0x01;
                    xSendBytes(feedbackPacket0);
                    continue;
                }
                break;
            }

            // Positive feedback: data byte 0 echoes the command and byte 1 is status 0. Bytes 2-4
            // echo the stream id (0x10, 0x40) or the 3-byte chunk offset (0x20).
            var feedbackPacket1 = new Packet();
            feedbackPacket1.Command = 0x30; feedbackPacket1.Length = 5;
            feedbackPacket1[0] = recvPacket.Command;
            feedbackPacket1[1] = 0x00;
            try {
                switch (recvPacket.Command) {
                case 0x10:
                    feedbackPacket1[2] = recvPacket[0];
                    break;
                case 0x20:
                    // The & evaluates both sides; feedbackPacket1.Length is always 5 here, so only
                    // the received length decides.
                    if (recvPacket.Length >= 3 & feedbackPacket1.Length >= 5) {
                        for (int i = 0; i < 3; i++)
                            feedbackPacket1[2 + i] = recvPacket[i];
                    }
                    break;
                case 0x40:
                    feedbackPacket1[2] = recvPacket[0];
                    break;
                }
            }
            catch {
                // An index error, such as a 0x10 frame with no data byte, becomes an
                // invalid-format exception before any feedback is sent.
                throw new Exception("Invalid packet format: " + Formatters.Hex(recvPacket.Command));
            }

            xSendBytes(feedbackPacket1);
            return recvPacket;
        }

        /// <summary>
        /// Reads the feedback for a sent command and turns its status byte into a return or an
        /// exception.
        /// </summary>
        private Packet xRecvFeedbackPacket(Byte cmd) {
            Packet packet = null;
            for (int count = 0; count++ < MAX_RESPONSES; ) {
                mCtrl.EnsureShouldContinue();

                try {
                    // Receive
                    packet = new Packet();
                    xRecvBytes(packet);
                }
                catch (Packet.Exception_CheckSumError) {
                    // A checksum failure is tolerated only for a feedback frame with status 0; any
                    // other corrupted frame throws InvalidOperationException, which xSendPacket
                    // does not retry.
                    if (packet.Payload.Length < 4 || packet.Command != 0x30 || packet.Payload[3] != 0)
                        throw new InvalidOperationException("Checksum error found in feedback frame.");
                }
                // Check
                if (packet.Command != 0x30)
                    throw new InvalidOperationException("Frame is not a feedback frame");
                // Payload[2] holds the acknowledged command and Payload[3] the status.
                if (packet.Payload[2] != cmd) {
                    if (count >= MAX_RESPONSES)
                        throw new InvalidOperationException("Feedback frame is not for correct commad");
                    continue;
                }
                // Status 1 becomes a checksum exception that xSendPacket answers with a resend;
                // statuses 2 and 3 and any unknown value abort.
                switch (packet.Payload[3]) {
                case 0:
                    return packet;
                case 1:
                    throw new Packet.Exception_CheckSumError(packet);
                case 2:
                    throw new InvalidOperationException("Op error");
                case 3:
                    throw new InvalidOperationException("Illegal error");
                default:
                    throw new Exception("Unknown error");
                }
            }

            throw new Exception("Unknown error");
        }

        private void xSendBytes(Packet packet) {
            // The length byte is recomputed from the payload size before the CRC is taken, so the
            // CRC matches the sent length.
            packet.Payload[1] = Convert.ToByte(packet.Payload.Length - 2);

            var bytes = BitConverter.GetBytes(packet.Checksum);
            xSendBytes(packet.Payload);
            // The CRC follows the payload as two bytes in BitConverter order.
            xSendBytes(bytes, 0, 2);
        }

        private void xRecvBytes(Packet packet) {
            packet.Payload = new byte[2];
            packet.Command = xRecvByte();
            // Length's setter grows Payload before the loop fills the data bytes.
            packet.Length = xRecvByte();
            for (byte i = 0; i < packet.Length; i++)
                packet.Payload[i + 2] = xRecvByte();

            var bytes = xRecvBytes(2);
            // Chunk and end frames (0x20, 0x40) skip CRC verification; their CRC bytes are still
            // read so the next frame starts aligned.
            if (packet.Command == 0x20 || packet.Command == 0x40) return;
            if (BitConverter.ToUInt16(bytes, 0) != packet.Checksum)
                throw new Packet.Exception_CheckSumError(packet);
        }

        public class Send : FireFCTransfer
        {
            private readonly SISettings.FireLoopFC mSettings;
            public Send(SISettings.FireLoopFC settings) : base(Properties.Resources.SendingFC) { mSettings = settings; }
            /// <summary>
            /// Both payloads are encoded before any serial traffic, so an encoding error, such as a
            /// value over 255, fails before the device is contacted.
            /// </summary>
            protected override void xTransfer()
            {
                mCtrl.RecordTry(Properties.Resources.SendingFC, true);
                mCtrl.RecordTry(Properties.Resources.BuildingData, false);

                mCtrl.StartFirstStage(1, 5);
                byte[] data1 = xGetRules(mSettings);
                byte[] data2 = xGetControllers(mSettings);

                mCtrl.RecordTry(Properties.Resources.Handshaking, false);
                mCtrl.StartNextStage(1);
                // The handshake is the bare byte 0xAA, acknowledged by feedback for 0xAA.
                xSendPacket(new byte[] { 0xAA }, 0, 1, 0xAA);

                mCtrl.RecordTry(Properties.Resources.SendingRules, false);
                // Rules go out as stream 0x81 and controllers as stream 0x82.
                xSendStream(data1, 0x81);

                mCtrl.RecordTry(Properties.Resources.SendingObjects, false);
                xSendStream(data2, 0x82);

                mCtrl.RecordTry(Properties.Resources.Finishing, false);
                {
                    var packet = new Packet();
                    // 0x50 with no data closes the session after both streams.
                    packet.Command = 0x50; packet.Length = 0;
                    xSendPacket(packet, 0x50);
                    mCtrl.StartNextStage(1);
                }
                mCtrl.RecordResultSuccess(true);
            }
        }

        public class Retrieve : FireFCTransfer
        {
            private readonly SISettings.FireLoopFC mSettings;
            public Retrieve() : base(Properties.Resources.RetrievingFC) { mSettings = new SISettings.FireLoopFC(); }
            /// <summary>
            /// Null while IsBusyTS is true; otherwise it holds the settings decoded by the last
            /// transfer.
            /// </summary>
            public SISettings.FireLoopFC Settings { get { return IsBusyTS ? null : mSettings; } }

            protected override void xTransfer()
            {
                mCtrl.RecordTry(Properties.Resources.RetrievingFC, true);
                mCtrl.RecordTry(Properties.Resources.Handshaking, false);

                mCtrl.StartFirstStage(1, 5);
                xSendPacket(new byte[] { 0xAA }, 0, 1, 0xAA);

                mCtrl.RecordTry(Properties.Resources.ReceivingRules, false);
                // Retrieve requests streams 0x01 and 0x02, where Send uses 0x81 and 0x82; the
                // sizes only estimate progress.
                byte[] data1 = xRecvStream(0x01, 64);

                mCtrl.RecordTry(Properties.Resources.ReceivingObjects, false);
                byte[] data2 = xRecvStream(0x02, LENGTH_CONTROLLERS);

                mCtrl.RecordTry(Properties.Resources.Finishing, false);
                {
                    var packet = new Packet();
                    packet.Command = 0x50; packet.Length = 0;
                    // The session is closed with 0x50 before decoding, so a decoding failure comes
                    // after the device exchange has finished.
                    xSendPacket(packet, 0x50);
                    mCtrl.StartNextStage(1);
                }

                mCtrl.RecordTry(Properties.Resources.StoringData, false);
                mCtrl.StartNextStage(1);
                // Rules come first because they clear and rebuild Slaves; controllers then add to
                // or update those slaves.
                xSetRules(data1, mSettings);
                xSetControllers(data2, mSettings);

                mCtrl.RecordResultSuccess(mSettings);
            }
        }
    }
}
