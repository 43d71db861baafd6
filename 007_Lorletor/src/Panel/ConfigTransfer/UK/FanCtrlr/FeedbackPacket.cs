/*
 * Reads and checks the device's answer to one sent frame: a feedback frame with command '0', the
 * echoed command in byte 2 and a status in byte 3. Status 0 returns normally; any other status or
 * a mismatch throws.
 */
using System;
using System.IO.Ports;

namespace Lorletor.Panel.ConfigTransfer.UK.FanCtrlr
{
	class FeedbackPacket : Packet
	{
		const int MAX_RESPONSES = 1;

		public FeedbackPacket(byte cmd, SerialPort port)
		{
			for (int retries = 0; retries++ < MAX_RESPONSES; )
			{
				try
				{
					Read(port);
				}
				catch (Exception_CheckSumError)
				{
					// A bad CRC is forgiven only for a success frame ('0', status 0); other
					// corrupt answers throw InvalidOperationException, which SendPacket does not
					// retry.
					if( payload.Length < 4 || payload[0] != (byte)'0' || payload[3] != 0 )
						throw new System.InvalidOperationException("Checksum error found in feedback frame.");
				}
				if( payload[0] != (byte)'0' )
					throw new System.InvalidOperationException("Frame is not a feedback frame");
				if( payload[2] != cmd)
				{
					if( retries < MAX_RESPONSES )
						continue;
					throw new System.InvalidOperationException("Feedback frame is not for correct commad");
				}
				switch( payload[3] )
				{
					case 0:
						return;
					case 1:
						// Status 1 is the device reporting a checksum error, surfaced as
						// Exception_CheckSumError so SendPacket resends.
						throw new Exception_CheckSumError();
					case 2:
						throw new System.InvalidOperationException("Op error");
					case 3:
						throw new System.InvalidOperationException("Illegal error");
					default:
						throw new Exception("Unknown error");
				}
			}
		}
	}
}
