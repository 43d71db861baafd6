/*
 * Frames bytes for the fan-controller serial link: a buffer of command, length and data bytes,
 * followed on the wire by a 2-byte CRC16 of that buffer in BitConverter order. Write fills in the
 * length and CRC; Read rebuilds the buffer from the port and throws Exception_CheckSumError when
 * the received CRC differs.
 */
using System;
using System.IO.Ports;
using Lorletor.Utils;

namespace Lorletor.Panel.ConfigTransfer.UK.FanCtrlr
{
	class Packet
	{
		protected byte[] payload = new byte[2];	//cmd,length,payload

		/* public interface */
		public Packet() { }

		public void Write(SerialPort port)	//fills in missing stuff (length,checksum) and writes it
		{
			// Length is recomputed from the buffer, so the field matches the data actually sent.
			payload[1] = Convert.ToByte(payload.Length - 2);	//length field counts only the payload
			byte[] sum = BitConverter.GetBytes(Checksum);
			port.Write(payload, 0, payload.Length);
			port.Write(sum, 0, 2);
		}

		public void Read(SerialPort port)
		{
			payload = new byte[2];
			Command = Convert.ToByte(port.ReadByte());
			Length = Convert.ToByte(port.ReadByte());
			for (byte i = 0; i < Length; ++i)
				payload[i + 2] = Convert.ToByte(port.ReadByte());

			//ugly way to read a 2-byte field
			if (BitConverter.ToUInt16(new byte[] { Convert.ToByte(port.ReadByte()), Convert.ToByte(port.ReadByte()) }, 0) != Checksum)
				throw new Exception_CheckSumError();
		}

		// data members

		public byte Command
		{
			get { return payload[0]; }
			set { payload[0] = value; }
		}

		public byte Length
		{
			get { return payload[1];  }
			// Resizing keeps existing bytes and sizes the buffer to value + 2, so Length must be
			// set before data bytes are written through the indexer.
			set { payload[1] = value; Array.Resize(ref payload, value + 2); }
		}

		public byte this [int idx]
		{
			get { return payload[idx + 2]; } 
			set { payload[idx + 2] = value; }
		}

		public ushort Checksum
		{
			get { return Checksums.CRC16(payload); }
		}

		// more exceptions

		public class Exception_CheckSumError : Exception
		{
			public Exception_CheckSumError() : base ("Checksum invalid (upload)") { }
		}
	}
}
