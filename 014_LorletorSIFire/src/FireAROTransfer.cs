/*
 * Transfers fire-ARO settings over a serial link in one direction, chosen by the constructor.
 * Upload packs the shared settings into a configuration packet and a zone-allocation packet. It
 * completes a handshake, then sends each packet with retries and finishes with a COMPLETE byte.
 * Download answers the device's handshake, then receives framed packets, checks their checksums
 * and dispatches them by ID to handlers that write into the same settings object. Progress stages
 * and retry records go through mCtrl throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using static Lorletor.Utils.TaskControl;

using Rsx = Lorletor.SI.Fire.Properties.Resources;

namespace Lorletor.SI.Fire {
    public class FireAROTransfer : SerialTransfer {

        #region Protocol Bytes

        //General
        public const byte CMD_READYTOSEND = 45;
        public const byte CMD_READYTORECV = 61;
        public const byte CMD_ACK = 77;
        public const byte CMD_NACK = 93;
        public const byte CMD_IGNORED = 109;
        public const byte CMD_CANCEL = 125;
        //Packets
        public const byte CMD_PACKET = 141;
        public const byte CMD_COMPLETE = 157;
        //Packet IDs
        public const byte PACKET_CONFIG = 1;
        public const byte PACKET_LIST = 2;
        public const byte PACKET_SLAVE = 3;

        /// <summary>
        /// One protocol packet. Required makes an IGNORED reply abort an upload, and Name only
        /// feeds progress text.
        /// </summary>
        public class Packet {
            public readonly byte ID;
            public readonly byte[] Payload;
            public readonly bool Required;
            public string Name;

            public Packet(byte id, byte[] payload, bool required, string name) {
                ID = id; Payload = payload; Required = required; Name = name;
            }
            public Packet(byte id, byte[] payload) {
                ID = id; Payload = payload; Required = false; Name = string.Empty;
            }
        }
        /// <summary>
        /// A handler returns true to have CMD_ACK sent back, or false for CMD_IGNORED.
        /// </summary>
        protected delegate bool ProcessPacket(Packet packet);

        #endregion

        #region Fields

        private readonly Config.SISettings.FireARO mSettings;
        /// <summary>
        /// Returns null while a transfer is running, so callers never see settings that a download
        /// is still filling.
        /// </summary>
        public Config.SISettings.FireARO Settings { get { return IsBusyTS ? null : mSettings; } }
        private readonly bool mUploadMode;

        private List<Packet> mUploadPackets = new List<Packet>();
        /// <summary>
        /// Maps a received packet ID to its handler. xDownload clears it before adding, because
        /// Dictionary.Add throws on a duplicate key when a transfer runs again.
        /// </summary>
        private Dictionary<byte, ProcessPacket> mPacketHandlers = new Dictionary<byte, ProcessPacket>();

        #endregion

        #region Constructors

        /// <summary>
        /// Download mode fills a freshly created settings object.
        /// </summary>
        public FireAROTransfer() : base(Translations.Format(Rsx.RetrieveFromARO)) {
            mSettings = new Config.SISettings.FireARO();
            mUploadMode = false;
        }

        /// <summary>
        /// Upload mode sends the caller's settings object, which is shared rather than copied here.
        /// </summary>
        public FireAROTransfer(Config.SISettings.FireARO config) : base(Translations.Format(Rsx.SendToARO)) {
            mSettings = config;
            mUploadMode = true;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Uses 38400 baud, 8 data bits, no parity, one stop bit, no handshaking and a 5000 ms
        /// timeout.
        /// </summary>
        protected override SerialConfig xSpawnSerialConfig(string comPort) {
            return new SerialConfig() {
                Baud = 38400, DataBits = 8, HandShake = Handshake.None, Parity = Parity.None,
                Port = comPort, StopBits = StopBits.One, TimeOutMS = 5000
            };
        }

        protected override void xTransfer() {
            if (Defines.AppConfig.DebugMode) {
                try {
                    // In debug mode this opens an appending log on the desktop and hands it to
                    // mCtrl. Any failure to open it is swallowed, so logging never stops a
                    // transfer.
                    var x = new StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "arotransfer.txt"), true);
                    x.WriteLine("Beginning Transfer at " + DateTime.Now.ToString()); mCtrl.GiveDebug(x);
                }
                catch {}
            }
            if (mUploadMode) xUpload();
            else xDownload();
            // Reached only when the upload or download returned without throwing, so success is
            // never recorded for a failed transfer.
            mCtrl.CompleteAllStages(); mCtrl.RecordResultSuccess(true);
        }

        protected void xUpload() {
            mCtrl.RecordTry(Translations.Format(Rsx.SendToARO), true);
            xGenerateUploadPackets();
            // Plans one stage for the handshake, one per packet and one for completion, so two
            // generated packets give 4 stages.
            mCtrl.StartFirstStage(1, 1 + mUploadPackets.Count + 1);
            mCtrl.RecordTry(Rsx.AwaitingHandshake, true);
            // With int.MaxValue attempts the handshake retries indefinitely every 500 ms. Only a
            // stop seen by EnsureShouldContinue ends it.
            xSendAndConfirm(new byte[] { CMD_READYTOSEND }, CMD_READYTORECV, int.MaxValue, false, true);
            mCtrl.StartNextStage(1);

            try {
                foreach (var x in mUploadPackets) { xSendPacket(x); mCtrl.StartNextStage(1); }
            }
            catch (ExceptionStopped e) {
                // A user cancel during packet sending tells the device before the stop is
                // rethrown.
                if (e.Reason == STOPREASON.Cancel) xTrySendAndConfirmCANCEL();
                throw;
            }

            mCtrl.RecordTry(Rsx.Completing, true);
            // An attempts value of 10 allows 9 sends of COMPLETE. If none is acknowledged, a
            // communication error is thrown.
            xSendAndConfirm(new byte[] { CMD_COMPLETE }, CMD_ACK, 10, false, true);
        }

        protected void xDownload() {
            mPacketHandlers.Clear();
            mPacketHandlers.Add(PACKET_CONFIG, xProcessConfig);
            mPacketHandlers.Add(PACKET_LIST, xProcessAllocationList);
            mPacketHandlers.Add(PACKET_SLAVE, xProcessSlave);

            mCtrl.RecordTry(Translations.Format(Rsx.RetrieveFromARO), true);
            // mUploadPackets is empty in download mode, so this plans 2 stages.
            mCtrl.StartFirstStage(1, 1 + mUploadPackets.Count + 1);
            mCtrl.RecordTry(Rsx.AwaitingHandshake, true);
            // Blocks until the device sends CMD_READYTOSEND, with no time limit.
            xAwaitByteNoTimeOut(CMD_READYTOSEND);
            mCtrl.RecordDone(Rsx.HandshakeReceived, true);

            xSendByte(CMD_READYTORECV);
            mCtrl.StartNextStage(1);

            // iTimeouts is an error budget of 256. A one-second silence or a bad checksum adds 25,
            // an unknown byte adds 1, and a valid packet start resets it.
            for (int iTimeouts = 0; iTimeouts < 256; ) {
                byte resp;
                try { resp = xRecvByte(1000); }
                catch (TimeoutException) {
                    // Ten consecutive silences reach 250 and keep waiting. The eleventh reaches
                    // 275 and rethrows the timeout.
                    iTimeouts += 25;
                    if (iTimeouts >= 256) throw;
                    continue;
                }

                switch (resp) {
                    case CMD_COMPLETE:
                        mCtrl.RecordDone(Rsx.Completing, true);
                        xSendByte(CMD_ACK);
                        mCtrl.CompleteAllStages();
                        return;
                    case CMD_CANCEL:
                        xSendByte(CMD_ACK);
                        throw new Exception(Rsx.AROCancelledTransfer);
                    case CMD_PACKET:
                        // Because the count is zeroed here, a checksum failure on this packet
                        // leaves it at 25.
                        iTimeouts = 0; //Got valid data
                        // Each field may take up to 10 seconds. The length byte limits a payload
                        // to 0–255 bytes.
                        byte id = xRecvByte(10000);
                        byte len = xRecvByte(10000);
                        var packet = new Packet(id, xRecvBytes(len, 10000));
                        byte chk = xRecvByte(10000);
                        // The received checksum is compared with the sum of ID, length and payload
                        // bytes, excluding the CMD_PACKET marker.
                        if (xCalcChecksum(packet) != chk) {
                            iTimeouts += 25;
                            xSendByte(CMD_NACK);
                            break;
                        }
                        ProcessPacket handler;
                        // Unknown IDs get CMD_IGNORED and do not advance the progress stage.
                        if (!mPacketHandlers.TryGetValue(packet.ID, out handler)) {
                            xSendByte(CMD_IGNORED);
                            break;
                        }
                        if (handler(packet)) xSendByte(CMD_ACK);
                        else xSendByte(CMD_IGNORED);
                        // Received packets are built without a name, so Name is empty in this
                        // text.
                        mCtrl.RecordDone(string.Format(Rsx.ReceivedText, packet.Name), true);
                        mCtrl.StartNextStage(1);
                        break;
                    // Extra handshake bytes, such as those from a sender still repeating
                    // READYTOSEND, are skipped without touching the budget.
                    case CMD_READYTOSEND:
                        break;
                    default:
                        mCtrl.RecordDone(string.Format(Rsx.UnknownCommandReceivedText,
                            Formatters.Hex(resp)), true);
                        iTimeouts++;
                        break;
                }
            }

            //Too many timeouts
            throw new Exception(Rsx.CommunicationError);
        }

        protected void xSendPacket(Packet packet) {
            // The frame is CMD_PACKET, ID, length, payload, then checksum. A 10-byte payload gives
            // 14 bytes.
            byte[] fullPacket = new byte[4+packet.Payload.Length];
            fullPacket[0] = CMD_PACKET;
            fullPacket[1] = packet.ID;
            fullPacket[2] = (byte)packet.Payload.Length;
            Array.Copy(packet.Payload, 0, fullPacket, 3, packet.Payload.Length);
            // This sum covers every byte except the last, including the CMD_PACKET marker at index
            // 0.
            fullPacket[fullPacket.Length - 1] = xCalcChecksum(fullPacket, true);

            for (int i = 0; i < 10; i++) {
                mCtrl.EnsureShouldContinue();
                if (i == 0) mCtrl.RecordTry(string.Format(Rsx.SendingText, packet.Name), true);
                else mCtrl.RecordTry(string.Format(Rsx.RetryNumberText, i, packet.Name), true);
                xSendBytes(fullPacket);
                // A timeout is treated as a NACK, so the packet is resent, up to 10 sends in all.
                byte resp = CMD_NACK;
                try { resp = xRecvByte(1000); }
                catch (TimeoutException) {}
                switch (resp) {
                    case CMD_ACK:
                        return;
                    case CMD_IGNORED:
                        // Both generated packets have Required false, so here an IGNORED reply
                        // only skips the packet.
                        if (packet.Required) throw new Exception(Rsx.ARODoesNotSupportConfiguration);
                        return;
                    case CMD_CANCEL:
                        // Any failure while confirming the cancel is swallowed, so the
                        // cancellation error below is always the one thrown.
                        try {
                            mCtrl.RecordDone(Rsx.CancelReceived, true);
                            xTrySendAndConfirmCANCEL();
                        }
                        catch {}
                        throw new Exception(Rsx.AROCancelledTransfer);
                    case CMD_NACK:
                    default:
                        break;
                }
            }

            //Give Up
            throw new Exception(Rsx.CommunicationError);
        }

        /// <summary>
        /// The sum wraps modulo 256. For example, ID 1, length 2 and payload {200, 100} give
        /// 1+2+300 = 303, which is 47.
        /// </summary>
        protected byte xCalcChecksum(Packet packet) {
            byte sum = packet.ID;
            sum += (byte)packet.Payload.Length;
            foreach (var x in packet.Payload) sum += x;
            return sum;
        }
        protected byte xCalcChecksum(byte[] fullPacket, bool ignoreLast) {
            byte sum = 0;
            for (int i = 0; i < fullPacket.Length; i++) {
                if (!ignoreLast || i != fullPacket.Length-1) sum += fullPacket[i];
            }
            return sum;
        }

        protected void xTrySendAndConfirmCANCEL() {
            mCtrl.RecordTry(Rsx.CancellingTransfer, true);
            xSendAndConfirm(new byte[] { CMD_CANCEL }, CMD_ACK, 5, true, false);
        }
        protected void xSendAndConfirm(byte[] data, byte respReq, int attempts, bool force, bool errorIfFail) {
            if (force) {
                // The loop starts at 1, so it makes attempts−1 tries, each waiting 500 ms. This
                // branch skips the EnsureShouldContinue check.
                for (int i = 1; i < attempts; i++) {
                    xSendBytesForce(data);
                    try { if (xRecvByteForce(500) == respReq) return; }
                    catch (TimeoutException) {}
                }
            }
            else {
                for (int i = 1; i < attempts; i++) {
                    mCtrl.EnsureShouldContinue(); xSendBytes(data);
                    try { if (xRecvByte(500) == respReq) return; }
                    catch (TimeoutException) {}
                }
            }
            // With errorIfFail false, the method returns quietly after the last failed try.
            if (errorIfFail) throw new Exception(Rsx.CommunicationError);
        }

        protected void xGenerateUploadPackets() {
            mUploadPackets.Clear();
            // Packs the settings into 10 bytes. Each value is truncated to a byte, except the two
            // 16-bit values, which are stored low byte first.
            var pkConfig = new Packet(PACKET_CONFIG, new byte[10], false, Rsx.Configuration);
            pkConfig.Payload[0] = (byte)mSettings.AutomaticsMode;
            pkConfig.Payload[1] = (byte)mSettings.AutomaticsDelaySecs;
            pkConfig.Payload[2] = (byte)mSettings.ManualDelaySecs;
            pkConfig.Payload[3] = (byte)(mSettings.DurationSecs & 0xFF);
            // For example, DurationSecs 300 (0x012C) is stored as 0x2C, then 0x01.
            pkConfig.Payload[4] = (byte)((mSettings.DurationSecs & 0xFF00) >> 8);
            pkConfig.Payload[5] = (byte)mSettings.ACFActivationMode;
            if (mSettings.SignOutputLatch) pkConfig.Payload[6] |= 0x01;
            if (mSettings.IsolateBtnResetsDelay) pkConfig.Payload[6] |= 0x02;
            pkConfig.Payload[7] = (byte)mSettings.IsolateBtnMode;
            // The packet holds a reference to the array, so bytes 8 and 9 written after the Add
            // still go out.
            mUploadPackets.Add(pkConfig);
            pkConfig.Payload[8] = (byte)(mSettings.InterlockTimeoutSecs & 0xFF);
            pkConfig.Payload[9] = (byte)((mSettings.InterlockTimeoutSecs & 0xFF00) >> 8);

            var pkList = new Packet(PACKET_LIST, new byte[32], false, Rsx.Allocated);
            foreach (var x in mSettings.AddressZones) {
                // A 256-bit zone bitmap in which zone x sets bit (x−1)%8 of byte (x−1)/8. Zone 10
                // sets 0x02 in byte 1, and zones outside 1–255 are skipped.
                if (x >=1 && x <= 255) pkList.Payload[(x-1)/8] |= (byte)(1 << ((x-1) % 8));
            }
            mUploadPackets.Add(pkList);
        }

        protected bool xProcessConfig(Packet packet) {
            // Fewer than 8 bytes leaves the settings untouched and gets CMD_IGNORED.
            if (packet.Payload.Length < 8) return false;
            mSettings.AutomaticsMode = packet.Payload[0];
            mSettings.AutomaticsDelaySecs = packet.Payload[1];
            mSettings.ManualDelaySecs = packet.Payload[2];
            mSettings.DurationSecs = packet.Payload[3] + (packet.Payload[4] << 8);
            mSettings.ACFActivationMode = packet.Payload[5];
            mSettings.SignOutputLatch = (packet.Payload[6] & 0x01) > 0;
            mSettings.IsolateBtnResetsDelay = (packet.Payload[6] & 0x02) > 0;
            mSettings.IsolateBtnMode = packet.Payload[7];
            // Bytes 8 and 9 are optional. With only 9 bytes the interlock timeout is the low byte
            // alone, and with 8 it keeps its previous value.
            if (packet.Payload.Length < 9) return true;
            mSettings.InterlockTimeoutSecs = packet.Payload[8];
            if (packet.Payload.Length < 10) return true;
            mSettings.InterlockTimeoutSecs += packet.Payload[9] << 8;
            return true;
        }

        protected bool xProcessAllocationList(Packet packet) {
            // Replaces the whole zone list. An empty payload leaves no zones and is still
            // acknowledged.
            mSettings.AddressZones.Clear();
            for (int i = 1; i <= 256; i++) {
                int byt = (i-1)/8;
                // Decoding stops at the end of the payload, so a 2-byte list can only yield zones
                // 1–16.
                if (byt >= packet.Payload.Length) return true;
                if ((packet.Payload[byt] & (1 << ((i-1) % 8))) > 0) mSettings.AddressZones.Add(i);
            }
            return true;
        }

        protected bool xProcessSlave(Packet packet) {
            if (packet.Payload.Length < 2) return false;
            var s = new Config.SISettings.FireAROSlave();
            s.Address = packet.Payload[0]; s.TypeID = packet.Payload[1];
            // Slaves are appended and not cleared here, so each slave packet adds one entry.
            mSettings.Slaves.Add(s);
            return true;
        }

        #endregion

    }
}
