/*
 * Warns when one of the device's inputs would isolate the device itself, either through its own
 * address or through its zone.
 */
using System;

namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class IsolateDeviceIsolatesItself : CheckDevice
	{
		public IsolateDeviceIsolatesItself(PanelConfig.Device d)
			: base(d)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			foreach (PanelConfig.Device.Input i in device.Inputs.Values)
			{
				// The isolate list is matched against the address for IsolateAddresses and against
				// the zone for IsolateZones. Inputs with other triggers are skipped.
				if (i.Trigger == PanelConfig.TriggerType.IsolateAddresses)
				{
					if (i.IsolateList.Contains(device.Address))
					{
						throw new CheckFailureWarning();
					}
				}
				else
					if (i.Trigger == PanelConfig.TriggerType.IsolateZones)
					{
						if (i.IsolateList.Contains(device.Zone))
						{
							throw new CheckFailureWarning();
						}
					}
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.DeviceIsolatesItself; }
		}
	}
}
