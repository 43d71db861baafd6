/*
 * Defines the DF6100 wired panel under IValvirix. Like CF1200 it has two loops and 16 zone LEDs,
 * but it adds logo and event-log support and keeps the full inherited wired outputs.
 */
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;

namespace Lorletor.Panels.FireAll
{
	public class DF6100 : WiredFirePanel, IValvirix
	{
		public const int TYPEID = 5;
		public override int TypeID { get { return TYPEID; } }
		public override string TypeName { get; set; } = Properties.Resources.DF6100;
		public override int MaxZones { get { return 250; } }
		/// <summary>
		/// Sixteen zone LEDs, as on CF1100, CF1200 and RF_Panel, whereas the four-loop IValvirix
		/// model DF6000 has 96.
		/// </summary>
		public override int MaxZoneLEDs { get { return 16; } }
		public override int MaxLoops { get { return 2; } }
		public override int MaxLoopDevices { get { return 220; } }
		public override int MaxPreferedLoopDevices { get { return 200; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int ConventionalSounderOutputs { get { return 2; } }
		public override bool SupportFirmware { get { return true; } }
		public override bool SupportLogo { get { return true; } }
		public override bool SupportEventLog { get { return true; } }
	}
}
