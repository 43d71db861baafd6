/*
 * Provides a base for long jobs that report through optional log, stage, progress and popup sinks,
 * plus a receiver that reads 128-byte data blocks from a serial port into a growing byte array.
 * Begin sends one start byte, then loops reading 133-byte packets. Each packet is checked by block
 * number, complement and a 16-bit check value and answered with a one-byte reply, until the end
 * byte arrives or Cancel is called.
 */
using System;
using System.IO.Ports;

namespace Lorletor.Utils
{
	/// <summary>
	/// Each helper below forwards only when its sink is set, so a task can run with any of them
	/// left null.
	/// </summary>
	public abstract class LongRunningTask
	{
		/// <summary>
		/// Set by Cancel; Begin checks it once per packet, and XML serialization skips it.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public bool cancelled = false;

		public IShowProgressBars progBar;
		public IHandleLogFiles logFileHandler;
		public IDisplayStageMessages stageMessages;
		public IDisplayPopupMessages popupMessages;

		public abstract string JobName {
			get;
		}

		#region Messaging stuff
		protected void WriteLogEvent(string format, params object[] args)
		{
			if (logFileHandler != null) {
				logFileHandler.WriteLogEvent(format, args);
			}
		}

		protected void NewStage(string stage)
		{
			if (stageMessages != null) {
				stageMessages.NewStage(stage);
			}
		}

		protected void UpdateStage(string stage)
		{
			if (stageMessages != null) {
				stageMessages.UpdateStage(stage);
			}
		}

		protected void AddProgressBar(int steps)
		{
			if (progBar != null) {
				progBar.AddProgressBar(steps);
			}
		}

		protected void ProgressMade(int step)
		{
			if (progBar != null) {
				progBar.ProgressMade(step);
			}
		}

		protected void ProgressTick()
		{
			if (progBar != null) {
				progBar.ProgressTick();
			}
		}

		protected void PopupMessage(string m, string c)
		{
			if (popupMessages != null) {
				popupMessages.PopupMessage(m, c);
			}
		}
		#endregion

		public abstract void Begin();
	}

	public class XModemRecv : LongRunningTask, IAmCancellable
	{
		private string port;
		private byte[] res = new byte[0];

		public XModemRecv(string _port)
		{
			port = _port;
		}

		public override void Begin()
		{
			SerialPort serialport = new SerialPort(port, 38400, Parity.None, 8, StopBits.One);
			try {
				serialport.WriteTimeout = 2000;
				serialport.ReadTimeout = 2000;
				SerialCom.sOpen(serialport);

				serialport.Write(new byte[] { 0x43 }, 0, 1);
				int block = 1;
				byte blockCheck = 1;
				byte[] buffer = new byte[1024 + 5];
				int errorCount = 0;
				// Packet layout: byte 0 header, byte 1 block number, byte 2 its complement, bytes
				// 3 to 130 data, bytes 131 and 132 the check value with the high byte first.
				// Reading byte 0 also ends the loop when it is the end byte.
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

					// A bad check value or complement is answered with the retry byte, and the
					// same block is expected again; more than 10 failures in a row abort.
					if (recvCheck != calcCheck || (buffer[1] != (255 - buffer[2]))) {
						serialport.Write(new byte[] { 0x15 }, 0, 1);
						if (++errorCount > 10) {
							throw new Exception(Properties.Resources.LogDownloadCorrupted);
						}
						else {
							continue;
						}
					}

					// blockCheck is a byte and wraps after 255 while block keeps counting, so res
					// stays indexed by block. A repeated earlier block is acknowledged without
					// being stored.
					if (buffer[1] == blockCheck) {
						//proper packet
						errorCount = 0;
						// res grows by 128 bytes per accepted block, so Content length is always a
						// multiple of 128.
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
			finally {
				SerialCom.sCloseDispose(serialport);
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
