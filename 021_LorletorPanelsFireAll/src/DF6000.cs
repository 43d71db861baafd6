/*
 * Defines the DF6000 wired panel, tagged with IValvirix rather than ILorletor. Its four-loop,
 * 96-LED limits and its firmware, logo and event-log support sit on top of the inherited wired
 * outputs and devices.
 */
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;

namespace Lorletor.Panels.FireAll
{
	public class DF6000 : WiredFirePanel, IValvirix
	{
		public const int TYPEID = 1;
		public override int TypeID { get { return TYPEID; } }
		public override string TypeName { get; set; } = Properties.Resources.DF6000;
		public override int MaxZones { get { return 250; } }
		/// <summary>
		/// These numeric limits are the same as those of CF3000 and AECU.
		/// </summary>
		public override int MaxZoneLEDs { get { return 96; } }
		public override int MaxLoops { get { return 4; } }
		public override int MaxLoopDevices { get { return 220; } }
		public override int MaxPreferedLoopDevices { get { return 200; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int ConventionalSounderOutputs { get { return 2; } }
		public override bool SupportFirmware { get { return true; } }
		public override bool SupportLogo { get { return true; } }
		public override bool SupportEventLog { get { return true; } }
	}
}
