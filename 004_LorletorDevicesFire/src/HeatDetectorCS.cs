/*
 * Defines the CS heat detector as an AnalogueFireDevice subclass: type id 6, three reading bands,
 * a localized name and four icon sizes from resources, and an open-protocol flag. All four
 * constructors pass the same static bands to the corresponding base constructor, so any instance
 * uses thresholds identical to HeatDetectorBS while keeping its own name, images and type id.
 */
using System;

using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;

namespace Lorletor.Devices.Fire {
	public class HeatDetectorCS : AnalogueFireDevice, IInputDevice {

		#region Constants

		public const int TYPEID = 6;

		/// <summary>
		/// OK covers 1–66, pre-alarm 67–76, alarm 77–255; for example 70 is pre-alarm and 0 matches
		/// no band.
		/// </summary>
		public static readonly Device.Range sOK = new Device.Range(1, 66);
		public static readonly Device.Range sPreAlarm = new Device.Range(67, 76);
		public static readonly Device.Range sAlarm = new Device.Range(77, 255);

		#endregion

		#region Accessors

		public override string DeviceTypeName {
			get {
				return Resources.HeatDetectorCS;
			}
		}

		public override System.Drawing.Image DeviceImageBoxed50 {
			get {
				return Resources.heatcs_boxed50;
			}
		}

		public override System.Drawing.Image DeviceImage16 {
			get {
				return Resources.heatcs16;
			}
		}

		public override System.Drawing.Image DeviceImage32 {
			get {
				return Resources.heatcs32;
			}
		}

		public override System.Drawing.Image DeviceImage64 {
			get {
				return Resources.heatcs64;
			}
		}

        public override bool IsOpenProtocol
        {
            get
            {
                // Fixed at true for this type.
                return true;
            }
        }

		#endregion

		#region Constructors

		public HeatDetectorCS() : base(sOK, sPreAlarm, sAlarm) { }

		public HeatDetectorCS(int address) : base(address, sOK, sPreAlarm, sAlarm) { }

		/// <summary>
		/// The typeID argument is forwarded as given, not replaced by TYPEID.
		/// </summary>
		public HeatDetectorCS(int address, int typeID) : base(address, typeID, sOK, sPreAlarm, sAlarm) { }

		public HeatDetectorCS(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1, sOK, sPreAlarm, sAlarm) { }

		#endregion
	}
}
