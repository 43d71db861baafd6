/*
 * Defines an analogue heat detector type on top of AnalogueFireDevice: a type id, three reading
 * bands, a display name and icons from the project resources, and an open-protocol flag. Every
 * constructor overload hands the same static bands to the matching base constructor, so all
 * instances of this type share them.
 */
using System;

using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;

namespace Lorletor.Devices.Fire {
	public class HeatDetectorA1R : AnalogueFireDevice, IInputDevice {

		#region Constants

		public const int TYPEID = 3;

		/// <summary>
		/// Bands are contiguous: 10–49 is OK, 50–59 pre-alarm, 60–255 alarm; a reading such as 5
		/// falls in none of the three.
		/// </summary>
		public static readonly Device.Range sOK = new Device.Range(10, 49);
		public static readonly Device.Range sPreAlarm = new Device.Range(50, 59);
		public static readonly Device.Range sAlarm = new Device.Range(60, 255);

		#endregion

		#region Accessors

		public override string DeviceTypeName {
			get {
				return Resources.HeatDetectorA1R;
			}
		}

		public override System.Drawing.Image DeviceImageBoxed50 {
			get {
				return Resources.heata1r_boxed50;
			}
		}

		public override System.Drawing.Image DeviceImage16 {
			get {
				return Resources.heata1r16;
			}
		}

		public override System.Drawing.Image DeviceImage32 {
			get {
				return Resources.heata1r32;
			}
		}

		public override System.Drawing.Image DeviceImage64 {
			get {
				return Resources.heata1r64;
			}
		}

        public override bool IsOpenProtocol
        {
            get
            {
                // Returns true regardless of address, type id or readings.
                return true;
            }
        }

		#endregion

		#region Constructors

		public HeatDetectorA1R() : base(sOK, sPreAlarm, sAlarm) { }

		public HeatDetectorA1R(int address) : base(address, sOK, sPreAlarm, sAlarm) { }

		/// <summary>
		/// typeID is forwarded as given; TYPEID is not substituted or checked here.
		/// </summary>
		public HeatDetectorA1R(int address, int typeID) : base(address, typeID, sOK, sPreAlarm, sAlarm) { }

		public HeatDetectorA1R(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1, sOK, sPreAlarm, sAlarm) { }

		#endregion
	}
}
