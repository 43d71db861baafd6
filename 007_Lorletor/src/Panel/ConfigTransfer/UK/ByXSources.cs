/*
 * Warns when any output stage of the device has an empty address list, unless its list type is
 * Global or AnyZone2Devices, which are exempt. deMode is ignored, and the first empty stage found
 * throws.
 */
using System;

namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class ByXSources : CheckDevice
	{
		public ByXSources(PanelConfig.Device d)
			: base(d)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			foreach (PanelConfig.Device.Output o in device.Outputs.Values)
			{
				foreach (PanelConfig.Device.Output.Stage s in o.Stages)
				{
					if
					(
						(s.ListType != PanelConfig.Device.Output.AddressListType.Global)
						&&
						(s.ListType != PanelConfig.Device.Output.AddressListType.AnyZone2Devices)
					)
					{
						// check for empty list size.
						if (s.Addresses.Count < 1)
						{
							throw new CheckFailureWarning();
						}
					}
				}
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.OutputTriggerSources; }
        }
	}
}
