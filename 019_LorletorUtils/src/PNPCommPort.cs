/*
 * Pairs a port name with the device entity it belongs to, both read-only.
 */
using System;

namespace Lorletor.Utils
{
	public class PNPCommPort
	{


		public PNPCommPort(String name, PNPDeviceEntity ent)
		{
			this.Device = ent;
			this.Name = name;
		}

		public PNPDeviceEntity Device { get; }
		public String Name { get; }
	}
}
