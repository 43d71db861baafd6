/*
 * Base class for protocol drivers on a serial port. xConnect opens a SerialPort from a
 * SerialConfig, and xSendBytes, xRecvByte and xRecvBytes move bytes while writing an optional text
 * log. Receives poll the port with short read timeouts and retry until an overall deadline.
 * Between tries they check the ThreadCom cancellation flag, so a cancelled job ends with
 * Exception_Cancelled. Other classes also use the static sOpen and sCloseDispose pair to open and
 * release ports.
 */
using System;
using System.IO.Ports;
using System.Management;
using System.IO;
using Lorletor.Utils.Threads;

namespace Lorletor.Utils
{
	public abstract class SerialCom : IDisposable
	{
		SerialConfig mConfig = new SerialConfig();
		/// <summary>
		/// Source of the cancellation flag; when null, the work never counts as cancelled.
		/// </summary>
		private ThreadCom mCom = null;
		private SerialPort mNet = null;
		/// <summary>
		/// Total receive deadline, copied from the config at connect time, so a later Config change
		/// takes effect only on the next xConnect.
		/// </summary>
		private int mTimeOutMS;
		private StreamWriter mLog = null;

		public class Exception_Cancelled : Exception_ThreadShouldEnd
		{
			public Exception_Cancelled() : base(Properties.Resources.Cancelled) {}
		}

		public bool IsConnected { get { return mNet != null && mNet.IsOpen; } }

		public SerialCom()
		{
		}

		public SerialCom(ThreadCom com)
		{
			mCom = com;
		}

		/// <summary>
		/// Closes the port and also flushes and closes Log, so an assigned StreamWriter is owned by
		/// this object.
		/// </summary>
		public virtual void Dispose()
		{
			xDisconnect();
			if (mLog != null) {
				mLog.Flush();
				mLog.Close();
				mLog = null;
			}
		}

		#region Helpers
		/// <summary>
		/// Opens the port, then suppresses finalization of its BaseStream. sCloseDispose
		/// re-registers it before closing, so ports opened here should be released there.
		/// </summary>
		public static void sOpen(SerialPort port)
		{
			if (port == null) {
				throw new InvalidOperationException("SerialPort is null.");
			}
			port.Open();
			GC.SuppressFinalize(port.BaseStream);
		}

		/// <summary>
		/// All failures are swallowed, so releasing a port that never opened or is already closed
		/// does not throw.
		/// </summary>
		public static void sCloseDispose(SerialPort port)
		{
			if (port == null) {
				return;
			}
			try {
				try {
					GC.ReRegisterForFinalize(port.BaseStream);
				}
				catch {
				}
				port.Close();
				port.Dispose();
			}
			catch {
			}
		}
		#endregion

		public SerialConfig Config
		{
			get { return mConfig; }
			set { mConfig = value; }
		}

		public ThreadCom Com
		{
			get { return mCom; }
			set { mCom = value; }
		}

		public StreamWriter Log
		{
			get { return mLog; }
			set { mLog = value; }
		}

		public void SetCom(ThreadCom com)
		{
			mCom = com;
		}

		#region Protected helpers
		/// <summary>
		/// Sleeps ms in one-millisecond steps and checks cancellation at each step, so a cancel
		/// interrupts the wait with Exception_Cancelled.
		/// </summary>
		protected void xSleep(int ms)
		{
			DateTime now = DateTime.UtcNow;
			DateTime sleepUntil = now.AddMilliseconds(ms);
			while (now < sleepUntil) {
				xEnsureShouldContinue();
				ThreadWatchdog.sSleep(1, now);
				now = DateTime.UtcNow;
			}
		}

		protected void xEnsureShouldContinue()
		{
			if (xShouldEnd) {
				throw new Exception_Cancelled();
			}
		}

		protected bool xShouldEnd {
			get {
				return mCom == null ? false : mCom.IsCancelled;
			}
		}

		protected bool xShouldContinue {
			get {
				return !xShouldEnd;
			}
		}

		/// <summary>
		/// Any existing port is closed first. If opening fails, the exception is swallowed and mNet
		/// stays null, so callers check IsConnected; the send and receive methods need an open
		/// port.
		/// </summary>
		protected void xConnect()
		{
			xDisconnect();

			mNet = new SerialPort();
			mNet.PortName = mConfig.Port;
			mNet.BaudRate = mConfig.Baud;
			mNet.DataBits = mConfig.DataBits;
			// This also writes One back into the config, so the port always uses one stop bit
			// whatever was set.
			mNet.StopBits = mConfig.StopBits = StopBits.One;
			mNet.Parity = mConfig.Parity;
			mNet.Handshake = mConfig.HandShake;
			mNet.WriteTimeout = 1000;
			// Each ReadByte waits at most 1000 ms, so cancellation is checked at least that often,
			// while mTimeOutMS sets the total wait.
			mNet.ReadTimeout = Math.Min(1000, mConfig.TimeOutMS);
			mTimeOutMS = mConfig.TimeOutMS;
			try {
				sOpen(mNet);
			}
			catch {
				mNet.Close();
				mNet.Dispose();
				mNet = null;
			}
		}

		protected void xDisconnect()
		{
			if (mNet != null) {
				sCloseDispose(mNet);
				mNet = null;
			}
		}

		protected byte xRecvByte()
		{
			return xRecvByte(DateTime.UtcNow.AddMilliseconds(mTimeOutMS));
		}

