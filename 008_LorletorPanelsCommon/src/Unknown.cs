/*
 * Placeholder panel for a type ID that could not be resolved. It keeps the given ID, reports no
 * zones, loops or supported devices, and shows no-entry images. Panel.sLoadPanel and
 * PanelDeviceCache return it under FAILACTION.UNKNOWN, and PanelDeviceCache.GetDevice gives no
 * real devices for it.
 */
using System;
using System.Drawing;
using Lorletor.Devices.Common;

namespace Lorletor.Panels.Common
{
	public class Unknown : Panel
	{
		private readonly int mTypeID;

		public override Type DeviceType => typeof(Device);

		public override int TypeID => mTypeID;

		public override string TypeName { get; set; } = Properties.Resources.Unknown;

		public override string TypeDescription => Properties.Resources.Unknown;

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

		public override Type[] SupportedDevices => Type.EmptyTypes;

		public override string SupportedDevicesFamilyID => SUPPORTEDDEVICETYPE_NONE;

		public override Image Image16 => Properties.Resources.noentry16;

		public override Image Image32 => Properties.Resources.noentry32;

		/// <summary>
		/// Image50 is not overridden, so at that size the base class's generic panel image is
		/// shown.
		/// </summary>
		public override Image Image64 => Properties.Resources.noentry64;

		/// <summary>
		/// Reflection uses this parameterless form, which gives TypeID 0.
		/// </summary>
		public Unknown() : this(0) {}

		public Unknown(int typeID)
		{
			mTypeID = typeID;
			// The mutator may rename it, for example a PanelMutation whose TargetID equals this
			// ID.
			sMutator.ApplyTo(this);
		}
	}
}
