/*
 * Immutable record of a device's two identifiers, description, name and class, all set once in the
 * constructor.
 */
using System;

namespace Lorletor.Utils
{
	public class PNPDeviceEntity
	{
		public PNPDeviceEntity(String deviceID, String pnpDeviceID, String desc, String name, string @class)
		{
			this.DeviceID = deviceID;
			this.PnpDeviceID = pnpDeviceID;
			this.Description = desc;
			this.Class = @class;
			this.Name = name;
		}

		public String DeviceID { get; }
		public String PnpDeviceID { get; }
		public String Description { get; }
		public String Name { get; }
		public String Class { get; }
	}
}
