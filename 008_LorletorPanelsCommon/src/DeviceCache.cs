/*
 * Memoises Device instances by base type and type ID in a two-level dictionary that GetDevice
 * fills on demand. Creation always runs with THROW, and the fail action given to the constructor
 * then decides what a failure becomes.
 */
using System;
using System.Collections.Generic;
using Lorletor.Devices.Common;

namespace Lorletor.Panels.Common
{
	public class DeviceCache
	{
		Device.FAILACTION mFailAction;
		Dictionary<Type, Dictionary<int, Device>> mDeviceCache = new Dictionary<Type, Dictionary<int, Device>>();

		public DeviceCache(Device.FAILACTION failAction)
		{
			mFailAction = failAction;
		}

		public Device GetDevice(Type baseType, int typeID)
		{
			Dictionary<int, Device> forType = null;
			Device res = null;
			try
			{
				if(!mDeviceCache.TryGetValue(baseType, out forType))
					mDeviceCache[baseType] = forType = new Dictionary<int, Device>();
				if(!forType.TryGetValue(typeID, out res))
					forType[typeID] = res = Device.sCreate(baseType, typeID, Device.FAILACTION.THROW);
				return res;
			}
			catch
			{
				switch (mFailAction)
				{
					case Device.FAILACTION.NULL:
						return null;
					case Device.FAILACTION.UNKNOWN:
						// forType is normally assigned before creation can throw, so the Unknown
						// device is cached under the ID and later lookups return it without trying
						// again.
						return forType != null ? (forType[typeID] = res = new Lorletor.Devices.Common.Unknown(0, typeID)) : res ?? new Lorletor.Devices.Common.Unknown(0, typeID);
					default:
						throw;
				}
			}
		}
	}
}
