/*
 * Provides the shared base for every fire panel model here: output and input type catalogues,
 * per-output configuration data in a static table, localized output names, default delay and pulse
 * limits, and a device-type id shift for data exchanged with a panel. Models override the virtual
 * limits and lists, and each list builds a new array on every read. WiredFirePanel adds the common
 * device list and five default outputs, while WirelessFirePanel adds only its description. A
 * PanelOutput's numeric type is its key into the static table through sGetInfo.
 */
using System;
using System.Collections.Generic;
using System.Resources;

using Lorletor.Utils;
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;

namespace Lorletor.Panels.FireAll
{
	// can be shared between Wired and Wireless panels if it remains
	// not providing Logo and EventLog functionality.

	public abstract class FirePanel : Panel
	{
		public override Type DeviceType { get { return typeof(FireDevice); } }

		/// <summary>
		/// The numeric values double as keys into the output info table, where they are cast to
		/// int. Values 4–6 are not used here and are the INPUTTYPE values instead. The two UL types
		/// start at ULTYPERANGE.
		/// </summary>
		public enum OUTPUTTYPE
		{
			FPE = 1,
			FRE = 2,
			AuxRelay = 3,
			FireBrigade1 = 7,
			FireBrigade2 = 8,
			FaultRelay = 9,
			Sounder1 = 10,
			Sounder2 = 11,
			ULNAC = 0xFF0000,
			ULRelay = 0xFF0001,
		};

		public virtual PanelInput[] Inputs
		{
			get
			{
				return new PanelInput[] {
					new PanelInput(INPUTTYPE.Input1),
					new PanelInput(INPUTTYPE.Input2),
					new PanelInput(INPUTTYPE.Input3)
				};
			}
		}

		/// <summary>
		/// Defaults to all eight non-UL output types; ULNAC and ULRelay are not included.
		/// </summary>
		public virtual OUTPUTTYPE[] SupportedOutputs
		{
			get
			{
				return new OUTPUTTYPE[]
				{
					OUTPUTTYPE.Sounder1,
					OUTPUTTYPE.Sounder2,
					OUTPUTTYPE.FPE,
					OUTPUTTYPE.FRE,
					OUTPUTTYPE.AuxRelay,
					OUTPUTTYPE.FireBrigade1,
					OUTPUTTYPE.FireBrigade2,
					OUTPUTTYPE.FaultRelay
				};
			}
		}

		/// <summary>
		/// The default of 15 minutes in one-minute steps gives 15 delay steps; CF8000 overrides
		/// both values.
		/// </summary>
		public virtual TimeSpan DelayMax { get { return new TimeSpan(0, 15, 0); } }

		public virtual TimeSpan DelayGranularity { get { return new TimeSpan(0, 1, 0); } }

		public virtual string DelayFormatString { get { return Properties.Resources.DelayFormatString; } }

		public virtual int PulseWidthMin { get { return 1; } }

		public virtual int PulseWidthMax { get { return 15; } }

		public virtual int PulseWidthOnDefault { get { return 3; } }
		public virtual int PulseWidthOffDefault { get { return 3; } }

		public virtual bool MaySupportZoneGroups { get { return true; } }
		public virtual bool MaySupportZoneBaseAddress { get { return true; } }

		/// <summary>
		/// set to false for panels that are zone-only (no panel outputs).
		/// </summary>
		public virtual bool EnablePanelOutputZGs { get { return true; } }

		/// <summary>
		/// Equals ULNAC's value, so a type at or above this constant is one of the two UL types in
		/// the enum.
		/// </summary>
		public const int ULTYPERANGE = 0xFF0000;

		public class PanelOutput
		{
			public readonly OUTPUTTYPE Type;
			public readonly int ULNumber;

			public PanelOutput(OUTPUTTYPE type, int ulNumber)
			{
				Type = type;
				ULNumber = ulNumber;
			}

			/// <summary>
			/// Looks up by the enum's numeric value and returns the shared table instance, or null
			/// if there is none. Changing its fields therefore changes them for every caller.
			/// </summary>
			public PanelOutputInfo CreateInfo()
			{
				return FirePanel.sGetInfo((int)Type);
			}
		}

		public static string sToString(OUTPUTTYPE value, int ulNumber)
		{
			return string.Format(Properties.Resources.TextSpaceText, sToString(value), ulNumber);
		}

		public static string sToString(OUTPUTTYPE value)
		{
			// Sounder and brigade names are built from a shared word plus 1 or 2. FaultRelay and
			// any unlisted value fall to the default case and give an empty string.
			switch (value)
			{
				case OUTPUTTYPE.AuxRelay: return Properties.Resources.AuxRelay;
				case OUTPUTTYPE.FPE: return Properties.Resources.FPE;
				case OUTPUTTYPE.FRE: return Properties.Resources.FRE;
				case OUTPUTTYPE.ULNAC: return Properties.Resources.NAC;
				case OUTPUTTYPE.ULRelay: return Properties.Resources.Relay;
				case OUTPUTTYPE.Sounder1: return string.Format(Properties.Resources.TextSpaceText, Properties.Resources.Sounder, 1);
				case OUTPUTTYPE.Sounder2: return string.Format(Properties.Resources.TextSpaceText, Properties.Resources.Sounder, 2);
				case OUTPUTTYPE.FireBrigade1: return string.Format(Properties.Resources.TextSpaceText, Properties.Resources.Brigade, 1);
				case OUTPUTTYPE.FireBrigade2: return string.Format(Properties.Resources.TextSpaceText, Properties.Resources.Brigade, 2);
				default: return string.Empty;
			}
		}

		public enum INPUTTYPE
		{
			Input1 = 4,
			Input2 = 5,
			Input3 = 6,
		}

		public class PanelInput
		{
			public readonly INPUTTYPE Type;