		/// <summary>
		/// One deadline covers the whole array: with TimeOutMS 5000, all size bytes must arrive
		/// within 5 s in total, not 5 s each.
		/// </summary>
		protected byte[] xRecvBytes(int size)
		{
			byte[] res = new byte[size];
			DateTime giveUp = DateTime.UtcNow.AddMilliseconds(mTimeOutMS);
			for (int i = 0; i < res.Length; ++i) {
				xEnsureShouldContinue();
				res[i] = xRecvByte(giveUp);
			}
			return res;
		}

		/// <summary>
		/// Sent packets are logged with a time stamp and flushed at once; received bytes are logged
		/// without a flush until xFlushLogIfReq.
		/// </summary>
		protected void xSendBytes(byte[] buf)
		{
			if (mLog != null) {
				mLog.WriteLine(DateTime.Now.ToString("HH:mm:ss") + ": " + xPacketToText(true, buf));
				mLog.Flush();
			}
			mNet.Write(buf, 0, buf.Length);
		}

		protected string xPacketToText(bool sent, byte[] bytes)
		{
			return ((sent ? "Sent:\t" : "Recv:\t") + Formatters.HexArray(bytes));
		}

		protected void xFlushLogIfReq()
		{
			if (mLog != null) {
				mLog.Flush();
			}
		}
		#endregion
		#region Private helpers
		/// <summary>
		/// Retries ReadByte until a byte arrives or giveUp passes. The port's own TimeoutException
		/// is rethrown after the deadline; any other read error is retried too and, after the
		/// deadline, becomes a new TimeoutException.
		/// </summary>
		private byte xRecvByte(DateTime giveUp)
		{
			byte res;
			while (true) {
				xEnsureShouldContinue();
				try {
					res = (byte)mNet.ReadByte();
				}
				catch (TimeoutException) {
					if (DateTime.UtcNow > giveUp) {
						throw;
					}
					continue;
				}
				catch (Exception) {
					if (DateTime.UtcNow > giveUp) {
						throw new TimeoutException();
					}
					continue;
				}
				break;
			}
			if (mLog != null) {
				mLog.WriteLine("Recv: " + Formatters.HexArray(new byte[] { res }));
			}
			return res;
		}
		#endregion
	}

	/// <summary>
	/// Defaults are COM1 at 38400 baud, 8 data bits, one stop bit, parity and handshake at their
	/// None default, and a 5 s total receive timeout.
	/// </summary>
	public class SerialConfig
	{
		public string Port = "COM1";
		public int Baud = 38400;
		public Parity Parity;
		public StopBits StopBits = StopBits.One;
		public int DataBits = 8;
		public Handshake HandShake;
		public int TimeOutMS = 5 * 1000;
	}

	public class SerialOld
	{
		/// <summary>
		/// Runs the same packet loop as XModemRecv. It differs in its base class and in opening the
		/// port with SerialPort.Open and releasing it by using, without sOpen and sCloseDispose.
		/// </summary>
		public class XModemRecvOld : LongRunningTaskOld, IAmCancellable
		{
			private string port;
			private byte[] res = new byte[0];

			public XModemRecvOld(string _port)
			{
				port = _port;
			}

			public override void Begin()
			{
				using (SerialPort serialport = new SerialPort(port, 38400, Parity.None, 8, StopBits.One)) {
					serialport.WriteTimeout = 2000;
					serialport.ReadTimeout = 2000;
					serialport.Open();

					serialport.Write(new byte[] { 0x43 }, 0, 1);
					int block = 1;
					byte blockCheck = 1;
					byte[] buffer = new byte[1024 + 5];
					int errorCount = 0;
					while ((buffer[0] = Convert.ToByte(serialport.ReadByte())) != 0x04 && !cancelled) {
						for (int i = 1; i < 133; i++) {
							byte b = Convert.ToByte(serialport.ReadByte());
							buffer[i] = b;
						}

						//csum
						ushort recvCheck = Convert.ToUInt16(buffer[131] << 8 | buffer[132]);
						ushort calcCheck = 0;
						for (int i = 3; i < 131; i++) {
							calcCheck = (ushort)(calcCheck >> 8 | calcCheck << 8);
							calcCheck ^= buffer[i];
							calcCheck ^= (ushort)((calcCheck & 0xff) >> 4);
							calcCheck ^= (ushort)((calcCheck << 8) << 4);
							calcCheck ^= (ushort)(((calcCheck & 0xff) << 4) << 1);
						}

						if (recvCheck != calcCheck || (buffer[1] != (255 - buffer[2]))) {
							serialport.Write(new byte[] { 0x15 }, 0, 1);
							if (++errorCount > 10) {
								throw new Exception(Properties.Resources.LogDownloadCorrupted);
							}
							else {
								continue;
							}
						}

						if (buffer[1] == blockCheck) {
							//proper packet
							errorCount = 0;
							Array.Resize(ref res, block * 128);
							Array.Copy(buffer, 3, res, (block - 1) * 128, 128);
							UpdateStage(string.Format(Properties.Resources.LogRetrProgress, res.Length, block));
							block++;
							blockCheck++;
						}
						else if (buffer[1] > block) {
							//lost the plot!
							for (int i = 0; i < 10; i++) {
								serialport.Write(new byte[] { 0x15 }, 0, 1);
							}
							throw new Exception(Properties.Resources.LogDownloadCorrupted);
						}

						//sync next packet
						serialport.Write(new byte[] { 0x06 }, 0, 1);
					}
					serialport.Write(new byte[] { 0x06 }, 0, 1);
				}
			}

			public void Cancel()
			{
				cancelled = true;
			}
			
			public byte[] Content {
				get {
					return res;
				}
			}
			
			public override string JobName {
				get {
					return Properties.Resources.XModemRecv;
				}
			}
		}
	}
}
