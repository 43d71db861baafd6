// Stand-in for the RF hybrid hub (see Program.cs): its state and the hub side of Command.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Dallatia.Stubs.HubSim
{
    /// <summary>
    /// Reads request frames from the port, answers each from its own state. Every reply is built
    /// from the request and that state; a frame with a wrong checksum is dropped unanswered.
    /// </summary>
    public sealed class Hub : IDisposable
    {
        const byte PREAMBLE = 0xAA, STARTING = 0x00, STARTED = 0xDD, ALL = 32;
        // Operating modes as the hub reports them (SISettings.HybridState.MODE).
        const byte QUIET = 0, COMMISSION = 1, DECOMMISSION = 2, RESCAN = 3, TEST_ON = 4, TEST_OFF = 5, RSSI = 6,
            PERR = 7, CLEAR_PERR = 8, FIRMWARE = 9, ENABLE = 10, DISABLE = 11, SYNC = 12, FERR = 13;
        // Device types of the made-up devices (FireDevice TYPEIDs): sounders and sounder-detectors
        // carry the sounder and beacon.
        const byte OPTICAL = 1, SOUNDER = 8, CALLPOINT = 12, HEAT_SOUNDER = 36, BOOSTER = 201;
        // Disable states (SISettings.DeviceState.DISABLESTATE).
        const byte ENABLED = 0, OUTPUTS_OFF = 2, DISABLED = 3;

        class Slot
        {
            public byte Soft, Source = 255, Type, Disable, St1, St2, VolCtl = 0xC0 | 16;
            public int Serial, PerrHybrid, PerrDevice;
            public bool Commissioned { get { return Source <= 32; } }
            public bool IsSounder { get { return Type == SOUNDER || Type == HEAT_SOUNDER; } }
        }

        readonly FileStream mPort;
        readonly object mLock = new object();
        readonly Slot[] mTable = new Slot[32];
        readonly List<Slot> mInRange = new List<Slot>();
        readonly Queue<byte[]> mEvents = new Queue<byte[]>();   // index, status1, status2
        readonly Queue<int> mPending = new Queue<int>();          // slots still to report in a session
        Thread mThread;
        volatile bool mEnd;
        bool mNoise, mSplit;
        int mTick;

        byte mMode = QUIET, mModeAddr, mModeState;
        bool mStarted, mSessionEnding;
        byte mSystemId = 12, mSystemFreq = 3, mTone = 2, mVolume = 16, mSyncId = 12, mSyncFreq = 3;
        bool mLatchedFaults = true, mLatchedAlarms;
        readonly int mSerial = 0x20B00C;

        public Hub(string port)
        {
            mPort = new FileStream(port, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1, false);
            for (int i = 0; i < 32; i++)
                mTable[i] = new Slot { Soft = (byte)(i + 1) };
            xPut(0, OPTICAL, 0x10A001, 0);
            xPut(1, SOUNDER, 0x10A002, 0);
            xPut(2, BOOSTER, 0x10A003, 0);
            xPut(3, CALLPOINT, 0x10A004, 3);      // through the booster in slot 2
            mInRange.Add(new Slot { Type = HEAT_SOUNDER, Serial = 0x10A005, St1 = 0x08 });
            mInRange.Add(new Slot { Type = CALLPOINT, Serial = 0x10A006, St1 = 0x08 });
        }

        void xPut(int i, byte type, int serial, byte source)
        {
            Slot s = mTable[i];
            s.Type = type; s.Serial = serial; s.Source = source; s.Disable = ENABLED;
            s.St1 = 0x08;                        // operational
            s.St2 = 0;
            s.PerrHybrid = 3 * (i + 1); s.PerrDevice = 2 * (i + 1);
        }

        public void Start()
        {
            mThread = new Thread(xRun) { IsBackground = true, Name = "hub" };
            mThread.Start();
        }

        public void Dispose()
        {
            mEnd = true;
            try { mPort.Dispose(); } catch { }
        }

        #region Standard input
        public string Command(string command, int n)
        {
            lock (mLock)
            {
                switch (command)
                {
                    case "table":
                        return string.Join(";", Enumerable.Range(0, 32).Where(i => mTable[i].Commissioned).Select(i =>
                        {
                            Slot s = mTable[i];
                            return string.Format("{0} {1} {2:X6} {3} {4} {5:X2} {6:X2} {7:X2}", i, s.Type, s.Serial, s.Source, s.Disable, s.St1, s.St2, s.VolCtl);
                        }));
                    case "sys":
                        return string.Format("{0} {1} {2} {3} {4} {5} {6:X6}", mSystemId, mSystemFreq, mLatchedFaults ? 1 : 0, mLatchedAlarms ? 1 : 0, mTone, mVolume, mSerial);
                    case "fire":
                    case "clear":
                        Slot d = mTable[n];
                        xSetStatus(n, d.St1, (byte)(command == "fire" ? d.St2 | 0x08 : d.St2 & ~0x08));
                        return "ok";
                    case "noise": mNoise = true; return "ok";
                    case "split": mSplit = true; return "ok";
                }
            }
            throw new Exception("unknown command");
        }
        #endregion

        #region Wire
        void xRun()
        {
            var frame = new List<byte>();
            var buf = new byte[256];
            while (!mEnd)
            {
                int n;
                try { n = mPort.Read(buf, 0, buf.Length); }
                catch { if (mEnd) return; Thread.Sleep(50); continue; }
                if (n <= 0) { Thread.Sleep(10); continue; }
                for (int i = 0; i < n; i++)
                {
                    byte b = buf[i];
                    if (frame.Count == 0 && b != PREAMBLE)
                        continue;                // noise before a frame
                    frame.Add(b);
                    // preamble, length (counts itself and the code), code, payload, checksum
                    if (frame.Count >= 2 && frame.Count == frame[1] + 2)
                    {
                        byte[] f = frame.ToArray();
                        frame.Clear();
                        if (xChecksum(f, f.Length - 1) != f[f.Length - 1] || f[1] < 2)
                        {
                            Console.Error.WriteLine("bad frame dropped");
                            continue;
                        }
                        xAnswer(f[2], f.Skip(3).Take(f[1] - 2).ToArray());
                    }
                }
            }
        }

        /// <summary>Mod 256 sum taken from 0xFF (the one's complement of the byte sum).</summary>
        static byte xChecksum(byte[] bytes, int count)
        {
            byte sum = 0xFF;
            for (int i = 0; i < count; i++)
                sum -= bytes[i];
            return sum;
        }

        void xAnswer(byte code, byte[] p)
        {
            byte[] reply;
            bool noise, split;
            lock (mLock)
            {
                mTick++;
                reply = xHandle(code, p);
                // A damaged reply comes first; a split one waits for the reply after it.
                noise = mNoise;
                split = !noise && mSplit;
                mNoise = false;
                mSplit &= !split;
            }
            if (reply == null)
            {
                Console.Error.WriteLine("req 0x{0:X2} unanswered", code);
                return;
            }
            var f = new byte[reply.Length + 3];
            f[0] = PREAMBLE;
            f[1] = (byte)(reply.Length + 1);         // counts itself, the code and the payload
            Array.Copy(reply, 0, f, 2, reply.Length);
            f[f.Length - 1] = xChecksum(f, f.Length - 1);
            if (noise)
                f[f.Length - 1] ^= 0x5A;
            Console.Error.WriteLine("req 0x{0:X2} -> 0x{1:X2}{2}", code, reply[0], noise ? " (noise)" : split ? " (split)" : "");
            if (split)
            {
                mPort.Write(f, 0, 3);
                mPort.Flush();
                Thread.Sleep(100);
                mPort.Write(f, 3, f.Length - 3);
            }
            else
                mPort.Write(f, 0, f.Length);
            mPort.Flush();
        }

        static byte[] R(byte code, params byte[] payload)
        {
            var r = new byte[payload.Length + 1];
            r[0] = code;
            payload.CopyTo(r, 1);
            return r;
        }
        #endregion

        #region State
        void xSetStatus(int i, byte st1, byte st2)
        {
            Slot s = mTable[i];
            if (s.St1 == st1 && s.St2 == st2)
                return;
            s.St1 = st1; s.St2 = st2;
            if (s.Commissioned)
                mEvents.Enqueue(new[] { (byte)i, st1, st2 });
        }

        /// <summary>Slots a session covers: one slot (0-31) or every commissioned one (32).</summary>
        IEnumerable<int> xScope(byte state)
        {
            return Enumerable.Range(0, 32).Where(i => mTable[i].Commissioned && (state == ALL || state == i));
        }

        /// <summary>
        /// A start answers "starting" first and "started" when asked again; while the hub is in
        /// another mode (or the same mode for another address) it answers busy.
        /// </summary>
        byte[] xStart(byte mode, byte state, byte ackCode, bool echo)
        {
            if (mMode == QUIET || (mMode == TEST_ON && mode == TEST_OFF && mModeAddr == state))
            {
                mMode = mode; mModeAddr = state; mStarted = false; mSessionEnding = false;
                return echo ? R(ackCode, STARTING, state) : R(ackCode, STARTING);
            }
            if (mMode != mode || mModeAddr != state)
                return R(0x80, mMode, mModeAddr);
            if (!mStarted)
            {
                mStarted = true;
                xBegin(mode, state);
            }
            return echo ? R(ackCode, STARTED, state) : R(ackCode, STARTED);
        }

        void xQuiet() { mMode = QUIET; mModeAddr = 0; mStarted = false; mPending.Clear(); }

        /// <summary>What a started session does at once.</summary>
        void xBegin(byte mode, byte state)
        {
            mPending.Clear();
            mModeState = 0;
            switch (mode)
            {
                case RESCAN:
                    foreach (int i in Enumerable.Range(0, Math.Min(32, state - 32)).Where(i => mTable[i].Commissioned))
                        mPending.Enqueue(i);
                    break;
                case DECOMMISSION:
                    bool all = (state & 0x7F) == ALL;
                    int target = state & 0x7F;
                    bool booster = !all && mTable[target].Type == BOOSTER;
                    for (int i = 0; i < 32; i++)
                        if (all || i == target || (booster && mTable[i].Source == target + 1))
                            mTable[i] = new Slot { Soft = (byte)(i + 1) };
                    break;
                case TEST_ON:
                case TEST_OFF:
                    foreach (int i in xScope(state))
                        xSetStatus(i, mTable[i].St1, (byte)(mode == TEST_ON ? mTable[i].St2 | 0x04 : mTable[i].St2 & ~0x04));
                    break;
                case RSSI:
                case PERR:
                case FIRMWARE:
                case FERR:
                    foreach (int i in xScope(state))
                        mPending.Enqueue(i);
                    break;
                case CLEAR_PERR:
                    foreach (int i in xScope(state))
                        mTable[i].PerrHybrid = mTable[i].PerrDevice = 0;
                    break;
            }
        }

        void xEnableDisable(bool enable, string target, int index)
        {
            for (int i = 0; i < 32; i++)
            {
                Slot s = mTable[i];
                if (!s.Commissioned)
                    continue;
                if (target == "all" || (target == "address" && i == index))
                    s.Disable = enable ? ENABLED : DISABLED;
                else if (target == "sounders" && s.IsSounder)
                {
                    if (enable && s.Disable == OUTPUTS_OFF) s.Disable = ENABLED;
                    else if (!enable && s.Disable == ENABLED) s.Disable = OUTPUTS_OFF;
                }
                else if (target == "outputs" && s.IsSounder && s.Disable != DISABLED)
                    s.Disable = enable ? ENABLED : OUTPUTS_OFF;
            }
        }

        byte[] xTableEntry(byte code, int i, params byte[] before)
        {
            Slot s = mTable[i];
            var p = new List<byte>(before) { (byte)i, s.Soft, s.Source, s.Type, (byte)(s.Serial >> 16), (byte)(s.Serial >> 8), (byte)s.Serial, s.Disable, s.St1, s.St2, s.VolCtl };
            return R(code, p.ToArray());
        }

        static byte[] xShorts(byte code, byte sub, int index, int a, int b)
        {
            return R(code, sub, (byte)index, (byte)(a >> 8), (byte)a, (byte)(b >> 8), (byte)b);
        }
        #endregion

        /// <summary>The reply to one request, or null for a request the hub does not know.</summary>
        byte[] xHandle(byte code, byte[] p)
        {
            byte arg = p.Length > 0 ? p[0] : (byte)0;
            switch (code)
            {
                case 0x01: return R(0x81, 2, 1, 0, 1, 4, 2, 3, 0, 7);       // loop, display, RF micro versions
                case 0x02: return arg < 32 ? xTableEntry(0x82, arg) : null;
                case 0x03:
                    if (mEvents.Count == 0)
                        return R(0x83, 0x00, 0, 0, 0, mMode, mModeAddr);
                    byte[] e = mEvents.Dequeue();
                    return R(0x83, 0xDD, e[0], e[1], e[2], mMode, mModeAddr);
                case 0x19:
                    return R(0x99, mSystemId, mSystemFreq, (byte)(mLatchedFaults ? 1 : 0), (byte)(mLatchedAlarms ? 1 : 0), mTone, mVolume,
                        (byte)(mSerial >> 16), (byte)(mSerial >> 8), (byte)mSerial, mSyncId, mSyncFreq);
                case 0x1A:
                    mSystemId = p[0]; mSystemFreq = p[1]; mLatchedFaults = p[2] == 1; mLatchedAlarms = p[3] == 1; mTone = p[4]; mVolume = (byte)(p[5] & 0x3F);
                    return R(0x9A);
                case 0x23: return R(0xA3);
                case 0x24:
                    if (p[0] < 32)
                    {
                        Slot s = mTable[p[0]];
                        s.Soft = p[1]; s.Source = p[2]; s.Type = p[3]; s.Serial = (p[4] << 16) | (p[5] << 8) | p[6];
                        s.Disable = p[7]; s.St1 = p[8]; s.St2 = p[9]; s.VolCtl = p[10];
                    }
                    return R(0xA4, p[0]);
                case 0x25: return R(0xA5);
                case 0x16:                                                   // soft reset: latched alarms clear
                    for (int i = 0; i < 32; i++)
                        xSetStatus(i, mTable[i].St1, (byte)(mTable[i].St2 & ~0x08));
                    return R(0x96);
                case 0x17:
                case 0x18:                                                   // silence / evacuate
                    for (int i = 0; i < 32; i++)
                        if (mTable[i].Commissioned && mTable[i].IsSounder && (code == 0x17 || mTable[i].Disable == ENABLED))
                            xSetStatus(i, (byte)(code == 0x18 ? mTable[i].St1 | 0x03 : mTable[i].St1 & ~0x03), mTable[i].St2);
                    return R(code == 0x17 ? (byte)0x97 : (byte)0x98);
                case 0x2C:
                    xQuiet();
                    for (int i = 0; i < 32; i++)
                        xSetStatus(i, (byte)(mTable[i].St1 & ~0x03), (byte)(mTable[i].St2 & ~0x04));
                    mEvents.Enqueue(new byte[] { ALL, 0, 0 });
                    return R(0xAC);

                // Commissioning: the devices in range are found one per poll, then the hub ends it.
                case 0x04:
                    return xStart(arg >= 33 ? RESCAN : COMMISSION, arg, 0x84, true);
                case 0x05:
                    if (mMode == RESCAN && mStarted)
                    {
                        if (mPending.Count > 0)
                            return xTableEntry(0x85, mPending.Dequeue(), 0xDD);
                    }
                    else if (mMode == COMMISSION && mStarted && mInRange.Count > 0)
                    {
                        int free = Array.FindIndex(mTable, s => !s.Commissioned);
                        if (free >= 0)
                        {
                            Slot found = mInRange[0];
                            mInRange.RemoveAt(0);
                            xPut(free, found.Type, found.Serial, (byte)(mModeAddr == ALL ? 0 : mModeAddr + 1));
                            return xTableEntry(0x85, free, 0xDD);
                        }
                    }
                    if ((mMode == COMMISSION || mMode == RESCAN) && mStarted && !mSessionEnding)
                    {
                        mSessionEnding = true;           // nothing new: one empty poll, then done
                        return R(0x85, new byte[12]);
                    }
                    if (mMode == COMMISSION || mMode == RESCAN)
                        xQuiet();
                    var done = new byte[12];
                    done[0] = 0xFF;
                    return R(0x85, done);
                case 0x06:
                    byte source = mMode == COMMISSION && mModeAddr != ALL ? (byte)(mModeAddr + 1) : (byte)0;
                    if (mMode == COMMISSION || mMode == RESCAN) xQuiet();
                    return R(0x86, source);

                case 0x07: return xStart(DECOMMISSION, arg, 0x87, true);
                case 0x08:
                    if (mMode == DECOMMISSION) xQuiet();
                    return R(0x88, 0x00);

                // LED test: the hub reports "active" (0xFF) while it switches the LEDs.
                case 0x09: return xStart(TEST_ON, arg, 0x89, true);
                case 0x0A: return xStart(TEST_OFF, arg, 0x8A, true);
                case 0x2D:
                    if ((mMode == TEST_ON || mMode == TEST_OFF) && mStarted && mModeState++ == 0)
                        return R(0xAD, 0xFF);
                    byte led = mModeAddr;
                    if (mMode == TEST_OFF) xQuiet();
                    return R(0xAD, led);

                // Signal strength: the hub keeps measuring until told to end.
                case 0x0B: return xStart(RSSI, arg, 0x8B, true);
                case 0x0C:
                    if (mMode != RSSI || !mStarted || mPending.Count == 0)
                    {
                        if (mMode == RSSI && mStarted)
                            foreach (int i in xScope(mModeAddr)) mPending.Enqueue(i);   // next round
                        return R(0x8C, 0x00, 0, 0, 0, 0, 0);
                    }
                    int r = mPending.Dequeue();
                    return R(0x8C, 0xDD, (byte)r, (byte)(30 + r), (byte)(150 - 4 * r - mTick % 5), (byte)(34 + r), (byte)(140 - 3 * r - mTick % 3));
                case 0x0D:
                    if (mMode == RSSI) xQuiet();
                    return R(0x8D, arg);

                // Packet error counts: each slot once per round, counts grow with time.
                case 0x0E: return xStart(PERR, arg, 0x8E, true);
                case 0x0F:
                    if (mMode != PERR || !mStarted || mPending.Count == 0)
                        return R(0x8F, 0x00, 0, 0, 0, 0, 0);
                    int pe = mPending.Dequeue();
                    mTable[pe].PerrHybrid += 1;
                    return xShorts(0x8F, 0xDD, pe, mTable[pe].PerrHybrid, mTable[pe].PerrDevice);
                case 0x10:
                    if (mMode == PERR) xQuiet();
                    return R(0x90, arg);
                case 0x11: return xStart(CLEAR_PERR, arg, 0x91, true);
                case 0x12:
                    if (mMode != CLEAR_PERR || !mStarted)
                        return R(0x92, 0xFF);
                    byte cleared = mModeAddr;
                    xQuiet();
                    return R(0x92, cleared);

                // Device versions: each slot once, then the hub says it is done.
                case 0x13: return xStart(FIRMWARE, arg, 0x93, true);
                case 0x14:
                    if (mMode != FIRMWARE || !mStarted)
                        return R(0x94, 0x00, 0, 0, 0, 0, 0);
                    if (mPending.Count == 0)
                    {
                        xQuiet();
                        return R(0x94, 0xFF, 0, 0, 0, 0, 0);
                    }
                    int v = mPending.Dequeue();
                    return R(0x94, 0xDD, (byte)v, 1, (byte)(mTable[v].Type % 10), 3, (byte)(v + 1));
                case 0x15:
                    if (mMode == FIRMWARE) xQuiet();
                    return R(0x95, arg);

                // Frequency errors (raw signed readings, about 37.5 Hz a step).
                case 0x29: return xStart(FERR, arg, 0xA9, true);
                case 0x2A:
                    if (mMode != FERR || !mStarted || mPending.Count == 0)
                        return R(0xAA, 0x00, 0, 0, 0, 0, 0);
                    int fe = mPending.Dequeue();
                    return xShorts(0xAA, 0xDD, fe, 2 * fe - 3, -(fe + 1));
                case 0x2B:
                    if (mMode == FERR) xQuiet();
                    return R(0xAB, arg);

                // Enable / disable: the change is made once the start is acknowledged.
                case 0x1B: return xStartEnableDisable(false, "all", 0, 0x9B, false);
                case 0x1C: return xStartEnableDisable(false, "address", arg, 0x9C, true);
                case 0x1D: return xStartEnableDisable(false, "sounders", 0, 0x9D, false);
                case 0x1E: return xStartEnableDisable(false, "outputs", 0, 0x9E, false);
                case 0x1F: return xStartEnableDisable(true, "all", 0, 0x9F, false);
                case 0x20: return xStartEnableDisable(true, "address", arg, 0xA0, true);
                case 0x21: return xStartEnableDisable(true, "sounders", 0, 0xA1, false);
                case 0x22: return xStartEnableDisable(true, "outputs", 0, 0xA2, true);
                case 0x26:
                    if (mMode == ENABLE || mMode == DISABLE) xQuiet();
                    return R(0xA6, 0xFF);

                // Wireless sync: active on the first poll, then done with the sync values.
                case 0x27: return xStart(SYNC, 0, 0xA7, false);
                case 0x28:
                    if (mMode == SYNC && mStarted && mModeState++ == 0)
                        return R(0xA8, 0x00, mSyncId, mSyncFreq);
                    if (mMode == SYNC)
                    {
                        mSyncId = mSystemId; mSyncFreq = mSystemFreq;
                        xQuiet();
                    }
                    return R(0xA8, 0xFF, mSyncId, mSyncFreq);
            }
            return null;
        }

        byte[] xStartEnableDisable(bool enable, string target, byte index, byte ackCode, bool echo)
        {
            byte mode = enable ? ENABLE : DISABLE;
            bool wasStarted = mStarted && mMode == mode;
            byte[] reply = xStart(mode, index, ackCode, echo);
            // Only a session of this kind that this request started applies it; a busy reply
            // leaves another session's start as it is.
            if (!wasStarted && mStarted && mMode == mode)
                xEnableDisable(enable, target, index);
            return reply;
        }
    }
}
