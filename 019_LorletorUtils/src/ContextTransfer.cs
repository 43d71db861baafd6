using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Lorletor.Utils.Properties;

namespace Lorletor.Utils {
	/// <summary>
	/// This class handles a great deal of the networking done on the control panel by Compatibility.exe. It's a kind of 'business logic'
	/// for making sure that data gets transferred safely and quickly to and from the control panel.
	/// 
	/// It allows such things as checksums and versioning of binaries, at the cost of a bit of performance;
	/// however as the link used here is RS232-serial, we can afford a little bit of overhead.
	/// </summary>
	public abstract class ContextTransfer : LongRunningTask, IAmCancellable {

		public class CorruptionException : Exception {
			public CorruptionException(string msg) : base(msg) { }
		}

		public enum Party {
			Sender,
			Receiver
		}

		public enum Response {
			/// <summary>
			/// These byte values travel on the line, so they must match the other end.
			/// </summary>
			OK	  = 'M',
			Fail  = ']',
			Bad   = 'm',
			Pardon= '}',
		}

		public delegate Response handler(byte[] data);

		public ContextTransfer(Party p) {
			this.party = p;
		}

		/// <summary>
		/// These serve as stream-wrapper methods
		/// </summary>
		protected Response readResponse() {
			return (Response) this.conn.ReadByte();
		}

		protected void writeResponse(Response b) {
			conn.WriteByte((byte)b);
			conn.Flush();
			this.lastSend = new byte[]{ (byte)b };
		}

		protected void writeResend() {
			if( this.lastSend != null )
				this.conn.Write(this.lastSend, 0, this.lastSend.Length);
		}

		/// <summary>
		/// Writes the specified data bytes to the stream. It then waits for an OK.
		/// If no OK comes, it sends the data again.
		/// 
		/// This ensures that the data will get to the control panel OK.
		/// </summary>
		/// <param name="data">The data to be sent</param>
		protected void writeDataAndVerify(byte[] data) {
			// An OK response returns. Bad and Fail throw at once and are not retried. Any other
			// byte, or an IOException, causes a resend, up to the retry limit. TimeoutException is
			// not caught here and ends the exchange.
			for(int i=0;i<this.retries; i++ ) {
				try {
					this.conn.Write(data,0,data.Length);
					byte[] bcs = BitConverter.GetBytes(Checksums.CRC16(data));
					this.conn.Write(bcs,0,bcs.Length);
					conn.Flush();

					// Stored so that a Pardon request from the peer can be answered by
					// writeResend.
					this.lastSend = new byte[data.Length + bcs.Length];
					Array.Copy(data, this.lastSend, data.Length);
					Array.Copy(bcs, 0, this.lastSend,data.Length,bcs.Length);


					Response response = (Response) conn.ReadByte();

					switch(response) {
						case Response.OK: {
							return;
						}
						case Response.Bad: {
							throw new NotSupportedException();
						}
						case Response.Fail: {
							throw new SystemException();
						}
						default: {
							break;
						}
					}
				}
				catch(IOException) { }
			}
			throw new CorruptionException(Properties.Resources.ChecksumError);
		}

		private byte[] readNBytes(int N) {
			byte[] output = new byte[N];
			for(int i=0; i<N; i++)
				output[i] = Convert.ToByte(this.conn.ReadByte());
			return output;
		}

		/// <summary>
		/// The opposite of the above method - waits until the message is sent. If it's corrupted, it sends
		/// a pardon instead of an OK.
		/// 
		/// This ensures that data is not being corrupted at any point during the transfer.
		/// </summary>
		/// <returns>The data</returns>
		protected byte[] readDataAndVerify(int dataLen) {
			// On a checksum mismatch this asks the peer for a Pardon and reads a fresh block. The
			// peer's reply to the Pardon arrives in the next read.
			for(int i=0; i<retries; i++) {
				try {
					byte[] output = this.readNBytes(dataLen);
					ushort readcs = BitConverter.ToUInt16(this.readNBytes(2),0);
					if(readcs == Checksums.CRC16(output)) { return output; }
					else { this.writeResponse(Response.Pardon); }
				}
				catch(IOException) { }
			}
			
			throw new CorruptionException(Properties.Resources.ChecksumError);
		}

		protected byte[] readOfferAndVerify(int dataLen) {
			for(int i=0; i<retries; i++) {
				try {
					byte[] output = this.readNBytes(dataLen);
					ushort readcs = BitConverter.ToUInt16(this.readNBytes(2),0);
					if(readcs == Checksums.CRC16(output)) { return output; }
					else { this.respondToOffer(Response.Pardon, output[0]); }
				}
				catch(IOException) { }
			}
			
			throw new CorruptionException(Properties.Resources.ChecksumError);
		}

