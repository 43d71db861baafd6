/*
 * Defines the single-loop CF1100 wired panel. It keeps the inherited wired device list but narrows
 * the panel outputs to the two sounders and the auxiliary relay.
 */
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Panels.Common;
using Lorletor.Devices.Fire;

namespace Lorletor.Panels.FireAll
{
	public class CF1100 : WiredFirePanel, ILorletor
	{
		public const int TYPEID = 8;
		public override int TypeID { get { return TYPEID; } }
		public override string TypeName { get; set; } = Properties.Resources.CF1100;
		public override int MaxZones { get { return 250; } }
		public override int MaxZoneLEDs { get { return 16; } }
		public override int MaxLoops { get { return 1; } }
		public override int MaxLoopDevices { get { return 220; } }
		public override int MaxPreferedLoopDevices { get { return 200; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int ConventionalSounderOutputs { get { return 2; } }
		public override bool SupportFirmware { get { return true; } }
		public override bool SupportLogo { get { return true; } }
		public override bool SupportEventLog { get { return true; } }

		// 201801 old panel shows ranges as both zero (no configuration required)
		public override PanelOutput[] Outputs
		{
			get
			{
				// Drops FPE and FRE from the five wired default outputs. A fresh array is built on
				// each read, so callers may alter it without affecting the panel.
				return new PanelOutput[]
				{
					new PanelOutput(OUTPUTTYPE.Sounder1, 0),
					new PanelOutput(OUTPUTTYPE.Sounder2, 0),
					new PanelOutput(OUTPUTTYPE.AuxRelay, 0)
				};
			}
		}

		/// <summary>
		/// Lists the same three types as Outputs and replaces the eight-type base list, so FPE,
		/// FRE, brigade and fault outputs are not offered.
		/// </summary>
		public override OUTPUTTYPE[] SupportedOutputs
		{
			get
			{
				return new OUTPUTTYPE[]
				{
					OUTPUTTYPE.Sounder1,
					OUTPUTTYPE.Sounder2,
					OUTPUTTYPE.AuxRelay
				};
			}
		}
	}
}
