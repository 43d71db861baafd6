/*
 * Defines the AECU wired panel model: its capacity limits, a two-module device list, and an extra
 * device-type id translation. That translation runs before the shared fire-panel conversion, so
 * the local id pairs and the base's 28–35 shift combine.
 */
using System;
using Lorletor.Panels.Common;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Drawing = System.Drawing;
using Lorletor.Devices.Fire;

namespace Lorletor.Panels.FireAll
{
	public class AECU : WiredFirePanel, ILorletor
	{
		public const int TYPEID = 17;
		public override int TypeID { get { return TYPEID; } }
		public override string TypeName { get; set; } = Properties.Resources.AECU;
		public override int MaxZones { get { return 250; } }
		public override int MaxZoneLEDs { get { return 96; } }
		public override int MaxLoops { get { return 4; } }
		public override int MaxLoopDevices { get { return 220; } }
		public override int MaxPreferedLoopDevices { get { return 200; } }
		public override int MaxNetworkSize { get { return 126; } }
		public override int ConventionalSounderOutputs { get { return 2; } }
		public override bool SupportFirmware { get { return true; } }
		public override bool SupportLogo { get { return true; } }
		public override bool SupportEventLog { get { return true; } }

		/// <summary>
		/// Replaces the wired device list instead of extending it, so only these two modules can be
		/// placed on this panel.
		/// </summary>
		public override Type[] SupportedDevices
		{
			get
			{
				return new Type[]
				{
					typeof (AECUMCIM),
					typeof (AECUEmergencyLightingModule),
				};
			}
		}

		public override string SupportedDevicesFamilyID { get { return "Fire_AECU"; } }

		public override string TypeDescription { get { return Properties.Resources.AECUDescription; } }

		/// <summary>
		/// Runs before the base shift. For example, 1027 becomes 27 and then passes through the
		/// base unchanged, while 33 matches neither check and the base turns it into 29.
		/// </summary>
		public override int ConvertDevTypeIdForSendToPanel(int pcDeviceTypeId)
		{
			if (pcDeviceTypeId == 1027) // ECU
				pcDeviceTypeId = 27;

			if (pcDeviceTypeId == 1008) // AECUMCIM
				pcDeviceTypeId = 8;

			return base.ConvertDevTypeIdForSendToPanel(pcDeviceTypeId);
		}
		/// <summary>
		/// Reverses the send mapping, so 27 and 8 come back as 1027 and 1008. Any other id goes to
		/// the base; for example, 30 becomes 34.
		/// </summary>
		public override int ConvertDevTypeIdForRetrFromPanel(int panelDeviceTypeId)
		{
			if (panelDeviceTypeId == 27) // AECUMCIM received a 27
				panelDeviceTypeId = 1027; // Emergency Lighting Module

			if (panelDeviceTypeId == 8) // AECUMCIM received a 8
				panelDeviceTypeId = 1008;

			return base.ConvertDevTypeIdForRetrFromPanel(panelDeviceTypeId);
		}
	}
}
