/*
 * Memoises panels by base type and type ID, and devices by panel object and device type ID, so
 * repeated lookups reuse the same instances. Both lookups create with THROW, and the constructor's
 * fail action turns a failure into null, a cached Unknown placeholder or a rethrow. Panel does not
 * override equality, so a panel from GetPanel shares one device cache across calls, while a
 * separately built panel of the same type gets its own cache.
 */
using System;
using System.Collections.Generic;
using Lorletor.Devices.Common;

namespace Lorletor.Panels.Common
{
	public class PanelDeviceCache
	{
		Device.FAILACTION mFailAction;
		Dictionary<Type, Dictionary<int, Panel>> mPanelCache = new Dictionary<Type, Dictionary<int, Panel>>();
		Dictionary<Panel, Dictionary<int, Device>> mDeviceCache = new Dictionary<Panel, Dictionary<int, Device>>();

		public PanelDeviceCache(Device.FAILACTION failAction)
		{
			mFailAction = failAction;
		}

		public Panel GetPanel(Type baseType, int typeID)
		{
			Dictionary<int, Panel> forBaseType = null;
			Panel res = null;
			try
			{
				if(!mPanelCache.TryGetValue(baseType, out forBaseType))
					mPanelCache[baseType] = forBaseType = new Dictionary<int, Panel>();
				if(!forBaseType.TryGetValue(typeID, out res))
					forBaseType[typeID] = res = Panel.sLoadPanel(baseType, typeID, Device.FAILACTION.THROW);
				return res;
			}
			catch
			{
				switch (mFailAction)
				{
					case Device.FAILACTION.NULL:
						return null;
					case Device.FAILACTION.UNKNOWN:
						return forBaseType != null ? (forBaseType[typeID] = res = new Unknown(typeID)) : new Unknown(typeID);
					default:
						throw;
				}
			}
		}

		public Device GetDevice(Panel panel, int typeID)
		{
			// An Unknown panel offers only the base Device type, so no creation is tried and the
			// fail action applies at once. With THROW this raises Exception_UnknownDevice.
			if(panel is Unknown)
			{
				switch (mFailAction)
				{
					case Device.FAILACTION.NULL:
						return null;
					case Device.FAILACTION.UNKNOWN:
						return new Lorletor.Devices.Common.Unknown(0, typeID);
					default:
						throw new Device.Exception_UnknownDevice(null);
				}
			}

			Dictionary<int, Device> forType = null;
			Device res = null;
			try
			{
				if(!mDeviceCache.TryGetValue(panel, out forType))
					mDeviceCache[panel] = forType = new Dictionary<int, Device>();
				if(!forType.TryGetValue(typeID, out res))
					forType[typeID] = res = Device.sCreate(panel.DeviceType, typeID, Device.FAILACTION.THROW);
				return res;
			}
			catch
			{
				switch (mFailAction)
				{
					case Device.FAILACTION.NULL:
						return null;
					case Device.FAILACTION.UNKNOWN:
						return forType != null ? (forType[typeID] = res = new Lorletor.Devices.Common.Unknown(0, typeID)) : res ?? new Lorletor.Devices.Common.Unknown(0, typeID);
					default:
						throw;
				}
			}
		}
	}
}
