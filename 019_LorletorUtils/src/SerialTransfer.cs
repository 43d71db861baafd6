/*
 * Runs a serial-port transfer on a worker task. xProcess reads the SerialConfig stored by SetPort
 * under a lock, opens the port, hands control to the subclass's xTransfer, and closes and disposes
 * the port in finally whatever the outcome. Subclasses build their protocol from the protected
 * helpers, which read and write through the single open port field, check the controller before
 * bytes or blocks, and log traffic as hex lines. Receive helpers repeat the port's short read
 * timeout until their own deadline (by default the configured TimeOutMS) passes, so only that
 * overall deadline surfaces as a TimeoutException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using Lorletor.Utils.XML;
using System.Threading;

namespace Lorletor.Utils
{
    public abstract class SerialTransfer : ThreadedTask
    {
        public readonly string Title;

        /// <summary>
        /// Used only as a lock object, guarding mNetConfig between SetPort callers and the worker
        /// thread in xProcess.
        /// </summary>
        private string mPublicGate = "";
        private SerialConfig mNetConfig = null;
        private SerialPort mNet = null;
        /// <summary>
        /// Deadline for the no-argument receive helpers, xAwaitByteSequence and xAwaitLineContent;
        /// xProcess overwrites it from the config each time it opens the port, so a value set
        /// through xTimeOutMS before that is replaced.
        /// </summary>
        private int mTimeOutMS = 5000;
        /// <summary>
        /// When above zero, each received byte is followed by a sleep, and sends go out one byte at
        /// a time with a sleep after each.
        /// </summary>
        private int mByteDelayMS = 0;
        /// <summary>
        /// Controls the per-byte "Recv:" debug line in xRecvByte and xRecvByteForce; the multi-byte
        /// receivers clear it so that a packet is logged once as a whole.
        /// </summary>
        private bool mSingleRecvByteDebugging = true;

        /// <summary>
        /// Per-call read timeout on the port; longer deadlines are enforced by looping over reads
        /// of at most this length, which keeps the loops returning to the cancellation check.
        /// </summary>
        private const int READ_WRITE_MS = 500;

        public SerialTransfer(string title)
            : base(String.Format("Serial transfer - {0}", title)) { Title = title; }

        /// <summary>
        /// The config is only read when xProcess next runs, so a change applies to the following
        /// transfer, not to one in progress.
        /// </summary>
        public void SetPort(SerialConfig config) { lock (mPublicGate) { mNetConfig = config; } }
        public void SetPort(string commPort) { SetPort(xSpawnSerialConfig(commPort)); }

        public override void Dispose() { base.Dispose(); }

        protected override void xProcess()
        {
            try
            {
                mCtrl.ClearAllStages();

                this.mCtrl.RecordTry(Properties.Resources.InitiatingTransfer, "", Properties.Resources.InitiatingTransfer);

                {
                    try
                    {
                        lock (this.mPublicGate)
                        {
                            // Thrown inside the try, so it is reported as ExceptionCommOpenFail
                            // rather than with this message.
                            if (this.mNetConfig == null) throw new Exception("SerialConfig not set.");

                            // WriteTimeout uses the full configured timeout while ReadTimeout is
                            // fixed at READ_WRITE_MS; the read loops supply the longer deadline
                            // themselves.
                            this.mNet = new SerialPort()
                            {
                                PortName = this.mNetConfig.Port,
                                BaudRate = this.mNetConfig.Baud,
                                DataBits = this.mNetConfig.DataBits,
                                StopBits = this.mNetConfig.StopBits,
                                Parity = this.mNetConfig.Parity,
                                Handshake = this.mNetConfig.HandShake,
                                WriteTimeout = this.mNetConfig.TimeOutMS,
                                ReadTimeout = READ_WRITE_MS,
                                ReadBufferSize = 10000
                            };

                            this.mTimeOutMS = this.mNetConfig.TimeOutMS;
                        }

                        this.mCtrl.RecordTry(Properties.Resources.ConnectingPort, this.mNet.PortName, Properties.Resources.ConnectingPort);
                        SerialCom.sOpen(this.mNet);
                        this.mCtrl.RecordDone(Properties.Resources.PortConnected, this.mNet.PortName, Properties.Resources.PortConnected);
                    }
                    catch { throw new ExceptionCommOpenFail(); }
                }

                // Runs the subclass protocol; any exception it throws, including receive timeouts,
                // ends in the failure branch below with that exception's message.
                this.xTransfer();

                this.mCtrl.RecordDone(Properties.Resources.TransferSuccess, "", Properties.Resources.TransferSuccess);

            }
            catch (ThreadAbortException)
            {
                // An aborted thread is recorded as cancelled; the runtime rethrows
                // ThreadAbortException at the end of this catch, but the finally block still runs.
                this.mCtrl.RecordResultFailure(Properties.Resources.TransferCancelled);
                this.mCtrl.RecordDone(Properties.Resources.TransferFailed, Properties.Resources.TransferCancelled, Properties.Resources.TransferFailed);
            }
            catch (Exception ex)
            {
                this.mCtrl.RecordResultFailure(ex.Message);
                this.mCtrl.RecordDone(Properties.Resources.TransferFailed, ex.Message, Properties.Resources.TransferFailed);
            }
            finally
            {
                this.mCtrl.CompleteAllStages();
                // mNet stays null when the config was missing, so closing only happens for a port
                // that was created; it is then nulled so the disposed port is not used again.
                if (this.mNet != null)
                {
                    SerialCom.sCloseDispose(this.mNet);
                    this.mNet = null;
                }
                mCtrl.CleanupDebug();
            }
        }

        protected abstract void xTransfer();
        protected abstract SerialConfig xSpawnSerialConfig(string port);

        protected int xTimeOutMS { get { return this.mTimeOutMS; } set { this.mTimeOutMS = value; } }
        protected int xByteDelayMS { get { return this.mByteDelayMS; } set { this.mByteDelayMS = value; } }

        /// <summary>
        /// Waits for value without a deadline: each xAwaitByte attempt is bounded by mTimeOutMS,
        /// and its timeout just starts another attempt after a cancellation check.
        /// </summary>
        protected void xAwaitByteNoTimeOut(byte value)
        {
            while (true)
            {
                this.mCtrl.EnsureShouldContinue();
                try { this.xAwaitByte(value); }
                catch (TimeoutException) { continue; }
                break;
            }
        }

        protected void xApplyByteDelay() { if (this.mByteDelayMS > 0) this.mCtrl.Sleep(this.mByteDelayMS); }

        /// <summary>
        /// Reads one byte, repeating 500 ms port reads until timeOutMS has passed; a port timeout
        /// after the deadline is rethrown, and any other read error after it becomes a
        /// TimeoutException, while errors before it are retried. Example: with timeOutMS 1200,
        /// empty reads end at about 500 and 1000 ms and are retried, and the one ending at 1500 ms
        /// is rethrown.
        /// </summary>
        protected byte xRecvByte(int timeOutMS)
        {
            byte value = 0;
            DateTime timeOut = DateTime.Now.AddMilliseconds(timeOutMS);

            while (true)
            {
                this.mCtrl.EnsureShouldContinue();
                try
                {
                    value = (byte)this.mNet.ReadByte();
                    this.xApplyByteDelay();
                }
                catch (TimeoutException) { if (DateTime.Now > timeOut) throw; continue; }
                catch (Exception) { if (DateTime.Now > timeOut) throw new TimeoutException(); continue; }
                break;
            }

            if (this.mSingleRecvByteDebugging) this.mCtrl.PrintDebugLine("Recv: " + Formatters.HexArray(new byte[] { value }));
            return value;
        }

        /// <summary>
        /// Same as xRecvByte but with no cancellation check inside the loop, so it keeps reading
        /// until a byte arrives or the deadline passes even if a stop is requested.
        /// </summary>
        protected byte xRecvByteForce(int timeOutMS)
        {
            byte value = 0;
            DateTime timeOut = DateTime.Now.AddMilliseconds(timeOutMS);

            while (true)
            {
                try
                {
                    value = (byte)this.mNet.ReadByte();
                    this.xApplyByteDelay();
                }
                catch (TimeoutException) { if (DateTime.Now > timeOut) throw; continue; }
                catch (Exception) { if (DateTime.Now > timeOut) throw new TimeoutException(); continue; }
                break;
            }

            if (this.mSingleRecvByteDebugging) this.mCtrl.PrintDebugLine("Recv: " + Formatters.HexArray(new byte[] { value }));
            return value;
        }
        protected byte xRecvByte() { return xRecvByte(this.mTimeOutMS); }

        /// <summary>
        /// This overload calls xRecvByteForce, so it does not check for cancellation.
        /// </summary>
        protected byte xRecvByteForce() { return xRecvByteForce(this.mTimeOutMS); }

        /// <summary>
        /// Retries xRecvByte after each timeout, so it returns only once a byte arrives; the only
        /// other way out is an exception raised by the cancellation check.
        /// </summary>
        protected byte xRecvByteNoTimout()
        {
            while (true)
            {
                this.mCtrl.EnsureShouldContinue();
                try { return this.xRecvByte(); }
                catch (TimeoutException) { continue; }
            }
        }

        /// <summary>
        /// Discards bytes until one equals value; each read gets the full mTimeOutMS budget, so a
        /// steady stream of non-matching bytes can keep it waiting longer than that.
        /// </summary>
        protected void xAwaitByte(byte value)
        {
            while (this.xRecvByte() != value)
                this.mCtrl.EnsureShouldContinue();
        }

        /// <summary>
        /// Each byte gets its own mTimeOutMS wait from xRecvByte; a timeout before the overall
        /// timeOutMS deadline retries the same slot (i-- undoes the loop increment), and one after
        /// it propagates.
        /// </summary>
        protected byte[] xRecvBytes(int size, int timeOutMS)
        {
            try
            {
                this.mSingleRecvByteDebugging = false;
                byte[] bytes = new byte[size];
                DateTime timeOut = DateTime.UtcNow.AddMilliseconds(timeOutMS);
                for (int i = 0; i < bytes.Length; i++)
                {
                    this.mCtrl.EnsureShouldContinue();
                    try { bytes[i] = this.xRecvByte(); }
                    catch (TimeoutException) { if (DateTime.UtcNow > timeOut) throw; i--; }
                }
                this.mCtrl.PrintDebugLine(this.xPacketToText(false, bytes));
                return bytes;
            }
            finally
            {
                this.mSingleRecvByteDebugging = true;
            }
        }
        protected byte[] xRecvBytes(int size) { return xRecvBytes(size, false); }
        /// <summary>
        /// Unlike the overload above, a timeout on any byte fails the whole read; with
        /// showProgressOnStep each received byte advances the controller by one step.
        /// </summary>
        protected byte[] xRecvBytes(int size, bool showProgressOnStep)
        {
            try
            {
                this.mSingleRecvByteDebugging = false;
                byte[] bytes = new byte[size];
                for (int i = 0; i < bytes.Length; i++)
                {
                    this.mCtrl.EnsureShouldContinue();
                    bytes[i] = this.xRecvByte();
                    if (showProgressOnStep) this.mCtrl.StartNextStep();
                }
                this.mCtrl.PrintDebugLine(this.xPacketToText(false, bytes));
                return bytes;
            }
            finally
            {
                this.mSingleRecvByteDebugging = true;
            }
        }
        /// <summary>
        /// Waits for each of the size bytes without a deadline and logs the packet once at the end.
        /// </summary>
        protected byte[] xRecvBytesNoTimeOut(int size)
        {
            try
            {
                this.mSingleRecvByteDebugging = false;
                byte[] bytes = new byte[size];
                for (int i = 0; i < bytes.Length; i++)
                {
                    this.mCtrl.EnsureShouldContinue();
                    bytes[i] = this.xRecvByteNoTimout();
                }
                this.mCtrl.PrintDebugLine(this.xPacketToText(false, bytes));
                return bytes;
            }
            finally
            {
                this.mSingleRecvByteDebugging = true;
            }
        }

        /// <summary>
        /// int.MaxValue is the value xRecvLine checks for to switch to reads without a deadline.
        /// </summary>
        protected string xRecvLineNoTimeout()
        {
            return this.xRecvLine(int.MaxValue);
        }
        /// <summary>
        /// Collects bytes until the last two are CR LF and returns the ASCII text before them; a
        /// lone CR or LF does not end the line and stays in the text. Each read gets only the time
        /// left before the deadline, e.g. 300 ms after 1700 of 2000 ms have passed.
        /// </summary>
        protected string xRecvLine(int timeOutMS)
        {
            byte[] reqEnd = Encoding.ASCII.GetBytes("\r\n");
            List<byte> bytes = new List<byte>();
            DateTime timeOut = DateTime.UtcNow.AddMilliseconds(timeOutMS);
            while (true)
            {
                this.mCtrl.EnsureShouldContinue();
                byte b;
                if (timeOutMS == int.MaxValue) b = this.xRecvByteNoTimout();
                else
                {
                    DateTime now = DateTime.UtcNow;
                    if (now > timeOut) throw new TimeoutException();
                    // Even with very little time left, xRecvByte makes one full 500 ms read
                    // attempt before its deadline check can throw.
                    b = this.xRecvByte((int)(timeOut - now).TotalMilliseconds);
                }
                bytes.Add(b);
                if (bytes.Count >= reqEnd.Length)
                {
                    bool hasEnd = true;
                    for (int i = 0; i < reqEnd.Length; i++)
                        if (bytes[bytes.Count - 1 - i] != reqEnd[reqEnd.Length - 1 - i]) { hasEnd = false; break; }
                    if (hasEnd) break;
                }
            }

            {
                // Bytes outside the ASCII range decode as '?'.
                string line = Encoding.ASCII.GetString(bytes.ToArray(), 0, bytes.Count - reqEnd.Length);
                this.mCtrl.PrintDebugLine("Recv Line: " + line);
                return line;
            }
        }

        /// <summary>
        /// Keeps a sliding window of the last reqSeq.Length bytes, shifting left once it is full,
        /// and returns when the window equals reqSeq, all within one xTimeOutMS deadline. Example:
        /// awaiting 0D 0A with input 41 0D 0A, the window goes 41 0D, then 0D 0A, which matches.
        /// </summary>
        protected void xAwaitByteSequence(byte[] reqSeq)
        {
            int count = 0;
            byte[] byteSeq = new byte[reqSeq.Length];
            DateTime timeOut = DateTime.UtcNow.AddMilliseconds(this.xTimeOutMS);
            do
            {
                this.mCtrl.EnsureShouldContinue();
                // Once the deadline has passed the remaining time is negative, so xRecvByte throws
                // at its first port timeout unless a byte is already waiting.
                byte b = this.xRecvByte((int)(timeOut - DateTime.UtcNow).TotalMilliseconds);
                if (count < byteSeq.Length) byteSeq[count] = b;
                else
                {
                    for (int i = 0; i < byteSeq.Length - 1; i++)
                        byteSeq[i] = byteSeq[i + 1];
                    byteSeq[byteSeq.Length - 1] = b;
                }
                count++;
            }
            while (count < byteSeq.Length || !XML.Collections.AllEquals(reqSeq, byteSeq));
        }

        /// <summary>
        /// Reads whole lines until one contains text, comparing lower-cased copies, with one
        /// xTimeOutMS deadline shared by all lines; once it is spent, xRecvLine throws
        /// TimeoutException before reading.
        /// </summary>
        protected void xAwaitLineContent(string text)
        {
            DateTime now = DateTime.UtcNow;
            DateTime timeOut = now.AddMilliseconds(this.xTimeOutMS);
            while (true)
            {
                this.mCtrl.EnsureShouldContinue();
                TimeSpan ts = timeOut - DateTime.UtcNow;
                if (this.xRecvLine((int)ts.TotalMilliseconds).ToLower().Contains(text.ToLower())) break;
            }
        }

        /// <summary>
        /// Drops bytes already received by the port but not yet read.
        /// </summary>
        protected void xClearRecvBuffer() { this.mNet.DiscardInBuffer(); }

        protected void xSendByte(byte b) { this.xSendBytes(new byte[] { b }); }

        protected void xSendByteForce(byte b) { this.xSendBytesForce(new byte[] { b }); }
        protected void xSendBytes(byte[] buf) { xSendBytes(buf, false); }
        protected void xSendBytes(byte[] buf, bool showProgressOnStep) { xSendBytes(buf, 0, buf.Length, showProgressOnStep); }
        protected void xSendBytes(byte[] buf, int offset, int count) { xSendBytes(buf, offset, count, false); }
        /// <summary>
        /// Writes in blocks of at most 10 bytes with a cancellation check before each block; with a
        /// byte delay each byte is written on its own and followed by the sleep. Progress advances
        /// by block size, e.g. 25 bytes give steps of 10, 10 and 5. The sent range is copied and
        /// logged only after every write has returned.
        /// </summary>
        protected void xSendBytes(byte[] buf, int offset, int count, bool showProgressOnStep)
        {
            int cur = offset;
            int end = offset + count;
            int blockSize;
            while (cur < end)
            {
                this.mCtrl.EnsureShouldContinue();
                blockSize = Math.Min(10, end - cur);

                if (this.mByteDelayMS == 0)
                {
                    this.mNet.Write(buf, cur, blockSize);
                }
                else
                {
                    for (int i = 0; i < blockSize; i++)
                    {
                        this.mNet.Write(buf, cur + i, 1);
                        this.xApplyByteDelay();
                    }
                }

                cur += blockSize;
                if (showProgressOnStep) this.mCtrl.StartNextStep(blockSize);
            }
            byte[] bytes = new byte[count];
            Array.Copy(buf, offset, bytes, 0, count);
            this.mCtrl.PrintDebugLine(this.xPacketToText(true, bytes));
        }

        /// <summary>
        /// Sends exactly as xSendBytes does, cancellation checks included.
        /// </summary>
        protected void xSendBytesForce(byte[] buf)
        {
            this.xSendBytes(buf);
        }

        /// <summary>
        /// Characters outside ASCII are sent as '?'; the hex dump from xSendBytes is logged before
        /// this text line.
        /// </summary>
        protected void xSendText(string text)
        {
            byte[] buf = Encoding.ASCII.GetBytes(text);
            this.xSendBytes(buf);
            this.mCtrl.PrintDebugLine("Send Text: " + text);
        }

        protected void xSendLine(string line)
        {
            byte[] buf = Encoding.ASCII.GetBytes(line + "\r\n");
            this.xSendBytes(buf);
            this.mCtrl.PrintDebugLine("Send Line: " + line);
        }

        /// <summary>
        /// Formats bytes as hex lines of up to 10 each, prefixed by direction; tmp shrinks for the
        /// last short chunk so no leftover bytes are printed. Example: 23 bytes give lines of 10,
        /// 10 and 3; an empty array gives an empty string.
        /// </summary>
        protected string xPacketToText(bool sent, byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            string prefix = sent ? "Sent:\t" : "Recv:\t";
            byte[] tmp = new byte[10];
            int index = 0;
            while (index < bytes.Length)
            {
                int bytesToWrite = Math.Min(tmp.Length, bytes.Length - index);
                if (bytesToWrite < tmp.Length) tmp = new byte[bytesToWrite];
                Array.Copy(bytes, index, tmp, 0, bytesToWrite);
                if (sb.Length > 0) sb.AppendLine();
                sb.Append(prefix);
                sb.Append(Formatters.HexArray(tmp));
                index += tmp.Length;
            }
            return sb.ToString();
        }

        #region Exceptions

        protected class ExceptionCheckSum : Exception { public ExceptionCheckSum() : base(Properties.Resources.ChecksumError) { } }

        /// <summary>
        /// Thrown by xProcess for any failure while creating or opening the port, replacing the
        /// underlying message.
        /// </summary>
        protected class ExceptionCommOpenFail : Exception { public ExceptionCommOpenFail() : base(Properties.Resources.CommunicationPortOpenFail) { } }

        #endregion
    }
}
