/*
 * Errors when any stage of any device output holds more than 16 addresses, so 16 passes and 17
 * fails. It shares the SourceListSize message with PanelOutputSources.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class SourceListSize : CheckDevice
	{
		public SourceListSize(PanelConfig.Device d)
			: base(d)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			foreach (PanelConfig.Device.Output o in device.Outputs.Values)
			{
				foreach (PanelConfig.Device.Output.Stage s in o.Stages)
				{
					if (s.Addresses.Count > 16)
					{
						throw new CheckFailureError();
					}
				}
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.SourceListSize; }
		}
	}
}
