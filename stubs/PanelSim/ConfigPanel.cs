// Stand-in for a fire panel (see Program.cs): the panel's side of the configuration transfer
// (Lorletor.SI.FireTrans.FireConfigTransfer, and the older Lorletor.Panel.ConfigTransfer.UK.PanelConfig).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dallatia.Stubs.PanelSim
{
    /// <summary>
    /// Receives a configuration from the PC and keeps it; sends the kept configuration back.
    /// One-byte replies OK 'M', Fail ']', BadData 'm', Resend '}'; every packet is followed by its
    /// byte sum; a running CRC-32 covers every accepted packet from the packet sizes on and is
    /// compared at the end (context 4).
    /// </summary>
    public class ConfigPanel
    {
        const byte OK = (byte)'M', FAIL = (byte)']', BADDATA = (byte)'m', RESEND = (byte)'}';
        const int TRIES = 10;

        /// <summary>One packet of a context: context ID, packet ID, payload.</summary>
        class ContextPacket
        {
            public byte Context, ID;
            public byte[] Data;
        }

        /// <summary>What the panel holds, as the packets it was sent.</summary>
        class Config
        {
            public byte[] Sizes, Attributes;
            public List<byte[]> Zones = new List<byte[]>(), Loops = new List<byte[]>(), Devices = new List<byte[]>(),
                Inputs = new List<byte[]>(), Isolates = new List<byte[]>(), Outputs = new List<byte[]>();
            public List<ContextPacket> Contexts = new List<ContextPacket>();
        }

        private readonly Link mLink;
        private readonly Action<string> mLog;
        private Config mConfig;
        private Crc32 mCrc;
        private int mPackets, mResends;

        public ConfigPanel(Link link, Action<string> log)
        {
            mLink = link;
            mLog = log;
        }

        /// <summary>A version as major, minor, build and their byte sum (the repeater gives its own the same way).</summary>
        internal static byte[] sVersionPacket(Version v)
        {
            var p = new byte[] { (byte)v.Major, (byte)v.Minor, (byte)Math.Max(0, v.Build), 0 };
            p[3] = Sums.Sum8(p, 1);
            return p;
        }

        static int sSize(byte[] sizes, int index) { return BitConverter.ToUInt16(sizes, index * 2); }

        // ---------------------------------------------------------------- receiving (PC sends)

        /// <summary>
        /// Reads a packet and its sum. A wrong sum is answered Resend, the tenth Fail. accept may
        /// refuse a packet whose sum is right: it is answered BadData. noise makes this packet look
        /// damaged on the line once (one bit flipped), as if the cable had picked it up.
        /// </summary>
        byte[] xRecv(int size, bool noise, Func<byte[], bool> accept = null)
        {
            for (int tries = 1; ; tries++)
            {
                byte[] data = mLink.ReadBlock(size);
                byte sum = mLink.Read();
                if (noise && tries == 1 && size > 0)
                    data[0] ^= 0x01;
                if (Sums.Sum8(data) == sum)
                {
                    if (accept != null && !accept(data))
                    {
                        mLink.Write(BADDATA);
                        throw new Exception("packet refused");
                    }
                    mLink.Write(OK);
                    if (mCrc != null)
                        mCrc.Add(data);
                    return data;
                }
                if (tries >= TRIES)
                {
                    mLink.Write(FAIL);
                    throw new Exception("packet failed " + TRIES + " times");
                }
                mResends++;
                mLink.Write(RESEND);
            }
        }

        /// <summary>Counts the packets after the version exchange; noiseAt picks one to damage.</summary>
        byte[] xRecvCounted(int size, int noiseAt, Func<byte[], bool> accept = null)
        {
            return xRecv(size, ++mPackets == noiseAt, accept);
        }

        public string Receive(Version version, int noiseAt)
        {
            var cfg = new Config();
            mCrc = null;
            mPackets = mResends = 0;
            mLink.Discard();

            // Handshake: the panel offers OK and waits for the PC's OK, then gives its version.
            mLink.Write(OK);
            mLink.Await(OK, 60000);
            mLink.Write(sVersionPacket(version));
            byte reply = mLink.Read();
            if (reply == BADDATA)
                throw new Exception("the PC refused the panel version " + version);
            if (reply != OK)
                throw new Exception("no OK after the version");
            byte[] pc = xRecv(3, false);

            mCrc = new Crc32();
            cfg.Sizes = xRecvCounted(16, noiseAt);
            cfg.Attributes = xRecvCounted(sSize(cfg.Sizes, 5), noiseAt);
            for (int i = 0; i < cfg.Attributes[33]; i++)
                cfg.Zones.Add(xRecvCounted(sSize(cfg.Sizes, 0), noiseAt));
            for (int i = 0; i < cfg.Attributes[34]; i++)
                cfg.Loops.Add(xRecvCounted(sSize(cfg.Sizes, 4), noiseAt));
            int devices = cfg.Loops.Sum(l => l[1]);
            int inputs = cfg.Loops.Sum(l => BitConverter.ToUInt16(l, 2));
            int isolates = cfg.Loops.Sum(l => BitConverter.ToUInt16(l, 4));
            int outputs = cfg.Loops.Sum(l => BitConverter.ToUInt16(l, 6));
            for (int i = 0; i < devices; i++)
                cfg.Devices.Add(xRecvCounted(sSize(cfg.Sizes, 1), noiseAt));
            for (int i = 0; i < inputs; i++)
                cfg.Inputs.Add(xRecvCounted(sSize(cfg.Sizes, 3), noiseAt));
            for (int i = 0; i < isolates; i++)
                cfg.Isolates.Add(xRecvCounted(sSize(cfg.Sizes, 6), noiseAt));
            for (int i = 0; i < outputs; i++)
                cfg.Outputs.Add(xRecvCounted(sSize(cfg.Sizes, 2), noiseAt));

            string crcText = "none";
            if (version >= new Version(1, 70))
            {
                // Contexts: ID and count, each packet as ID and size, then the payload; 0xFF ends a
                // context, and a context ID of 0xFF ends them all. Context 4 carries the PC's CRC.
                byte context;
                while ((context = mLink.Read()) != 0xFF)
                {
                    mLink.Read();
                    mLink.Write(OK);
                    byte id;
                    while ((id = mLink.Read()) != 0xFF)
                    {
                        byte size = mLink.Read();
                        mLink.Write(OK);
                        if (context == 4)
                        {
                            uint own = mCrc.Value;
                            xRecvCounted(size, noiseAt, d => d.Length >= 4 && BitConverter.ToUInt32(d, 0) == own);
                            crcText = own.ToString("X8");
                        }
                        else
                            cfg.Contexts.Add(new ContextPacket { Context = context, ID = id, Data = xRecvCounted(size, noiseAt) });
                    }
                    mLink.Read();
                }
                mLink.Read();
            }

            mConfig = cfg;
            Encoding encoding;
            try { encoding = Encoding.GetEncoding(BitConverter.ToInt16(cfg.Attributes, 59)); }
            catch { encoding = Encoding.ASCII; }
            string text = encoding.GetString(cfg.Attributes, 1, 32).TrimEnd('\0');
            mLog(string.Format("Configuration received from PC {0}.{1}.{2}: {3}", pc[0], pc[1], pc[2], text));
            return string.Format("panel={0} pc={1}.{2}.{3} zones={4} loops={5} devices={6} inputs={7} isolates={8} outputs={9} contexts={10} crc={11} resends={12}",
                cfg.Attributes[0], pc[0], pc[1], pc[2], cfg.Zones.Count, cfg.Loops.Count, cfg.Devices.Count, cfg.Inputs.Count,
                cfg.Isolates.Count, cfg.Outputs.Count, cfg.Contexts.Count, crcText, mResends);
        }

        // ---------------------------------------------------------------- sending (PC retrieves)

        /// <summary>
        /// Sends a packet and its sum until the PC answers OK; Resend sends it again. corrupt
        /// sends a wrong sum the first time.
        /// </summary>
        void xSend(byte[] data, bool corrupt)
        {
            byte sum = Sums.Sum8(data);
            for (int tries = 1; tries <= TRIES; tries++)
            {
                mLink.Write(data);
                mLink.Write(corrupt && tries == 1 ? (byte)~sum : sum);
                byte reply = mLink.Read();
                if (reply == OK)
                {
                    mCrc.Add(data);
                    return;
                }
                if (reply == FAIL)
                    throw new Exception("the PC failed a packet");
                if (reply == BADDATA)
                    throw new Exception("the PC reported bad data");
                mResends++;
            }
            throw new Exception("no OK after " + TRIES + " sends");
        }

        void xSendCounted(byte[] data, int corruptAt) { xSend(data, ++mPackets == corruptAt); }

        /// <summary>The PC acknowledges the sizes and the attributes twice: the packet's OK, then one of its own.</summary>
        void xSecondOK()
        {
            if (mLink.Read() != OK)
                throw new Exception("no second OK");
        }

        /// <summary>Offers a context; false when the PC does not take it.</summary>
        bool xOffer(byte context, IEnumerable<ContextPacket> packets, int corruptAt)
        {
            var list = packets.ToList();
            mLink.Write(context, (byte)list.Count);
            if (mLink.Read() != OK)
                return false;
            foreach (var p in list)
            {
                mLink.Write(p.ID, (byte)p.Data.Length);
                if (mLink.Read() == OK)
                    xSendCounted(p.Data, corruptAt);
            }
            mLink.Write(0xFF, (byte)list.Count);
            return true;
        }

        static byte[] sFit(byte[] data, int size)
        {
            var r = new byte[size];
            Array.Copy(data, r, Math.Min(size, data.Length));
            return r;
        }

        public string Send(Version version, int corruptAt)
        {
            var cfg = mConfig;
            if (cfg == null)
                throw new Exception("no configuration to send: receive one first");
            mCrc = null;
            mPackets = mResends = 0;
            mLink.Discard();

            // Handshake: the panel gives its version until the PC's OK.
            mLink.Write(sVersionPacket(version));
            mLink.Await(OK, 60000);
            byte[] pc = xRecv(3, false);

            bool offers = version >= new Version(3, 3, 51);
            mCrc = new Crc32();
            byte[] sizes = (byte[])cfg.Sizes.Clone();
            sizes[14] = (byte)(offers ? sizes[14] | 0x01 : sizes[14] & ~0x01);
            xSendCounted(sizes, corruptAt);
            xSecondOK();
            xSendCounted(cfg.Attributes, corruptAt);
            xSecondOK();
            foreach (var z in cfg.Zones) xSendCounted(z, corruptAt);
            foreach (var l in cfg.Loops) xSendCounted(l, corruptAt);
            foreach (var d in cfg.Devices)
            {
                // The panel counts its zones from 0 on the wire; it was given zone numbers.
                byte[] dev = (byte[])d.Clone();
                dev[1] = (byte)(dev[1] - 1);
                xSendCounted(dev, corruptAt);
            }
            foreach (var i in cfg.Inputs) xSendCounted(i, corruptAt);
            foreach (var i in cfg.Isolates) xSendCounted(i, corruptAt);
            foreach (var o in cfg.Outputs) xSendCounted(o, corruptAt);

            // Panel outputs and inputs: as contexts when offered, otherwise as fixed packets.
            var panelOutputs = cfg.Contexts.Where(c => c.Context == 1).ToList();
            var panelInputs = cfg.Contexts.Where(c => c.Context == 2).ToList();
            if (offers)
                xSendCounted(new byte[] { 0, 0 }, corruptAt);
            else
            {
                xSendCounted(new byte[] { (byte)panelOutputs.Count, (byte)panelInputs.Count }, corruptAt);
                foreach (var o in panelOutputs) xSendCounted(sFit(o.Data, 19), corruptAt);
                foreach (var i in panelInputs) xSendCounted(sFit(i.Data, 18), corruptAt);
            }

            int offered = 0;
            if (offers)
            {
                // Consecutive packets of one context go in one offer, in the order received.
                for (int start = 0; start < cfg.Contexts.Count; )
                {
                    int end = start;
                    while (end < cfg.Contexts.Count && cfg.Contexts[end].Context == cfg.Contexts[start].Context)
                        end++;
                    if (xOffer(cfg.Contexts[start].Context, cfg.Contexts.Skip(start).Take(end - start), corruptAt))
                        offered++;
                    start = end;
                }
                uint crc = mCrc.Value;
                xOffer(4, new[] { new ContextPacket { Context = 4, ID = 1, Data = BitConverter.GetBytes(crc) } }, corruptAt);
                mLink.Write(0xFF, 0);
            }

            mLog(string.Format("Configuration sent to PC {0}.{1}.{2}", pc[0], pc[1], pc[2]));
            return string.Format("pc={0}.{1}.{2} packets={3} contexts={4} resends={5}", pc[0], pc[1], pc[2], mPackets, offered, mResends);
        }
    }
}
