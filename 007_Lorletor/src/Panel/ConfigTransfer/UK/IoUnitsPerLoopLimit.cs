using System;

namespace Lorletor.Panel.ConfigTransfer.UK
{
	/// <summary>
	///		Enforces the 20 io units per loop limit. Loops must not have more than 20 io units
	///		fitted.
	/// </summary>
	public class IoUnitsPerLoopLimit : CheckLoop
	{
		public IoUnitsPerLoopLimit(PanelConfig.Loop l)
			: base(l)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			int count = 0;
			foreach (PanelConfig.Device d in loop.Devices.Values)
			{
				// Only type 0x0B is counted.
				if (d.Type == 0x0B)
				{
					count = count + 1;
				}
			}

			// 21 or more units fail; exactly 20 is allowed.
			if (count > 20)
			{
				throw new CheckFailureError();
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.TooManyIoUnits; }
		}
	}
}