		/// <summary>
		/// This method transmits raw data onto the line, along with the checksum.
		/// It then waits for a response, checking that the response is checksummed,
		/// for the corresponding parameter 'id'.
		/// 
		/// If this isn't done, the method will return a corruption exception,
		/// or a not supported exception (depends on control flow).
		/// 
		/// However, we then differentiate between the OK, Fail and Bad responses.
		/// </summary>
		/// <param name="data">The data to be transmitted</param>
		/// <param name="required">A bool for whether the link must process this data</param>
		/// <param name="comp">The parameter ID to which we expect the response to be offsetted</param>
		private bool offerRaw(byte[] data, bool required, byte comp) {
			for(int i=0; i<retries; i++) {
				try {
					conn.Write(data,0,data.Length);

                    byte[] bcs = BitConverter.GetBytes(Checksums.CRC16(data));
					conn.Write(bcs,0,bcs.Length);
					conn.Flush();

					this.lastSend = new byte[data.Length + bcs.Length];
					Array.Copy(data, this.lastSend, data.Length);
					Array.Copy(bcs, 0, this.lastSend,data.Length,bcs.Length);

					byte[] r = readNBytes(2);
					// The reply must itself pass its CRC and must echo the offered id in its
					// second byte; otherwise the offer is retried.
					if(Checksums.CRC16(r) == BitConverter.ToUInt16(readNBytes(2),0) && r[1] == comp) {
						switch((Response) r[0]) {
							case Response.OK: {
								return true;
							}
							case Response.Bad: {
								if(required) { throw new NotSupportedException();}
								else return false;
							}
							case Response.Fail: {
								throw new SystemException();
							}
							default: { break; }
						}
					}
				}
				catch(IOException) { }
			}
			
			throw new CorruptionException(Properties.Resources.ChecksumError);
		}

		private bool offerContentRaw(byte c1, byte c2, bool required, byte comp) { return offerRaw( new byte[]{c1,c2}, required, comp); }
		private bool offerDataRaw(byte pid, byte[] data, bool required) { return offerRaw( data, required, pid); }

		/// <summary>
		/// Offers a data packet onto the line. This waits for the
		/// panel's acceptance/checksumming and then transmitts the data,
		/// until it is successful.
		/// </summary>
		/// <param name="packetID">The packet-ID byte</param>
		/// <param name="required">Required or not - no longer needed in latest protocol revision</param>
		/// <param name="pdata">The data to be sent</param>
		protected bool offerData(byte packetID, bool required, byte[] pdata) {
			// Sends the length as a single byte, so data longer than 255 bytes makes
			// Convert.ToByte throw.
			if( this.offerContentRaw(packetID, Convert.ToByte(pdata.Length), required, packetID ) )
				return this.offerDataRaw(packetID, pdata, required);
			else {
				if(required) { throw new CorruptionException( Properties.Resources.ContextNotSupported + " " + Formatters.Hex(packetID) ); }
				else { return false; }
			}
		}

		/// <summary>
		/// Offers a context to the core loop that handles the runtime on Compatibility.exe.
		/// This force-syncs any data waiting in the buffer, if successful. Data transacted
		/// after this must be handled by a bespoke handler.
		/// </summary>
		/// <param name="c">The context to be transferred</param>
		/// <param name="required">Whether the control panel requires the data or not</param>
		/// <returns>success</returns>
		protected bool offerContext(byte c, bool required) {
			if(this.remoteVersion == null) {
				this.Handshake();
			}
			// The second byte 0xff marks this offer as a context rather than a data header.
			return this.offerContentRaw(c,0xff,required,c);
		}

		/// <summary>
		/// Exits out of the current context. A false return value will 
		/// probably signify an error.
		/// </summary>
		/// <param name="c">The context we are in, to be exited from</param>
		protected void exitContext(byte c) {
			// The pair 0xff 0xff leaves the current context; the receive loop answers it with OK
			// and breaks.
			if( !this.offerContentRaw(0xff,0xff, true, 0xff) )
				throw new SystemException();
		}

		/// <summary>
		/// This method sends a response with the specified response,
		/// offsetted by the corresponding parameter or packet to which it is
		/// a response. 
		/// </summary>
		/// <param name="r">The response byte</param>
		/// <param name="offer">The offer to which it is a response</param>
		protected void respondToOffer(Response r, byte offer) {
			byte[] response = new byte[] {(byte) r, offer};
			byte[] responsecs = BitConverter.GetBytes(Checksums.CRC16(response));
			conn.Write(response,0,response.Length);
			conn.Write(responsecs,0,responsecs.Length);
			// Stored for writeResend when the peer asks for a resend.
			this.lastSend = new byte[response.Length + responsecs.Length];
			Array.Copy(response, this.lastSend, response.Length);
			Array.Copy(responsecs, 0, this.lastSend, response.Length, responsecs.Length);
		}

