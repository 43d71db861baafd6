/*
 * Defines the two-loop CF2000 wired panel with 32 zone LEDs, no logo or event log, and its
 * zone-group features switched off. Its outputs and devices come from the wired defaults.
 */
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.Panels.FireAll
{
	public class CF2000 : WiredFirePanel, ILorletor
	{
		public const int TYPEID = 6;
		public override int TypeID { get { return TYPEID; } }
		public override string TypeName { get; set; } = Properties.Resources.CF2000;
		public override int MaxZones { get { return 250; } }
		public override int MaxZoneLEDs { get { return 32; } }
		public override int MaxLoops { get { return 2; } }
		public override int MaxLoopDevices { get { return 220; } }
		public override int MaxPreferedLoopDevices { get { return 200; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int ConventionalSounderOutputs { get { return 2; } }

		public override bool SupportFirmware { get { return true; } }
		public override bool SupportLogo { get { return false; } }
		public override bool SupportEventLog { get { return false; } }

		/// <summary>
		/// All three zone-group switches are off here. That includes the panel-output switch, which
		/// the base keeps on, even though the five wired default outputs are still inherited.
		/// </summary>
		public override bool MaySupportZoneGroups { get { return false; } }
		public override bool MaySupportZoneBaseAddress { get { return false; } }
		public override bool EnablePanelOutputZGs { get { return false; } }
	}
}
