/*
 * Defines the wireless RF panel: a single loop of up to 250 devices, no inputs, two panel outputs,
 * no conventional sounder outputs, an RF flag and a device list of its own. Zone groups and base
 * addresses are switched off. Device-type id conversion and output info come unchanged from
 * FirePanel.
 */
using System;

using Lorletor.Utils;
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;
using Lorletor.Utils.XML;

namespace Lorletor.Panels.FireAll
{
	/// <summary>
	/// The only wireless model here. It derives from WirelessFirePanel and implements neither
	/// ILorletor nor IValvirix.
	/// </summary>
	public class RF_Panel : WirelessFirePanel
	{
		public const int TYPEID = 10;

		public override int TypeID { get { return TYPEID; } }
		/// <summary>
		/// Unlike the other models, its default name is passed through Translations.Format.
		/// </summary>
		public override string TypeName { get; set; } = Translations.Format(Properties.Resources.RFPanel);
		public override int MaxZones { get { return 250; } }
		public override int MaxZoneLEDs { get { return 16; } }
		public override int MaxLoops { get { return 1; } }
		/// <summary>
		/// Maximum and preferred loop devices are both 250, whereas the wired models use 220 and
		/// 200.
		/// </summary>
		public override int MaxLoopDevices { get { return 250; } }
		public override int MaxPreferedLoopDevices { get { return 250; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int ConventionalSounderOutputs { get { return 0;  } }
		public override bool IsRF { get { return true; } }
		public override bool SupportFirmware { get { return true; } }
		public override bool SupportLogo { get { return true; } }
		public override bool SupportEventLog { get { return true; } }
		public override PanelInput[] Inputs { get { return new PanelInput[] { }; } }
		public override PanelOutput[] Outputs
		{
			get
			{
				// The auxiliary relay comes first, then Sounder1; Sounder2, FPE and FRE are
				// absent.
				return new PanelOutput[]
				{
					new PanelOutput(OUTPUTTYPE.AuxRelay, 0),
					new PanelOutput(OUTPUTTYPE.Sounder1, 0)
				};
			}
		}
		public override Type[] SupportedDevices
		{
			get
			{
				// This is the wired list without GasReleasePanel, plus RFBooster and
				// ReservedDevice at the end, 36 types in all. It is kept here because wireless
				// panels do not inherit the wired list.
				return new Type[]
				{
					// normal devices - can be connected to all panels!
					typeof(OpticalDetector),
					typeof(IonDetector),
					typeof(HeatDetectorA1R),
					typeof(OptoHeatDetector),
					typeof(HeatDetectorBS),
					typeof(HeatDetectorCS),
					typeof(Sounder),
					typeof(ChineseOutput),
					typeof(SounderControlUnit),
					typeof(VoiceAnnunciator),
					typeof(IoUnit),
					typeof(ManualCallPoint),
					typeof(MCIMInput),
					typeof(Repeater),
					typeof(ZoneMonitorUnit),
					typeof(BeamDetector),
					typeof(RFHybridConventional),
					typeof(RFHybridAddressable),
					typeof(ThirdParty_4to20ma),
					typeof(ThirdParty_SP40S),
					typeof(FanController),
					typeof(TechnicalInput),
					typeof(TechnicalTimer),
					typeof(NonFireInput),
					typeof(SupervisorInterface),
					typeof(OptoSounder),
					typeof(OptoHeatSounder),
					typeof(HeatA1RSounder),
					typeof(HeatBSSounder),
					typeof(OptoSounderRF),
					typeof(OptoHeatSounderRF),
					typeof(HeatA1RSounderRF),
					typeof(HeatBSSounderRF),
					typeof(HeatCSSounder),
					typeof(RFBooster),
					typeof(ReservedDevice),
				};
			}
		}

		public override string SupportedDevicesFamilyID { get { return "Fire_RF_Panel"; } }

		/// <summary>
		/// Only these two zone switches are turned off; EnablePanelOutputZGs stays true from the
		/// base.
		/// </summary>
		public override bool MaySupportZoneGroups { get { return false; } }
		public override bool MaySupportZoneBaseAddress { get { return false; } }
	}
}
