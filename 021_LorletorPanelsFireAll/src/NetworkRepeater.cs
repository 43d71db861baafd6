/*
 * Defines a network repeater as a wired panel model with no zones, loops, devices, inputs or
 * outputs, flagged as network-presence only. It keeps the 126-node network size, supplies its own
 * images and description, and is marked as not editable by the site installer.
 */
using System;
using Drawing = System.Drawing;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Panels.Common;
using Lorletor.Devices.Fire;

namespace Lorletor.Panels.FireAll
{
	public class NetworkRepeater : WiredFirePanel, ILorletor
	{
		public const int TYPEID = 11;
		public const int PREVIOUSTYPEID = 254;

		public override int TypeID { get { return TYPEID; } }
		public override string TypeName { get; set; } = Properties.Resources.Repeater;

		/// <summary>
		/// Every capacity limit is zero, unlike any other model here.
		/// </summary>
		public override int MaxZones { get { return 0; } }
		public override int MaxZoneLEDs { get { return 0; } }
		public override int MaxLoops { get { return 0; } }
		public override int MaxLoopDevices { get { return 0; } }
		public override int MaxPreferedLoopDevices { get { return 0; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int ConventionalSounderOutputs { get { return 0; } }

		public override bool SupportFirmware { get { return false; } }
		public override bool SupportLogo { get { return false; } }
		public override bool SupportEventLog { get { return false; } }

		public override Drawing.Image Image16 { get { return Properties.Resources.repeater16; } }
		public override Drawing.Image Image32 { get { return Properties.Resources.repeater32; } }
		public override Drawing.Image Image50 { get { return Properties.Resources.repeater50; } }
		public override Drawing.Image Image64 { get { return Properties.Resources.repeater64; } }

		/// <summary>
		/// Type.EmptyTypes and the None family replace the wired device list, so no device type is
		/// offered.
		/// </summary>
		public override Type[] SupportedDevices { get { return Type.EmptyTypes; } }
		public override string SupportedDevicesFamilyID { get { return "None"; } }

		/// <summary>
		/// These empty input and output lists override the three base inputs and the five wired
		/// default outputs.
		/// </summary>
		public override PanelOutput[] Outputs { get { return new PanelOutput[] { }; } }
		public override PanelInput[] Inputs { get { return new PanelInput[] {}; } }

		/// <summary>
		/// Zone-group and base-address support are off, while the panel-output zone-group switch
		/// keeps its inherited true.
		/// </summary>
		public override bool MaySupportZoneGroups { get { return false; } }
		public override bool MaySupportZoneBaseAddress { get { return false; } }

		public override string TypeDescription { get { return Translations.Format(Properties.Resources.RepeaterDescription); } }
		public override bool IsNetPresenceOnly { get { return true; } }
		public override bool IsEditableBySiteInstaller { get { return false; } }
	}
}
