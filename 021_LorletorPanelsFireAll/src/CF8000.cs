/*
 * Defines the eight-loop CF8000 wired panel, which departs most from the defaults. It has no panel
 * outputs, an empty device list of its own, 20-character text limits, GB2312 text encoding, and
 * shorter, finer output delays.
 */
using System;
using System.Text;

using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Panels.Common;
using Lorletor.Devices.Fire;

namespace Lorletor.Panels.FireAll
{
	public class CF8000 : WiredFirePanel, ILorletor
	{
		public const int TYPEID = 12;
		public override int TypeID { get { return TYPEID; } }
		public override string TypeName { get; set; } = Properties.Resources.CF8000;
		public override int MaxZones { get { return 250; } }
		public override int MaxZoneLEDs { get { return 250; } }
		public override int MaxLoops { get { return 8; } }
		public override int MaxLoopDevices { get { return 220; } }
		public override int MaxPreferedLoopDevices { get { return 200; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int MaxDeviceTextLength { get { return 20; } }
		public override int MaxPanelTextLength { get { return 20; } }
		public override int MaxZoneTextLength { get { return 20; } }
		public override int ConventionalSounderOutputs { get { return 2; } }
		public override bool SupportFirmware { get { return true; } }
		public override bool SupportLogo { get { return false; } }
		public override bool SupportEventLog { get { return false; } }
		public override bool SupportIFC { get { return true; } }

		public override PanelOutput[] Outputs
		{
			get
			{
				// Empty, unlike the five wired default outputs, so no panel output entries are
				// listed for this model.
				return new PanelOutput[]
				{
				};
			}
		}

		public override bool DefaultMemberOfGlobalZones { get { return false; } }

		/// <summary>
		/// A three-minute ceiling in 10-second steps gives 18 delay steps (180 / 10), against the
		/// base's 15 one-minute steps.
		/// </summary>
		public override TimeSpan DelayMax { get { return new TimeSpan(0, 3, 0); } }
		public override TimeSpan DelayGranularity { get { return new TimeSpan(0, 0, 10); } }
		/// <summary>
		/// Only the maximum is lowered, so the pulse width range becomes 1 to 10. The on and off
		/// defaults of 3 still come from the base.
		/// </summary>
		public override int PulseWidthMax { get { return 10; } }
		public override string DelayFormatString { get { return Properties.Resources.DelayFormatStringCF8100; } }

		/// <summary>
		/// Resolves the GB2312 code page by name on every call.
		/// </summary>
		public override Encoding PreferredEncoding()
		{
			return Encoding.GetEncoding("gb2312");
		}

		public override bool AllowAnyAllocatedDevice { get { return true; } }

		/// <summary>
		/// An empty list that replaces the wired devices entirely, paired with this model's own
		/// Fire_CF8000 family id.
		/// </summary>
		public override Type[] SupportedDevices { get { return new Type[] { }; } }
		public override string SupportedDevicesFamilyID { get { return "Fire_CF8000"; } }
	}
}
