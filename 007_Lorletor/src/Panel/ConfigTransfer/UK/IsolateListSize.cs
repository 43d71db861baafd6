/*
 * Errors when any isolating input of the device has an isolate list outside 1 to 8 entries.
 */
using System;

namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class IsolateListSize : CheckDevice
	{
		public IsolateListSize(PanelConfig.Device d) : base(d)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			foreach (PanelConfig.Device.Input i in device.Inputs.Values)
			{
				if (
                       (i.Trigger == PanelConfig.TriggerType.IsolateAddresses)
                       ||
                       (i.Trigger == PanelConfig.TriggerType.IsolateZones)
				   )
                {
					// Only IsolateAddresses and IsolateZones triggers reach here. A list of 0 or 9
					// entries throws; 1 through 8 pass.
					if ((i.IsolateList.Count <= 0) || (i.IsolateList.Count > 8))
					{
						throw new CheckFailureError();
					}
				}
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.IsolateListEmptyOrBig; }
		}
	}
}
