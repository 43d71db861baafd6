/*
 * TCP subclass of NetSocket that adds listening and accepting; each accepted connection becomes a
 * new NetTCP that inherits the listener's timeouts, or SelfAccept turns the listener itself into
 * the connection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Lorletor.Utils
{
	public class NetTCP : NetSocket
	{
		public NetTCP()
			: base()
		{ }

		/// <summary>
		/// Rejects sockets that are not TCP stream sockets.
		/// </summary>
		public NetTCP(Socket sock, STATE state, NetTCP parent)
			: base(sock, state, parent)
		{
			if (sock.SocketType != SocketType.Stream || sock.ProtocolType != ProtocolType.Tcp)
				throw new InvalidOperationException();
		}

		public override void Listen(IPEndPoint ep)
		{
			this.Close();

			try
			{
				this.mNet = this.xCreateSocket(ep.AddressFamily);
				this.mNet.Bind(ep);
				// Backlog of 5 pending connections.
				this.mNet.Listen(5);

				this.State = STATE.LISTENING;
			}
			catch
			{
				this.Close();
				throw;
			}
		}

		public override void Listen(ushort localPort)
		{
			this.Listen(new IPEndPoint(IPAddress.Any, localPort));
		}

		/// <summary>
		/// Returns null when no connection is pending within the BlockTimeMs poll; errors close the
		/// listener.
		/// </summary>
		public NetTCP Accept()
		{
			if (this.State != STATE.LISTENING)
				throw new InvalidOperationException(Lorletor.Utils.Properties.Resources.Net_NotListening);

			try
			{
				if (this.xIsBlocking(true))
					return null;

				Socket con = this.mNet.Accept();
				if (con == null)
					return null;

				return new NetTCP(con, STATE.CONNECTED, this);
			}
			catch
			{
				this.Close();
				throw;
			}
		}

		public bool SelfAccept()
		{
			NetTCP ptcp = this.Accept();
			if (ptcp == null)
				return false;

			// Closes the listening socket, then takes over the accepted one; clearing ptcp's
			// fields keeps that object from closing the socket later.
			this.Close();
			this.mNet = ptcp.mNet;
			this.State = ptcp.State;

			ptcp.mNet = null;
			ptcp.State = STATE.NONE;

			return true;
		}

		protected override Socket xCreateSocket(AddressFamily family)
		{
			return new Socket(family, SocketType.Stream, ProtocolType.Tcp);
		}


	}
}
