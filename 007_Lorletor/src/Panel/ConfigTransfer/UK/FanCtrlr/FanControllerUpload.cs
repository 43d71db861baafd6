/*
 * Uploads a fan-controller configuration over a serial port. Rule and controller data are first
 * built from the database into two byte images. The port is then opened, and a single 0xAA byte is
 * exchanged as a handshake. Each image is streamed as a header, 16-byte data chunks and a footer,
 * and a 'P' packet closes the session. Every frame goes through SendPacket, which waits for the
 * matching FeedbackPacket and resends once on a checksum error or timeout. Cancel shares the port
 * and the cancelled flag with Begin: closing the port makes the pending read or write fail, and
 * Begin then reports an OperationCanceledException instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Text;
using Lorletor.Panel.ConfigTransfer.UK.Properties;
using Lorletor.Utils;

namespace Lorletor.Panel.ConfigTransfer.UK.FanCtrlr
{
	public class FanControllerUpload : LongRunningTaskOld, IAmCancellable
	{
		/// <summary>
		/// Number of attempts per frame in SendPacket, counting the first send: 2 means one resend.
		/// </summary>
		const int MaxPacketResends = 2;

		private SerialPort port;
		private readonly String portName;
		private readonly IDbConnection db;
		private readonly int zdid;

		public FanControllerUpload(String _port, IDbConnection _db, int _zdid)
		{
			portName = _port;
			db = _db;
			zdid = _zdid;
		}

		public override void Begin()
		{
			// The port object is created here but is only opened after both database images are
			// built; the finally block closes and drops it whatever happens.
			port = new SerialPort(portName, 9600);
			try
			{
				byte[] rules = getRules(db, zdid);
				byte[] controllers = getControllers(db, zdid);

				NewStage(String.Format(Properties.FanController.Connecting, port.PortName));

				port.ReadTimeout = 10 * 1000;
				port.WriteTimeout = 20 * 1000;
				SerialCom.sOpen(port);
				// The handshake byte 0xAA is sent raw, not framed, and the device must answer with
				// a feedback frame echoing 0xAA.
				SendPacket(port, new byte[] { 0xAA }, 0, 1, 0xAA);

				NewStage(Lorletor.Panel.ConfigTransfer.UK.Properties.FanController.SendingRules);
				// Rules go as stream type 0x81 and controllers as 0x82; the type byte appears in
				// both the header and footer packets of its stream.
				stream(rules, 0x81);

				NewStage(Lorletor.Panel.ConfigTransfer.UK.Properties.FanController.SendingObjects);
				stream(controllers, 0x82);

				NewStage(Lorletor.Panel.ConfigTransfer.UK.Properties.FanController.Finishing);
				// A zero-length 'P' packet ends the upload once both streams have been
				// acknowledged.
				Packet p = new Packet();
				p.Command = (byte)'P';
				p.Length = 0;
				SendPacket(port, p, (byte)'P');
			}
			catch
			{
				// After Cancel closes the port, whatever exception the interrupted read or write
				// raises is replaced by OperationCanceledException; other failures are rethrown
				// unchanged.
				if (cancelled)
					throw new OperationCanceledException();
				else
					throw;
			}
			finally
			{
				SerialCom.sCloseDispose(port);
				port = null;
			}
		}

		/* helpers */
		private void stream(byte[] data, byte cmd)
		{
			//pad data to even length
			if (data.Length % 2 != 0)
			{
				// An odd length gets one 0xFF pad byte, e.g. the 24685-byte controller image
				// becomes 24686; Array.Resize makes a new array, so the caller's array is
				// untouched.
				Array.Resize(ref data, data.Length + 1);
				data[data.Length - 1] = 0xff;
			}

			/* send header packet */
			AddProgressBar(data.Length);
			// Header frame 0x10 carries the stream type, then the first three bytes of
			// BitConverter.GetBytes(length), which are the low 24 bits on a little-endian host, so
			// stream lengths must stay below 2^24.
			Packet header = new Packet();
			header.Command = (byte)0x10;
			header.Length = 4;
			header[0] = cmd;
			for (int i = 0; i < 3; ++i) // send length (in bytes)
				header[i + 1] = BitConverter.GetBytes(data.Length)[i];
			SendPacket(port, header, (byte)0x10);


			/* send data packets */
			int start;
			// Each data frame 0x20 holds a 3-byte offset and up to 16 data bytes, so its length
			// field is at most 19; e.g. 40 bytes go as chunks at offsets 0, 16 and 32 carrying 16,
			// 16 and 8 bytes.
			for (start = 0; start < data.Length; )
			{
				byte length = Convert.ToByte(Math.Min(data.Length - start, 16));
				Packet datagram = new Packet();
				datagram.Command = (byte)0x20;
				// Length is set before the indexer writes, because the Length setter is what sizes
				// the packet's buffer.
				datagram.Length = Convert.ToByte(length + 3);
				for (int i = 0; i < 3; ++i) // send position
					datagram[i] = BitConverter.GetBytes(start)[i];
				for (int i = 0; i < length; ++i) // send payload
					datagram[i + 3] = data[start + i];
				SendPacket(port, datagram, (byte)0x20);
				start = Math.Min(start + length, data.Length);
				// Progress is reported as bytes sent so far, against the total given to
				// AddProgressBar above.
				ProgressMade(start);
			}

			/* send footer packet */
			Packet footer = new Packet();
			// Footer frame 0x40 repeats the stream type to close that stream.
			footer.Command = (byte)0x40;
			footer.Length = 0x01;
			footer[0] = cmd;
			SendPacket(port, footer, (byte)0x40);
		}

		/// <summary>
		/// While Begin is running, setting cancelled before closing the port lets Begin's catch
		/// block tell a cancel from a real failure.
		/// </summary>
		public void Cancel()
		{
			cancelled = true;
			SerialCom.sCloseDispose(port);
			port = null;
		}

		public override string JobName
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.FanController.ConfigUpload; }
		}

		static void SendPacket(SerialPort port, Packet packet, byte reqResp)
		{
			// retries is 1 on the first pass and 2 on the second. A checksum error or timeout on
			// the first pass resends the same packet, and on the second pass it is rethrown. Any
			// other exception from FeedbackPacket, such as a wrong command or an op or illegal
			// error, leaves the loop at once.
			for (int retries = 0; retries++ < MaxPacketResends; )
			{
				packet.Write(port);

				try
				{
					// Constructing the FeedbackPacket reads and checks the device's answer and
					// throws unless the answer echoes reqResp with status 0; a device-reported
					// checksum status arrives here as Exception_CheckSumError and so also triggers
					// a resend.
					new FeedbackPacket(reqResp, port);
				}
				catch (Packet.Exception_CheckSumError)
				{
					if (retries >= MaxPacketResends) throw;
					continue;
				}
				catch (TimeoutException)
				{
					if (retries >= MaxPacketResends) throw;
					continue;
				}

				// Reached only after a good answer.
				break;
			}
		}

		/// <summary>
		/// Same retry rule for raw bytes that are not wrapped in a Packet, as used for the 0xAA
		/// handshake.
		/// </summary>
		static void SendPacket(SerialPort port, byte[] packet, int offset, int count, byte reqResp)
		{
			for (int retries = 0; retries++ < MaxPacketResends; )
			{
				port.Write(packet, offset, count);
				try
				{
					new FeedbackPacket(reqResp, port);
				}
				catch (Packet.Exception_CheckSumError)
				{
					if (retries >= MaxPacketResends) throw;
					continue;
				}
				catch (TimeoutException)
				{
					if (retries >= MaxPacketResends) throw;
					continue;
				}

				break;
			}
		}

		/// <summary>
		/// Builds the rules image. Each fan-controller channel adds three bytes: controller
		/// address, zero-based channel and stage count. Each of its stages adds four bytes:
		/// zero-based stage, opmode, delay and allocation count. Each allocation adds four bytes:
		/// zone/panel value, loop, address and 0. Every value passes through Convert.ToByte, which
		/// throws OverflowException outside 0..255.
		/// </summary>
		static private byte[] getRules(IDbConnection db, int zdid)
		{
			List<byte> retVal = new List<byte>();
			using (IDbCommand c1 = Database.createCommand(@"SELECT c.address, ch.channel - 1 AS channel, COUNT(s.deviceoutputid) AS stages,
                         fanctrlrchid
				FROM tblfancontrollerpanel c, tblfancontrollerchannel ch, tbldeviceoutputs do,
                     tblzoneddevicestages s
				WHERE ch.deviceoutputid = do.deviceoutputid
				    AND c.fanctrlrid = ch.fanctrlrid
				    AND c.zoneddeviceid = ?
				    AND do.deviceoutputid = s.deviceoutputid
				GROUP BY c.address, ch.channel, fanctrlrchid
				ORDER BY c.address, ch.channel", db))
			{
				Database.addParameter(c1, "zdid", zdid);
				IDataReader r1 = c1.ExecuteReader();

				while (r1.Read())
				{
					retVal.Add(Convert.ToByte(r1["address"]));
					retVal.Add(Convert.ToByte(r1["channel"]));
					retVal.Add(Convert.ToByte(r1["stages"]));

					using (IDbCommand c2 = Database.createCommand(@"SELECT s.stage - 1 AS stage, s.continuous, s.doubleknock, s.delayoverride,
                                 s.delayvalue, s.daynight, s.zone, s.address, s.global, s.panel,
                                 COUNT(dl.ZonedDeviceStageID) AS rules, s.ZonedDeviceStageID
						FROM tblfancontrollerchannel ch, tbldeviceoutputs do, tblzoneddevicestages s
					    LEFT OUTER JOIN tblAllocatedDeviceList dl ON s.ZonedDeviceStageID = dl.ZonedDeviceStageID
						WHERE ch.deviceoutputid = do.deviceoutputid
						    AND ch.fanctrlrchid = ?
						    AND do.deviceoutputid = s.deviceoutputid
						GROUP BY s.stage, s.continuous, s.doubleknock, s.delayoverride, s.delayvalue,
							s.zone, s.address, s.global, s.panel, s.ZonedDeviceStageID, s.daynight
						ORDER BY s.stage", db))
					{
						Database.addParameter(c2, "fchid", Convert.ToInt32(r1["fanctrlrchid"]));
						IDataReader r2 = c2.ExecuteReader();

						while (r2.Read())
						{
							retVal.Add(Convert.ToByte(r2["stage"]));
							// Bits 2-3 encode the scope, taking the first match in panel, zone,
							// address, global order (0, 0x04, 0x08, 0x0C); the high nibble holds
							// flags, e.g. zone with continuous and day/night gives 0x04|0x80|0x10
							// = 0x94.
							byte opmode = 0;
							if (Convert.ToBoolean(r2["panel"]))
								opmode |= 0;
							else if (Convert.ToBoolean(r2["zone"]))
								opmode |= 0x04;
							else if (Convert.ToBoolean(r2["address"]))
								opmode |= 0x08;
							else if (Convert.ToBoolean(r2["global"]))
								opmode |= 0x0C;
							if (Convert.ToBoolean(r2["continuous"]))
								opmode |= 0x80;
							if (Convert.ToBoolean(r2["doubleknock"]))
								opmode |= 0x40;
							if (Convert.ToBoolean(r2["delayoverride"]))
								opmode |= 0x20;
							if (Convert.ToBoolean(r2["daynight"]))
								opmode |= 0x10;
							retVal.Add(opmode);
							retVal.Add(Convert.ToByte(r2["delayvalue"]));
							// This count matches the number of allocation entries written next,
							// since both come from tblAllocatedDeviceList rows for the same stage.
							retVal.Add(Convert.ToByte(r2["rules"]));

							using (IDbCommand c3 = Database.createCommand(@"SELECT AddressZonePanel, COALESCE(Loop, 0) AS Loop,
                                         COALESCE(Address, 0) AS Address
								FROM tblAllocatedDeviceList dl
								WHERE dl.ZonedDeviceStageID = ?
								ORDER BY AddressZonePanel, Loop, Address", db))
							{
								Database.addParameter(c3, "sid", Convert.ToInt32(r2["ZonedDeviceStageID"]));
								IDataReader r3 = c3.ExecuteReader();
								while (r3.Read())
								{
									retVal.Add(Convert.ToByte(r3["AddressZonePanel"]));
									retVal.Add(Convert.ToByte(r3["Loop"]));
									retVal.Add(Convert.ToByte(r3["Address"]));
									retVal.Add(Convert.ToByte(0)); // global
								}
							}

						}
					}
				}
			}

			// The prefix is 0x10, the 4-byte total length and a CRC16 of those five bytes; len
			// also counts the 7 prefix bytes, so 100 body bytes give len 107 and a 107-byte image.
			int len = retVal.Count + 7;
			List<byte> header = new List<byte>(5);
			header.Insert(0, 0x10);
			header.InsertRange(1, BitConverter.GetBytes(len));
			ushort crc = Checksums.CRC16(header);
			retVal.InsertRange(0, header);
			retVal.InsertRange(5, BitConverter.GetBytes(crc));

			return retVal.ToArray();
		}

		/// <summary>
		/// Builds a fixed image of 41 controller blocks of 602 bytes each (24682 bytes). Byte 0 of
		/// a block is the address and byte 1 is set to 1 for a controller found in the database.
		/// Then come 12 channel slots of 50 bytes, each holding a flags byte, panel type, target
		/// panel/loop/address, confirm panel/loop/address and a 42-byte ASCII name.
		/// </summary>
		static private byte[] getControllers(IDbConnection db, int zdid)
		{
			byte[] retVal = new byte[24682];
			// Blocks with no database controller keep their index in byte 0 and 0 in byte 1.
			for (int i = 0; i < 41; ++i)
				retVal[i * 602] = Convert.ToByte(i);

			// Rows are ordered by address, so cc moves to the next block each time the address
			// changes; more than 41 distinct addresses would index past the image.
			int cc = 0, prev = 0;	//controller count, previous controller address
			using (IDbCommand c = Database.createCommand(@"SELECT c.address, ch.fanctrlrid, ch.channel, ch.enabled, ch.text, c.paneltype,
					ch.targetpaneladdr, ch.targetloop, ch.targetaddr,
					ch.confirmpaneladdr, ch.confirmloop, ch.confirmaddr
				FROM tblfancontrollerchannel ch, tblfancontrollerpanel c
				WHERE c.zoneddeviceid = ?
				AND c.fanctrlrid = ch.fanctrlrid
				ORDER BY c.address, ch.channel", db))
			{
				Database.addParameter(c, "zdid", zdid);
				IDataReader r = c.ExecuteReader();
				if (r.Read())
				{
					prev = Convert.ToInt32(r["address"]);

					// Every channel of a newly entered block starts with a default "Channel N"
					// name, which channels with database rows overwrite below.
					for (int ch = 1; ch <= 12; ++ch)
					{
						// E.g. block cc = 1, channel 3: 602 + 100 = 702, so its flags byte is at
						// 704 and its name at 712.
						int bloodychannelbase = (cc * 602) + (ch - 1) * 50;
						String name = String.Format("Channel {0}", ch);
						Encoding.ASCII.GetBytes(name, 0, name.Length, retVal, bloodychannelbase + 10);
					}

					do
					{
						int newAddr = Convert.ToInt32(r["address"]);
						if (newAddr != prev)
						{
							++cc;
							prev = newAddr;

							for (int ch = 1; ch <= 12; ++ch)
							{
								int bloodychannelbase = (cc * 602) + (ch - 1) * 50;
								String name = String.Format("Channel {0}", ch);
								Encoding.ASCII.GetBytes(name, 0, name.Length, retVal, bloodychannelbase + 10);
							}
						}
						retVal[cc * 602] = Convert.ToByte(newAddr);
						retVal[cc * 602 + 1] = 1;

						byte chno = Convert.ToByte(r["channel"]);

						// Only channels 1 to 6 take database settings; channels 7 to 12 keep the
						// default name and zeroed settings.
						if (chno <= 6)
						{
							int channelbase = (cc * 602) + (chno - 1) * 50;
							// Flag 0x80 marks the channel enabled and 0x40 marks a target as set;
							// the confirm bytes are only filled when a target exists.
							if (Convert.ToBoolean(r["enabled"]))
								retVal[channelbase + 2] |= 0x80;
							if (!r.IsDBNull(r.GetOrdinal("targetpaneladdr")))
							{
								retVal[channelbase + 2] |= 0x40;
								retVal[channelbase + 3] = Convert.ToByte(r["paneltype"]);
								retVal[channelbase + 4] = Convert.ToByte(r["targetpaneladdr"]);
								retVal[channelbase + 5] = Convert.ToByte(r["targetloop"]);
								retVal[channelbase + 6] = Convert.ToByte(r["targetaddr"]);
								if (!r.IsDBNull(r.GetOrdinal("confirmpaneladdr")))
								{
									retVal[channelbase + 7] = Convert.ToByte(r["confirmpaneladdr"]);
									retVal[channelbase + 8] = Convert.ToByte(r["confirmloop"]);
									retVal[channelbase + 9] = Convert.ToByte(r["confirmaddr"]);
								}
							}

							// Clearing the 42-byte name field removes the default name before the
							// stored text, or the default for empty text, is written.
							for (int z = 0; z < 42; ++z)
								retVal[channelbase + 10 + z] = 0;
							String name = Convert.ToString(r["text"]);
							if (name.Length == 0)
								name = String.Format("Channel {0}", chno);
							Encoding.ASCII.GetBytes(name, 0, name.Length, retVal, channelbase + 10);
						}
					} while (r.Read());
				}
			}

			// The image is prefixed with a 0x00 byte and its CRC16, giving 24685 bytes before
			// stream pads it to an even length.
			List<byte> retvallist = new List<byte>(retVal);
			List<byte> header = new List<byte>(1);
			header.Insert(0, 0x00);
			ushort crc = Checksums.CRC16(header);
			retvallist.InsertRange(0, header);
			retvallist.InsertRange(1, BitConverter.GetBytes(crc));


			return retvallist.ToArray();
		}
	}
}
