/*
 * Wraps a socket in a small state machine for connecting, listening and optional TLS, and offers
 * polling reads and writes. Connecting is split into a Start call, which begins an asynchronous
 * operation, and a Complete call, which waits on its handle. Callers go ConnectStart,
 * ConnectComplete, then optionally ConnectSSLStart and ConnectSSLComplete, or AcceptSSLStart and
 * AcceptSSLComplete on the server side. Recv and Send need STATE.CONNECTED and use ObtainStream,
 * which returns the TLS stream once one exists and the plain network stream otherwise. Failure
 * paths call Close, which returns the object to STATE.NONE; subclasses supply socket creation and
 * listening.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using S = System;
using System.Security.Cryptography.X509Certificates;

namespace Lorletor.Utils
{
	public abstract class NetSocket : IDisposable
	{
		/// <summary>
		/// Thrown by Recv and Send when the peer has closed the connection or the socket is gone;
		/// its message comes from the Net_ConnectionClosed resource.
		/// </summary>
		public class Exception_Closed : Exception
		{
			public Exception_Closed()
				: base(Lorletor.Utils.Properties.Resources.Net_ConnectionClosed)
			{
			}
		}

		public class SSLStartException : Exception
		{
			public X509Certificate RemoteCertificate { get; private set; }

			public SSLStartException(string message, X509Certificate remoteCert)
				: base(message)
			{
				this.RemoteCertificate = remoteCert;
			}
		}

		/// <summary>
		/// Handler asked whether to accept a server certificate that failed validation; returning
		/// true accepts it.
		/// </summary>
		public delegate bool ProcessCertificate(X509Certificate cert);

		public event ProcessCertificate OnValidateCertiticate;

		/// <summary>
		/// Order matters: AssesConnection treats every value from CONNECTED upward except LISTENING
		/// as connected, which covers CONNECTED, SSLCONNECTING and SSLACCEPTING.
		/// </summary>
		public enum STATE
		{
			NONE,
			CONNECTING,
			CONNECTED,
			SSLCONNECTING,
			SSLACCEPTING,
			LISTENING
		}

		/// <summary>
		/// Kept 1000 below Int32.MaxValue so that adding UNDERLYINGTIMEOUTEXTRA for the socket
		/// timeouts cannot overflow.
		/// </summary>
		public const int INFINITE_TIMEOUT = Int32.MaxValue - 1000;
		public const int DEFAULT_TIMEOUT = 30000;

		/// <summary>
		/// Added to the stream timeout when setting socket timeouts (30000 ms becomes 31000 ms),
		/// and also used in xIsBlocking as the millisecond-to-microsecond factor for Poll.
		/// </summary>
		protected const int UNDERLYINGTIMEOUTEXTRA = 1000;

		/// <summary>
		/// Host name or IP text given to ConnectStart; used as the target host for client TLS
		/// authentication and reset to empty by Close.
		/// </summary>
		protected string mNetClientHost = string.Empty;

		protected Socket mNet;
		protected SslStream mSSL;
		/// <summary>
		/// Plain NetworkStream created lazily by ObtainStream; it does not own the socket, so Close
		/// disposes the socket separately.
		/// </summary>
		protected Stream mStream;

		/// <summary>
		/// Pending asynchronous operation handles, non-null only between a Start call and its
		/// successful Complete.
		/// </summary>
		protected IAsyncResult mConnectResult;
		protected IAsyncResult mSSLResult;

		protected bool mSSLStartVerifyRemoteCert = false;

		protected int mTimeOutMS = DEFAULT_TIMEOUT;

		/// <summary>
		/// Subject of the last certificate rejected by xRemoteCertificateValidationCallback, or
		/// null.
		/// </summary>
		protected string mLastBadRemoteCert = null;

		public NetSocket()
		{
			this.State = STATE.NONE;
			this.BlockTimeMs = 0;
		}

		/// <summary>
		/// Wraps an existing socket, such as one returned by an accept, copying the parent's
		/// blocking and timeout settings; assigning TimeOutMS here also pushes the timeout onto the
		/// socket, since mNet is already set.
		/// </summary>
		public NetSocket(Socket sock, STATE state, NetSocket parent)
		{
			this.mNet = sock;
			this.State = state;
			this.BlockTimeMs = 0;

			if (parent != null)
			{
				this.BlockTimeMs = parent.BlockTimeMs;
				this.TimeOutMS = parent.TimeOutMS;
			}
		}

		/// <summary>
		/// Dispose and Close are the same call, so using blocks release the socket, and disposing
		/// after Close is harmless because Close skips null members.
		/// </summary>
		public void Dispose()
		{
			this.Close();
		}

		public abstract void Listen(IPEndPoint ep);

		public abstract void Listen(ushort localPort);

		public IAsyncResult ConnectStart(IPAddress remoteIP, int port)
		{
			return this.xConnectStart(null, remoteIP, port, true);
		}

		public IAsyncResult ConnectStart(String hostOrIP, int port)
		{
			return this.xConnectStart(hostOrIP, null, port, true);
		}

		/// <summary>
		/// Waits without limit, because WaitOne(-1) is an infinite wait.
		/// </summary>
		public void ConnectCompleteBlock()
		{
			this.ConnectComplete(-1);
		}

		/// <summary>
		/// Returns false when the connect has not finished within waitTimeOutMS, leaving the object
		/// in CONNECTING so the call can be repeated, and returns true at once if already
		/// connected. Any failure from EndConnect closes the socket and rethrows.
		/// </summary>
		public bool ConnectComplete(int waitTimeOutMS)
		{
			if (this.State == STATE.CONNECTED)
				return true;

			if (this.State != STATE.CONNECTING || this.mConnectResult == null)
				throw new InvalidOperationException();

			try
			{
				if (!this.mConnectResult.AsyncWaitHandle.WaitOne(waitTimeOutMS))
					return false;

				// Close may have run on another path and nulled the socket while the connect was
				// pending.
				if (this.mNet == null)
					throw new IOException(Lorletor.Utils.Properties.Resources.Net_ConnectionFailed);

				this.mNet.EndConnect(this.mConnectResult);
				this.mConnectResult.AsyncWaitHandle.Close();

				this.State = STATE.CONNECTED;
				this.mConnectResult = null;

				return true;
			}
			catch
			{
				mConnectResult?.AsyncWaitHandle?.Close();
				this.Close();
				throw;
			}
		}

		/// <summary>
		/// Aborts a pending connect by closing the socket; any exception from the following
		/// ConnectCompleteBlock call is ignored.
		/// </summary>
		public void ConnectCancel()
		{
			if (this.State != STATE.CONNECTING || this.mConnectResult == null)
				throw new InvalidOperationException();

			this.Close();

			try
			{
				this.ConnectCompleteBlock();
			}
			catch
			{ }
		}

		/// <summary>
		/// Wraps the current plain stream in an SslStream and starts client authentication against
		/// mNetClientHost, with the remote certificate judged by
		/// xRemoteCertificateValidationCallback according to verifyRemoteCert. ObtainStream must
		/// run before the state becomes SSLCONNECTING, because it requires STATE.CONNECTED.
		/// </summary>
		public virtual IAsyncResult ConnectSSLStart(bool verifyRemoteCert)
		{
			if (this.State != STATE.CONNECTED)
				throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_NotConnected);

			if (this.mSSL != null)
				throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_SSLAlreadyConnected);

			Stream net = this.ObtainStream();

			this.mSSLStartVerifyRemoteCert = verifyRemoteCert;

			this.mLastBadRemoteCert = null;

			// leaveInnerStreamOpen is false, so closing mSSL also closes the NetworkStream beneath
			// it.
			this.mSSL = new SslStream(net, false, this.xRemoteCertificateValidationCallback);
			this.mSSLResult = this.mSSL.BeginAuthenticateAsClient(this.mNetClientHost, null, null);

			this.State = STATE.SSLCONNECTING;

			return this.mSSLResult;
		}

		public virtual void ConnectSSLCompleteBlock()
		{
			this.ConnectSSLComplete(-1);
		}

		/// <summary>
		/// Same waiting contract as ConnectComplete; on success the TLS stream gets the current
		/// TimeOutMS and ObtainStream returns it from then on. Returns true at once when already
		/// connected over TLS.
		/// </summary>
		public virtual bool ConnectSSLComplete(int waitTimeOutMS)
		{
			if (this.State == STATE.CONNECTED && this.mSSL != null)
				return true;

			if (this.State != STATE.SSLCONNECTING || this.mSSLResult == null)
				throw new InvalidOperationException();

			try
			{
				if (!this.mSSLResult.AsyncWaitHandle.WaitOne(waitTimeOutMS))
					return false;

				if (this.mSSL == null)
					throw new IOException(Lorletor.Utils.Properties.Resources.Net_SSLConnectionFailed);

				this.mSSL.EndAuthenticateAsClient(this.mSSLResult);
				this.mSSLResult.AsyncWaitHandle.Close();

				this.mSSL.WriteTimeout = this.TimeOutMS;
				this.mSSL.ReadTimeout = this.TimeOutMS;

				this.State = STATE.CONNECTED;
				this.mSSLResult = null;

				return true;
			}
			catch
			{
				mSSLResult?.AsyncWaitHandle?.Close();
				this.Close();
				throw;
			}
		}

		/// <summary>
		/// Server-side counterpart of ConnectSSLStart: authenticates as server with cert, with no
		/// custom certificate validation callback.
		/// </summary>
		public virtual IAsyncResult AcceptSSLStart(X509Certificate2 cert)
		{
			if (this.State != STATE.CONNECTED)
				throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_NotConnected);

			if (this.mSSL != null)
				throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_SSLAlreadyConnected);

			Stream net = this.ObtainStream();

			this.mSSL = new SslStream(net);
			this.mSSLResult = this.mSSL.BeginAuthenticateAsServer(cert, null, null);

			this.State = STATE.SSLACCEPTING;

			return this.mSSLResult;
		}

		public virtual void AcceptSSLCompleteBlock()
		{
			this.AcceptSSLComplete(-1);
		}

		/// <summary>
		/// Same waiting contract as ConnectSSLComplete, for the server-side handshake.
		/// </summary>
		public virtual bool AcceptSSLComplete(int waitTimeOutMS)
		{
			if (this.State == STATE.CONNECTED && this.mSSL != null)
				return true;

			if (this.State != STATE.SSLACCEPTING || this.mSSLResult == null)
				throw new InvalidOperationException();

			try
			{
				if (!this.mSSLResult.AsyncWaitHandle.WaitOne(waitTimeOutMS))
					return false;

				if (this.mSSL == null)
					throw new IOException(Lorletor.Utils.Properties.Resources.Net_SSLConnectionFailed);

				this.mSSL.EndAuthenticateAsServer(this.mSSLResult);
				this.mSSLResult.AsyncWaitHandle.Close();

				this.mSSL.WriteTimeout = this.TimeOutMS;
				this.mSSL.ReadTimeout = this.TimeOutMS;

				this.State = STATE.CONNECTED;
				this.mSSLResult = null;

				return true;
			}
			catch
			{
				mSSLResult.AsyncWaitHandle.Close();
				this.Close();
				throw;
			}
		}

		/// <summary>
		/// Reads up to size bytes into data at index and returns the count read. A return of 0
		/// means no data arrived in time, either because the poll found nothing or because the read
		/// timed out; a closed peer raises Exception_Closed instead. Any other failure closes the
		/// socket.
		/// </summary>
		public int Recv(byte[] data, int index, int size)
		{
			if (this.State != STATE.CONNECTED)
				throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_NotConnected);

			try
			{
				// With BlockTimeMs 0 this is an immediate check, so Recv returns 0 right away when
				// no data is waiting.
				if (this.xIsBlocking(true))
					return 0;

				Stream ss = this.ObtainStream();
				if (ss == null)
				{
					this.Close();
					throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_NotConnected);
				}

				size = ss.Read(data, index, size);

				// Stream.Read returns 0 only at end of stream, meaning the peer closed the
				// connection.
				if (size == 0)
					throw new NetSocket.Exception_Closed();

				return size;
			}
			catch (IOException e)
			{
				// Timeouts surface as an IOException wrapping a SocketException; these keep the
				// connection open and report 0 bytes.
				SocketException se = e.InnerException as SocketException;
				if (se != null)
				{
					if (se.SocketErrorCode == SocketError.TimedOut
						|| se.SocketErrorCode == SocketError.WouldBlock)
					{
						return 0;
					}
				}

				this.Close();
				throw;
			}
			catch (NetSocket.Exception_Closed)
			{
				this.Close();
				throw;
			}
			catch
			{
				// Read before Close because Close sets mNet to null; if the socket was already
				// disconnected, the error becomes Exception_Closed.
				bool conn = this.mNet.Connected;
				this.Close();

				if (conn)
					throw;
				else
					throw new NetSocket.Exception_Closed();
			}
		}

		/// <summary>
		/// Writes and flushes size bytes and returns size, or returns 0 if the socket was not
		/// writable in time or the write timed out. Errors follow the same close-and-rethrow rules
		/// as Recv.
		/// </summary>
		public int Send(byte[] data, int index, int size)
		{
			if (this.State != STATE.CONNECTED)
				throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_NotConnected);

			try
			{
				if (this.xIsBlocking(false))
					return 0;

				Stream ss = this.ObtainStream();
				if (ss == null)
				{
					this.Close();
					throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_NotConnected);
				}

				ss.Write(data, index, size);
				ss.Flush();

				// A zero-length send is reported as a closed connection.
				if (size == 0)
					throw new NetSocket.Exception_Closed();

				return size;
			}
			catch (IOException e)
			{
				SocketException se = e.InnerException as SocketException;
				if (se != null)
				{
					if (se.SocketErrorCode == SocketError.TimedOut
						|| se.SocketErrorCode == SocketError.WouldBlock)
					{
						return 0;
					}
				}

				this.Close();
				throw;
			}
			catch (NetSocket.Exception_Closed)
			{
				this.Close();
				throw;
			}
			catch
			{
				bool conn = this.mNet.Connected;
				this.Close();

				if (conn)
					throw;
				else
					throw new NetSocket.Exception_Closed();
			}
		}

		/// <summary>
		/// Returns the TLS stream if present, else the plain stream, creating it on first use with
		/// the current timeouts and without ownership of the socket.
		/// </summary>
		public Stream ObtainStream()
		{
			if (this.State != STATE.CONNECTED || this.mNet == null)
				throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_NotConnected);

			Stream ss = this.mSSL;
			if (ss == null)
			{
				ss = this.mStream;
				if (ss == null)
					ss = this.mStream = new NetworkStream(this.mNet, false)
					{
						WriteTimeout = this.TimeOutMS,
						ReadTimeout = this.TimeOutMS
					};
			}

			return ss;
		}

		/// <summary>
		/// Probes the socket without blocking in the connected and handshake states, and shuts it
		/// down and closes it when the socket reports disconnected or the plain stream can no
		/// longer write.
		/// </summary>
		public void AssesConnection()
		{
			if (this.State >= STATE.CONNECTED && this.State != STATE.LISTENING)
			{
				this.xTestSocketNoBlock();
				if (!this.mNet.Connected || (this.mStream != null && !this.mStream.CanWrite))
					this.ShutdownAndClose();
			}
		}

		/// <summary>
		/// Each member is disposed in its own try, so one failure does not stop the rest, in the
		/// order TLS stream, plain stream, socket. Connection fields and state are then reset,
		/// while the timeouts, BlockTimeMs and mLastBadRemoteCert are kept.
		/// </summary>
		public void Close()
		{
			try
			{
				this.mSSL?.Close();
			}
			catch
			{ }

			try
			{
				this.mStream?.Close();
			}
			catch
			{ }

			try
			{
				this.mNet?.Close();
			}
			catch
			{ }

			this.mSSL = null;
			this.mStream = null;

			this.mNet = null;
			this.State = STATE.NONE;

			this.mNetClientHost = string.Empty;

			this.mConnectResult = null;
			this.mSSLResult = null;
			this.mSSLStartVerifyRemoteCert = false;
		}

		/// <summary>
		/// Shuts down both directions only while CONNECTED; errors are ignored and the socket stays
		/// open.
		/// </summary>
		public void Shutdown()
		{
			try
			{
				if (this.mNet != null && this.IsConnected)
					this.mNet.Shutdown(SocketShutdown.Both);
			}
			catch
			{ }
		}

		/// <summary>
		/// Shutdown followed by Close, with all errors ignored.
		/// </summary>
		public void ShutdownAndClose()
		{
			try
			{
				if (this.mNet != null)
				{
					if (this.IsConnected)
						this.mNet.Shutdown(SocketShutdown.Both);

					this.Close();
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Throws if a connect is already pending, otherwise closes any previous connection,
		/// creates a socket and begins an asynchronous connect. With remoteIP the socket uses that
		/// address family; with a host name it is always IPv4 (InterNetwork).
		/// </summary>
		protected IAsyncResult xConnectStart(String remoteHost, IPAddress remoteIP, int port, bool recordClientHost)
		{
			if (this.IsConnecting)
				throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Gen_ActionAlreadyProcessing);

			this.Close();
			try
			{
				if (remoteIP != null)
				{
					this.mNet = this.xCreateSocket(remoteIP.AddressFamily);
					this.mConnectResult = this.mNet.BeginConnect(remoteIP, port, null, null);

					if (recordClientHost)
						this.mNetClientHost = remoteIP.ToString();
				}
				else
				{
					this.mNet = this.xCreateSocket(AddressFamily.InterNetwork);
					this.mConnectResult = this.mNet.BeginConnect(remoteHost, port, null, null);

					if (recordClientHost)
						this.mNetClientHost = remoteHost;
				}

				// Socket-level timeouts are 1000 ms above TimeOutMS, matching the TimeOutMS
				// setter.
				this.mNet.SendTimeout = this.mNet.ReceiveTimeout = this.mTimeOutMS + UNDERLYINGTIMEOUTEXTRA; 
				this.State = STATE.CONNECTING;

				return this.mConnectResult;
			}
			catch
			{
				this.Close();
				throw;
			}
		}

		/// <summary>
		/// Polls for readability (recvMode true) or writability and returns true when the socket is
		/// not ready. Poll takes microseconds, so the wait of min(BlockTimeMs, TimeOutMS) ms is
		/// multiplied by 1000. Example: BlockTimeMs 5000 with TimeOutMS 2000 waits 2,000,000 µs,
		/// and if the socket is still not ready the wait was cut short by the timeout, so
		/// TimeoutException is thrown.
		/// </summary>
		protected bool xIsBlocking(bool recvMode)
		{
			bool blocking = !this.mNet.Poll(System.Math.Min(this.BlockTimeMs, this.TimeOutMS) * UNDERLYINGTIMEOUTEXTRA, (recvMode) ? SelectMode.SelectRead : SelectMode.SelectWrite);
			if (blocking && this.TimeOutMS < this.BlockTimeMs)
				throw new TimeoutException();
			return blocking;
		}

		/// <summary>
		/// Polls briefly (500 µs) for read and write only to surface socket errors; timeouts are
		/// ignored and any other error closes the object.
		/// </summary>
		protected void xTestSocketNoBlock()
		{
			try
			{
				this.mNet.Poll(500, SelectMode.SelectRead);
				this.mNet.Poll(500, SelectMode.SelectWrite);
			}
			catch (IOException e)
			{
				SocketException se = e.InnerException as SocketException;
				if (se != null)
				{
					if (se.SocketErrorCode == SocketError.TimedOut
						|| se.SocketErrorCode == SocketError.WouldBlock)
					{
						return;
					}
				}

				this.Close();
			}
			catch
			{
				this.Close();
			}
		}

		/// <summary>
		/// With verification on, any policy error rejects the certificate unless an
		/// OnValidateCertiticate handler accepts it, and the rejected subject is recorded in
		/// mLastBadRemoteCert. With verification off, only a missing server certificate is
		/// rejected.
		/// </summary>
		protected bool xRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			mLastBadRemoteCert = null;

			if (mSSLStartVerifyRemoteCert)
			{
				if (sslPolicyErrors != SslPolicyErrors.None)
				{
					if (this.OnValidateCertiticate != null
						&& this.OnValidateCertiticate(certificate))
					{
						return true;
					}

					mLastBadRemoteCert = certificate.Subject;
					return false;
				}

				return true;
			}
			else if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateNotAvailable)
			{
				mLastBadRemoteCert = certificate.Subject;
				return false;
			}
			else
				return true;

		}

		/// <summary>
		/// Subclasses choose the socket and protocol type for the given address family.
		/// </summary>
		protected abstract Socket xCreateSocket(AddressFamily family);

		public STATE State { get; protected set; }
		public int BlockTimeMs { get; set; }
		/// <summary>
		/// Negative values are clamped to 0; the value is pushed to whichever streams exist and to
		/// the socket with 1000 ms added.
		/// </summary>
		public int TimeOutMS
		{
			get { return this.mTimeOutMS; }
			set
			{
				this.mTimeOutMS = value;

				if (this.mTimeOutMS < 0)
					this.mTimeOutMS = 0;

				if (this.mStream != null)
					this.mStream.ReadTimeout = this.mStream.WriteTimeout = this.mTimeOutMS;

				if (this.mSSL != null)
					this.mSSL.ReadTimeout = this.mSSL.WriteTimeout = this.mTimeOutMS;

				if (this.mNet != null)
					this.mNet.SendTimeout = this.mNet.ReceiveTimeout = this.mTimeOutMS + UNDERLYINGTIMEOUTEXTRA; 
			}
		}

		public bool IsConnecting { get { return this.State == STATE.CONNECTING; } }
		public bool IsSSLConnecting { get { return this.State == STATE.SSLCONNECTING; } }
		public bool IsSSLAccepting { get { return this.State == STATE.SSLACCEPTING; } }
		public bool IsConnected { get { return this.State == STATE.CONNECTED; } }
		/// <summary>
		/// True only after a TLS handshake has completed.
		/// </summary>
		public bool IsSSL { get { return this.State == STATE.CONNECTED && this.mSSL != null; } }
		public bool IsListening { get { return this.State == STATE.LISTENING; } }
		public bool IsActive { get { return !(this.State == STATE.NONE); } }

		/// <summary>
		/// The port is cast through ushort; without a socket, the endpoint properties report
		/// IPAddress.Any and port 0.
		/// </summary>
		public virtual int RemotePort { get { return this.mNet == null ? 0 : (ushort)((IPEndPoint)this.mNet.RemoteEndPoint).Port; } }
		public virtual int LocalPort { get { return this.mNet == null ? 0 : (ushort)((IPEndPoint)this.mNet.LocalEndPoint).Port; } }
		public virtual IPAddress RemoteIP { get { return this.mNet == null ? IPAddress.Any : ((IPEndPoint)this.mNet.RemoteEndPoint).Address; } }
		public virtual IPAddress LocalIP { get { return this.mNet == null ? IPAddress.Any : ((IPEndPoint)this.mNet.LocalEndPoint).Address; } }
		public virtual IPEndPoint RemoteIPEndPoint { get { return this.mNet == null ? new IPEndPoint(IPAddress.Any, 0) : (IPEndPoint)this.mNet.RemoteEndPoint; } }
		public virtual IPEndPoint LocalIPEndPoint { get { return this.mNet == null ? new IPEndPoint(IPAddress.Any, 0) : (IPEndPoint)this.mNet.LocalEndPoint; } }


		public bool IsLocalConnection { get { return this.mNet == null ? false : this.RemoteIP.Equals(this.LocalIP); } }
		public string LastBadRemoteCertificate { get { return this.mLastBadRemoteCert; } }
	}
}
