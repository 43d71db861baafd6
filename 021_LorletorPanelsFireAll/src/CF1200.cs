/*
 * Defines the two-loop CF1200 wired panel. It restricts panel outputs to the two sounders and the
 * auxiliary relay and, unlike CF1100, reports no logo or event-log support.
 */
using Lorletor.Panels.Common;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Devices.Fire;

namespace Lorletor.Panels.FireAll
{
	public class CF1200 : WiredFirePanel, ILorletor
	{
		public const int TYPEID = 9;
		public override int TypeID { get { return TYPEID; } }
		public override string TypeName { get; set; } = Properties.Resources.CF1200;
		public override int MaxZones { get { return 250; } }
		public override int MaxZoneLEDs { get { return 16; } }
		public override int MaxLoops { get { return 2; } }
		public override int MaxLoopDevices { get { return 220; } }
		public override int MaxPreferedLoopDevices { get { return 200; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int ConventionalSounderOutputs { get { return 2; } }
		public override bool SupportFirmware { get { return true; } }
		public override bool SupportLogo { get { return false; } }
		public override bool SupportEventLog { get { return false; } }

		// 201801 old panel shows ranges as both zero (no configuration required)
		public override PanelOutput[] Outputs
		{
			get
			{
				// Three outputs, each with UL number 0, dropping FPE and FRE from the wired
				// default. The array is rebuilt on each read.
				return new PanelOutput[]
				{
					new PanelOutput(OUTPUTTYPE.Sounder1, 0),
					new PanelOutput(OUTPUTTYPE.Sounder2, 0),
					new PanelOutput(OUTPUTTYPE.AuxRelay, 0)
				};
			}
		}

		/// <summary>
		/// Matches Outputs type for type and replaces the base's eight-entry list, so brigade,
		/// fault, FPE and FRE outputs are not offered.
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
