/*
 * Defines the BS heat detector as an AnalogueFireDevice subclass with type id 5, its own reading
 * bands, a resource-backed name and icons, and an open-protocol flag. Each constructor forwards
 * its arguments plus the three shared static bands to the base overload with the same shape, so
 * the bands are fixed per type rather than per instance.
 */
using System;

using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;

namespace Lorletor.Devices.Fire {
	public class HeatDetectorBS : AnalogueFireDevice, IInputDevice {

		#region Constants

		public const int TYPEID = 5;

		/// <summary>
		/// Bands run 1–66 OK, 67–76 pre-alarm and 77–255 alarm; only a reading of 0 lies outside
		/// all three.
		/// </summary>
		public static readonly Device.Range sOK = new Device.Range(1, 66);
		public static readonly Device.Range sPreAlarm = new Device.Range(67, 76);
		public static readonly Device.Range sAlarm = new Device.Range(77, 255);

		#endregion

		#region Accessors

		public override string DeviceTypeName {
			get {
				return Resources.HeatDetectorBS;
			}
		}

		public override System.Drawing.Image DeviceImageBoxed50 {
			get {
				return Resources.heatbs_boxed50;
			}
		}

		public override System.Drawing.Image DeviceImage16 {
			get {
				return Resources.heatbs16;
			}
		}

		public override System.Drawing.Image DeviceImage32 {
			get {
				return Resources.heatbs32;
			}
		}

		public override System.Drawing.Image DeviceImage64 {
			get {
				return Resources.heatbs64;
			}
		}

        public override bool IsOpenProtocol
        {
            get
            {
                // Constant true for this type.
                return true;
            }
        }

		#endregion

		#region Constructors

		public HeatDetectorBS() : base(sOK, sPreAlarm, sAlarm) { }

		public HeatDetectorBS(int address) : base(address, sOK, sPreAlarm, sAlarm) { }

		public HeatDetectorBS(int address, int typeID) : base(address, typeID, sOK, sPreAlarm, sAlarm) { }

		/// <summary>
		/// av0 and av1 are passed through unchanged, after address and typeID.
		/// </summary>
		public HeatDetectorBS(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1, sOK, sPreAlarm, sAlarm) { }

		#endregion
	}
}
