using System;
using System.Threading;

namespace Lorletor.Panel.ConfigTransfer.UK
{
	/// <summary>
	///		Enforces the sounders per loop limit (60 unless changed). Loops must not have more
	///		sounders fitted than the limit.
	/// </summary>
	public class SoundersPerLoopLimit : CheckLoop
	{
		/// <summary>
		/// Shared by all loops; changing SounderLimit affects every later check.
		/// </summary>
		private static int mSounderLimit = 60;

		public static int SounderLimit
		{
			get { return mSounderLimit; }
			set { Interlocked.Exchange(ref mSounderLimit, value); }
		}

		public static bool SounderLimitModified
		{
			// Reports whether the limit differs from the default of 60.
			get { return (mSounderLimit != 60); }
		}

		public SoundersPerLoopLimit(PanelConfig.Loop l)
			: base(l)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			int count = 0;
			foreach (PanelConfig.Device d in loop.Devices.Values)
			{
				if
				(
					(d.Type == 0x08) // Visual Indicator
					||
					(d.Type == 0x21) // Sounder
					||
					(d.Type == 0x20) // Sounder Visual
					||
					(d.Type == 0x22) // Sounder High
					||
					(d.Type == 0x23) // Sounder Low
					||
					(d.Type == 0x1C) // Mini-Sounder
					||
					(d.Type == 0x1D) // Mini-Sounder Visual
					||
					(d.Type == 0x1E) // Mini-Sounder High
					||
					(d.Type == 0x1F) // Mini-Sounder Low
					||
					(d.Type == 0x24) // C-Tec Sounder (RCP)
				)
                {
					// Every listed type counts as one toward the limit, including visual-only
					// indicators.
					count = count + 1;
				}
			}

			// Exceeding the limit fails; exactly SounderLimit sounders is allowed.
			if (count > SounderLimit)
			{
				throw new CheckFailureError();
			}
		}

		public override string Message
		{
			// The message quotes the current limit, so it matches whatever value was set.
			get { return string.Format(Properties.CheckMessages.TooManySoundersNumber, SounderLimit); }
		}
	}
}