		/// <summary>
		/// Performs the protocol handshake, ensuring that the software
		/// on the other end is the same version, with the same protocol revision,
		/// which allows for versioning of the tool and the protocol
		/// </summary>
		public Version Handshake() {
			this.NewStage(Properties.Resources.ProgHandshaking);
			for(int i=0; i<retries; i++) {
				try {
					// Both sides send OK until the other side echoes it. The version exchange runs
					// even if no OK was seen within the retry limit.
					this.writeResponse(Response.OK);
					if( this.readResponse() == Response.OK ) break;
				}
				catch(TimeoutException) {}
			}

			this.sendVersion();
			this.remoteVersion = this.receiveVersion();

			return this.remoteVersion;
		}

		public void Cancel() {
			this.cancelled = true;
			this.conn.Close();
		}

		private void sendVersion() {
			Version v = Assembly.GetExecutingAssembly().GetName().Version;
			// Each version part must fit in one byte, or Convert.ToByte throws.
			this.writeDataAndVerify( new byte[] { Convert.ToByte(v.Major), Convert.ToByte(v.Minor), Convert.ToByte(v.Revision) } );
		}

		private Version receiveVersion() {
			byte[] data = this.readDataAndVerify(3);

			this.writeResponse(Response.OK);
			

			return new Version((int)data[0], (int)data[1], (int)data[2]);
		}

		/// <summary>
		/// Runs the protocol slave device - Compatibility becomes a sort-of passive
		/// master here - the panel offers up packets, while this class delivers the
		/// packets to respective handler methods.
		/// 
		/// This runs indefinitely, until Compatibility is stopped/idled by the user.
		/// </summary>
		public void RunContextDaemon(Dictionary<byte, Dictionary<byte, handler>> handlers) {
			try {

				for(;;) {
					try {
						if( this.readResponse() == Response.OK ) {
							this.writeResponse(Response.OK);
							break;
						}
					}
					catch(TimeoutException) {}
				}
				// The receive order is the reverse of Handshake (receive, then send) so that the
				// two ends pair up.
				this.remoteVersion = this.receiveVersion();
				this.sendVersion();
			
				for(;;) {

					byte[] offered = this.readOfferAndVerify(2);

					if(offered[0] == 0xff) { this.respondToOffer(ContextTransfer.Response.OK, offered[0]); this.WriteLogEvent("Finished"); break; }
					// 0x7d is the Pardon value; the last block sent is repeated without a new
					// response.
					if(offered[0] == 0x7d) { this.writeResend(); this.WriteLogEvent("Resending"); continue; }
					if( handlers.ContainsKey(offered[0]) ) {
						this.respondToOffer(Response.OK, offered[0]);
						this.WriteLogEvent("Accepted context {0:x2}", offered[0]);
						Dictionary<byte, handler> hnds = handlers [ offered[0] ];
						for(;;) {
							byte[] ofr = this.readOfferAndVerify(2);
							if(ofr[0] == 0xff) { this.respondToOffer(Response.OK, ofr[0]); this.WriteLogEvent("Left context"); break; }
							if( hnds.ContainsKey(ofr[0]) ) {
								this.respondToOffer(Response.OK, ofr[0]);
								this.WriteLogEvent("Accepted data {0:x2} ({1} bytes)",ofr[0],ofr[1]);
								byte[] data = this.readOfferAndVerify(ofr[1]);
								this.WriteLogEvent("Received data {0}", Formatters.HexArray(data));
								try {
									this.UpdateStage(hnds[ofr[0]].Method.Name);
									// The handler's return value becomes the response. Any
									// exception from it is reported to the peer as Fail, and the
									// loop keeps running.
									this.respondToOffer(hnds[ofr[0]] ( data ), ofr[0]);
									this.WriteLogEvent("Processed data");
								}
								catch {
									this.respondToOffer(Response.Fail, ofr[0]);
									this.WriteLogEvent("Failed data");
								}
							}
							else {
								this.respondToOffer(Response.Bad, ofr[0]);
								this.WriteLogEvent("Rejected data {0:x2}",ofr[0]);
							}
						}
					}
					else {
						this.respondToOffer(Response.Bad, offered[0]);
						this.WriteLogEvent("Rejected context {0:x2}",offered[0]);
					}
				}
			}
			catch {
				// Cancel closes the stream, so the resulting read failure is reported as a
				// cancellation instead of an I/O error.
				if(this.cancelled) { throw new OperationCanceledException(); }
				else { throw; }
			}
		}

		protected Stream	 conn;
		protected IDisposable connOwner;

		/// <summary>
		/// The number of retries this class has to try to offer a packet
		/// or any kind of transaction for that matter
		/// </summary>
		private int	 retries = 7;

		/// <summary>
		/// Denotes half of the transaction this class is
		/// playing - remember, panel and Compatibility
		/// are both master AND slave.
		/// </summary>
		private Party		party;

		/// <summary>
		/// The version of the software running on the control panel.
		/// </summary>
		private Version		remoteVersion;

		/// <summary>
		/// Contains the last sent data, in the event
		/// that we want to resend it
		/// </summary>
		private byte[]		lastSend;

	}
}
