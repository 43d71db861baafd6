/*
 * Warns when a double-knock output stage of the device lists exactly one source and its list type
 * is Zones or Devices.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class DoubleKnockSources : CheckDevice
	{
		public DoubleKnockSources(PanelConfig.Device d)
			: base(d)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			foreach (PanelConfig.Device.Output o in device.Outputs.Values)
			{
				foreach (PanelConfig.Device.Output.Stage s in o.Stages)
				{
					// An empty list does not match here. Other list types, such as Global, are not
					// flagged whatever number of addresses they hold.
					if (s.DoubleKnock && s.Addresses.Count == 1)
					{
						if
                        (
							(s.ListType == PanelConfig.Device.Output.AddressListType.Zones)
							||
							(s.ListType == PanelConfig.Device.Output.AddressListType.Devices)
                        )
                        {
							throw new CheckFailureWarning();
						}
					}
				}
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.DoubleKnockSources; }
		}
	}
}
