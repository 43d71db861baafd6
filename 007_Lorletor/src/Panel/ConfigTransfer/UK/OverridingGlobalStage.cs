/*
 * Warns when a Global stage of an output would fire no later than another stage of that output and
 * under no stricter condition.
 */
using System.Collections.Generic;

namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class OverridingGlobalStage : CheckDevice
	{
		public OverridingGlobalStage(PanelConfig.Device d)
			: base(d)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			foreach (PanelConfig.Device.Output o in device.Outputs.Values)
			{
				// Global stages are gathered first so that every stage can be paired with each of
				// them.
				List<PanelConfig.Device.Output.Stage> l = new List<PanelConfig.Device.Output.Stage>();
				foreach (PanelConfig.Device.Output.Stage s in o.Stages)
				{
					if (s.ListType == PanelConfig.Device.Output.AddressListType.Global)
					{
						l.Add(s);
					}
				}
				foreach (PanelConfig.Device.Output.Stage s in o.Stages)
				{
					foreach (PanelConfig.Device.Output.Stage g in l)
						if ((s != g) && (g.DelayDuration <= s.DelayDuration))
						{
							// Example: a global g with delay 0, no double knock and no pulsing
							// flags any other stage with delay 30. A double-knock g does not flag
							// a stage s without double knock.
							if ((!g.DoubleKnock) || (s.DoubleKnock))
							{
								if ((!g.Pulsing) || (s.Pulsing))
								{
									throw new CheckFailureWarning();
								}
							}
						}
				}
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.OutputHasGlobalAndNonGlobal; }
		}
	}
}
