/*
 * Describes a network-presence-only panel type with ID 255. It reports no zones, loops, devices or
 * conventional sounders, supports no firmware, logo or event log, and a site installer cannot edit
 * it. Panel.sLoadPanelType maps ID 0xff straight to this class, and sLoadPanels yields it first
 * when net presences are included.
 */
using System;
using System.Drawing;
using Lorletor.Devices.Common;
using Lorletor.Panels.Common.XML;
using Lorletor.Utils;

namespace Lorletor.Panels.Common
{
	public class Ec0232 : Panel
	{
		public const int TYPEID = 255;

		public override int TypeID => TYPEID;

		public override int MaxZones => 0;

		public override int MaxZoneLEDs => 0;

		public override int MaxLoops => 0;

		public override int MaxLoopDevices => 0;

		public override int MaxPreferedLoopDevices => 0;

		public override int MaxNetworkSize => 126;

		public override int ConventionalSounderOutputs => 0;

		public override bool SupportFirmware => false;

		public override bool SupportLogo => false;

		public override bool SupportEventLog => false;

		public override Image Image16 => Properties.Resources.eco232_16;

		public override Image Image32 => Properties.Resources.eco232_32;

		public override Image Image50 => Properties.Resources.eco232_50;

		public override Image Image64 => Properties.Resources.eco232_64;

		public override Type DeviceType => typeof(Device);

		public override Type[] SupportedDevices => Type.EmptyTypes;

		public override string SupportedDevicesFamilyID => SUPPORTEDDEVICETYPE_NONE;

		public override string TypeDescription => Properties.Resources.Ec0232Description;

		public override bool IsNetPresenceOnly => true;

		public override bool IsEditableBySiteInstaller => false;

		public override string TypeName { get; set; } = Properties.Resources.Ec0232;

		public Ec0232()
		{
			// The mutator in Panel.sMutator may replace TypeName here, for instance a
			// PanelMutation whose TargetID is 255.
			sMutator.ApplyTo(this);
		}
	}
}
