using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;

namespace Lorletor.Utils {
	/// <summary>
	/// XModem download protocol.
	/// Slow but reliable compared to stuff like TFTP.
	/// </summary>
	public class XModem : SerialTransfer {
		/// <summary>
		/// Downloaded file from the XModem session.
		/// </summary>
		public class RecvFile {
			/// <summary>
			/// Raw data that was downloaded from the session.
			/// </summary>
			public readonly List<byte> Data = new List<byte>();
		}
		private RecvFile mFile = new RecvFile();
		/// <summary>
		/// Constructs the object.
		/// </summary>
		/// <param name="title">Label used in logging along with COM port to identify which SerialTransfer did the action.</param>
		public XModem(string title)
			: base(title) {
		}
		/// <summary>
		/// Releases resources used by the class.
		/// </summary>
		public override void Dispose() {
			base.Dispose();
		}

		/// <summary>
		/// Spawns a valid SerialConfig structure for the serial port.
		/// </summary>
		/// <param name="comPort">COM port string.</param>
		/// <returns>XModem serial port parameters.</returns>
		protected override SerialConfig xSpawnSerialConfig(string comPort) {
			return new SerialConfig {
				Port		= comPort,
				TimeOutMS	= 2000,
				Baud		= 38400,
				DataBits	= 8,
				Parity		= Parity.None,
				StopBits	= StopBits.One
			};
		}
		/// <summary>
		/// Performs the XModem transfer.  To be run on a separate thread than the main UI.
		/// </summary>
		protected override void xTransfer() {
			mCtrl.RecordTry(Title, true);
			// Sending 'C' asks the sender to use 16-bit CRC mode, which sets the 133-byte block
			// size: header byte, block number, its complement, 128 data bytes and 2 CRC bytes.
			xSendByte(67);//'C' (CRC mode request)
			Int32 Seqnum = 1;
			byte Cur_sequence = 1;
			byte[] Rx_buffer = new byte[133];
			int Rx_index = 0;

			// The first byte of every block is read here and tested for EOT; the rest of the block
			// is not checked for a start byte.
			while ((Rx_buffer[0] = Convert.ToByte(xRecvByte())) != 4) {
				mCtrl.EnsureShouldContinue();
				// Loop until we see the end-of-transfer (EOT) char (4)
				for (int i = 1; i < 133; i++) {
					byte b = Convert.ToByte(xRecvByte());
					Rx_buffer[i] = b;
				}
				// The CRC arrives high byte first, so bytes 0x12 and 0x34 give 0x1234.
				UInt16 crc_read = Convert.ToUInt16((Rx_buffer[131] << 8) | Rx_buffer[132]);     // Read the received CRC for the transfer
				UInt16 crc_calc = 0x00;
				// The CRC covers only the 128 data bytes.
				for (int i = 3; i < 131; i++) {
					// Calculate the CRC of the transfer
					crc_calc = (UInt16)((crc_calc >> 8) | (crc_calc << 8));
					crc_calc = (UInt16)(crc_calc ^ Rx_buffer[i]);
					crc_calc = (UInt16)(crc_calc ^ (Convert.ToByte(crc_calc & 0xFF) >> 4));
					crc_calc = (UInt16)(crc_calc ^ (crc_calc << 8 << 4));
					crc_calc = (UInt16)(crc_calc ^ (Convert.ToByte(crc_calc & 0xFF) << 4 << 1));
				}
				if ((crc_read != crc_calc) || (Rx_buffer[1] != (byte)~Rx_buffer[2])) {
					xSendByte(21);  //NAK
					// The error count resets only after an in-sequence block is accepted, so up to
					// 10 NAKs in a row are allowed and the 11th error throws.
					Rx_index += 1;
					if (Rx_index > 10) {// If there are more than 10 CRC errors, give up and move on
						throw new Exception(Properties.Resources.LogDownloadCorrupted);
					}
				} else {
					// Cur_sequence is a byte and wraps from 255 to 0, which matches the 8-bit
					// XModem block number.
					if (Rx_buffer[1] == Cur_sequence) {// Is this block the sequence we expected? If so, decode and move on to the next one
						Rx_index = 0;
						for (int i = 3; i < 131; i++) {
							mFile.Data.Add(Rx_buffer[i]);
						}
						mCtrl.RecordDone(string.Format(Properties.Resources.LogRetrProgress, mFile.Data.Count, Seqnum), false);
						Seqnum += 1;
						Cur_sequence += 1;
					} else if (Rx_buffer[1] > Seqnum) {// If we get a block that is ahead of where we are, someone dropped a block. Give up.
						for (int i = 0; i < 10; i++) {
							xSendByte(21);//NAK x10
						}
						throw new Exception(Properties.Resources.LogDownloadCorrupted);
					}
					// A valid block with an earlier number, such as a resend after a lost ACK, is
					// acknowledged without storing its data, and the expected block stays the same.
					xSendByte(6);//ACK
				}
			}
			//We got an EOT, send a final ACK so the other end knows it's done
			xSendByte(6);//ACK
			// Padding in the final block is kept, so Data is a multiple of 128 bytes long.
			mCtrl.RecordResultSuccess(mFile);
		}
	}
}
