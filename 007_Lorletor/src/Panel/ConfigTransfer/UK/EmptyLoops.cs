using System;

namespace Lorletor.Panel.ConfigTransfer.UK
{
	/// <summary>
	///		Enforces that there are no empty loops lower in number than loops with devices.
	/// </summary>
	public class EmptyLoops : CheckPanel
	{
		public EmptyLoops(PanelConfig.Panel p) : base(p)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			int localCount = 0;
			byte localMaxLoop = 0;
			foreach (PanelConfig.Loop loop in panel.Loops.Values)
			{
				if (loop.Devices.Count > 0)
				{
					localCount = localCount + 1;
					// Tracks the highest numbered loop that has devices.
					localMaxLoop = Math.Max(localMaxLoop, loop.Number);
				}
			}
			// If loops 1 to N are all used, the highest number equals the count. For example, used
			// loops 1 and 3 give max 3 against count 2, so it fails.
			if (localMaxLoop > localCount)
			{
				throw new CheckFailureError();
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.EmptyLoops; }
        }
	}
}