			public PanelInput(INPUTTYPE type)
			{
				Type = type;
			}
		}

		/// <summary>
		/// ConfigIndex orders the configurable outputs, running from Sounder1 at 0 to ULRelay at 6.
		/// </summary>
		public class PanelOutputInfo
		{
			public bool Configurable = true;
			public int ConfigIndex;

			public bool SupportsPulsing;
			public bool SupportsDependencyTypeC;
			public bool SupportsDKGlobal;

			public PanelOutputInfo(bool configurable, int configIndex, bool supportsPulsing, bool supportsDepTypC, bool supportsDKGlobal)
			{
				Configurable = configurable;
				ConfigIndex = configIndex;
				SupportsPulsing = supportsPulsing;
				SupportsDependencyTypeC = supportsDepTypC;
				SupportsDKGlobal = supportsDKGlobal;
			}
		}

		public abstract PanelOutput[] Outputs { get; }

		/// <summary>
		/// Filled once by the static constructor and keyed by the OUTPUTTYPE value cast to int.
		/// </summary>
		private static Dictionary<int, PanelOutputInfo> msOutputInfo = new Dictionary<int, PanelOutputInfo>();
		/// <summary>
		/// Returns null for any type with no entry, for example an INPUTTYPE value such as 4.
		/// </summary>
		public static PanelOutputInfo sGetInfo(int type)
		{
			PanelOutputInfo value;
			if (msOutputInfo.TryGetValue(type, out value))
				return value;
			return null;
		}
		/// <summary>
		/// Shifts PC ids 32–35 down by four to 28–31, so 34 becomes 30; every other id passes
		/// through unchanged.
		/// </summary>
		public override int ConvertDevTypeIdForSendToPanel(int pcDeviceTypeId)
		{
			if (pcDeviceTypeId >= 32 && pcDeviceTypeId <= 35)
				return pcDeviceTypeId - 4;

			return pcDeviceTypeId;
		}
		/// <summary>
		/// The inverse of the send shift: ids 28–31 go up by four, so 30 comes back as 34. A PC id
		/// in 32–35 therefore survives a round trip.
		/// </summary>
		public override int ConvertDevTypeIdForRetrFromPanel(int panelDeviceTypeId)
		{
			if (panelDeviceTypeId >= 28 && panelDeviceTypeId <= 31)
				return panelDeviceTypeId + 4;

			return panelDeviceTypeId;
		}

		static FirePanel()
		{
			// Brigade and fault outputs are non-configurable with index 0. Only the two sounders
			// support pulsing and the DK global option, and only the two UL types lack dependency
			// type C.
			msOutputInfo[1] = new PanelOutputInfo(true, 2, false, true, false);			// FPE
			msOutputInfo[2] = new PanelOutputInfo(true, 3, false, true, false);			// FRE
			msOutputInfo[3] = new PanelOutputInfo(true, 4, false, true, false);			// AuxRelay
			msOutputInfo[7] = new PanelOutputInfo(false, 0, false, true, false);		// FBrig1
			msOutputInfo[8] = new PanelOutputInfo(false, 0, false, true, false);		// FBrig2
			msOutputInfo[9] = new PanelOutputInfo(false, 0, false, true, false);		// Fault
			msOutputInfo[10] = new PanelOutputInfo(true, 0, true, true, true);		// Sounder1
			msOutputInfo[11] = new PanelOutputInfo(true, 1, true, true, true);		// Sounder2
			msOutputInfo[0xFF0000] = new PanelOutputInfo(true, 5, false, false, false);	// ULNAC
			msOutputInfo[0xFF0001] = new PanelOutputInfo(true, 6, false, false, false);	// ULRelay
		}

		public FirePanel()
		{
			// Runs during every panel's construction, after the derived class's field and
			// auto-property initializers (such as TypeName) but before its constructor body.
			// Virtual calls made here already reach the derived overrides.
			sMutator.ApplyTo(this);
		}

		public static ResourceManager sLoadResources()
		{
			return new ResourceManager(
				"Lorletor.Panels.FireAll.Properties.Resources",
				typeof(Properties.Resources).Assembly);
		}
	}

	/// <summary>
	/// base class for all wired Fire Panels, does not include Wireless.
	/// </summary>
	public abstract class WiredFirePanel : FirePanel
	{
		/// <summary>
		/// The device types any wired model accepts unless it overrides this list, as AECU, CF8000
		/// and NetworkRepeater do.
		/// </summary>
		public override Type[] SupportedDevices
		{
			get
			{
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
					typeof(GasReleasePanel),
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
					typeof(HeatCSSounder)
				};
			}
		}
		public override string SupportedDevicesFamilyID { get { return "Fire_Default"; } }

		/// <summary>
		/// The default wired outputs are the two sounders, FPE, FRE and the auxiliary relay, each
		/// with UL number 0.
		/// </summary>
		public override PanelOutput[] Outputs
		{
			get
			{
				return new PanelOutput[]
				{
					new PanelOutput(OUTPUTTYPE.Sounder1, 0),
					new PanelOutput(OUTPUTTYPE.Sounder2, 0),
					new PanelOutput(OUTPUTTYPE.FPE, 0),
					new PanelOutput(OUTPUTTYPE.FRE, 0),
					new PanelOutput(OUTPUTTYPE.AuxRelay, 0)
				};
			}
		}
		public override string TypeDescription { get { return Translations.Format(Properties.Resources.WiredDescription); } }
	}

	/// <summary>
	/// Leaves Outputs abstract, so each wireless model, such as RF_Panel, supplies its own.
	/// </summary>
	public abstract class WirelessFirePanel : FirePanel
	{
		public override string TypeDescription { get { return Translations.Format(Properties.Resources.WirelessDescription); } }
	}
}
