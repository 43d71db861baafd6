/*
 * Defines the CF3000 wired panel as a set of fixed capacity and feature values. Everything else,
 * including outputs, inputs, the device list and id conversion, is inherited from the wired and
 * fire panel bases.
 */
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.Panels.FireAll
{
	/// <summary>
	/// Matches DF6000 in every limit and feature. Only TYPEID, name and the ILorletor interface
	/// differ.
	/// </summary>
	public class CF3000 : WiredFirePanel, ILorletor
	{
		public const int TYPEID = 7;
		public override int TypeID { get { return TYPEID; } }
		public override string TypeName { get; set; } = Properties.Resources.CF3000;
		public override int MaxZones { get { return 250; } }
		public override int MaxZoneLEDs { get { return 96; } }
		public override int MaxLoops { get { return 4; } }
		/// <summary>
		/// The 220 and 200 loop-device limits recur in every wired model here except the network
		/// repeater, which has none.
		/// </summary>
		public override int MaxLoopDevices { get { return 220; } }
		public override int MaxPreferedLoopDevices { get { return 200; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int ConventionalSounderOutputs { get { return 2; } }
		public override bool SupportFirmware { get { return true; } }
		public override bool SupportLogo { get { return true; } }
		public override bool SupportEventLog { get { return true; } }
	}
}
