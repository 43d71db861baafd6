/*
 * Defines the optical-heat detector as an AnalogueFireDevice subclass with type id 4, three
 * reading bands, a resource-backed display name and images, and an open-protocol flag. The
 * constructors differ only in which base overload they reach; each passes the shared static bands,
 * which match those of HeatDetectorA1R, so both types classify the same reading identically.
 */
using System;

using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;

namespace Lorletor.Devices.Fire {
	public class OptoHeatDetector : AnalogueFireDevice, IInputDevice {

		#region Constants

		public const int TYPEID = 4;

		/// <summary>
		/// OK is 10–49, pre-alarm 50–59, alarm 60–255; a reading of 55 is pre-alarm and values
		/// below 10 match no band.
		/// </summary>
		public static readonly Device.Range sOK = new Device.Range(10, 49);
		public static readonly Device.Range sPreAlarm = new Device.Range(50, 59);
		public static readonly Device.Range sAlarm = new Device.Range(60, 255);

		#endregion

		#region Accessors

		public override string DeviceTypeName {
			get {
				return Resources.OptoHeatDetector;
			}
		}

		public override System.Drawing.Image DeviceImageBoxed50 {
			get {
				return Resources.optoheat_boxed50;
			}
		}

		public override System.Drawing.Image DeviceImage16 {
			get {
				return Resources.optoheat16;
			}
		}

		public override System.Drawing.Image DeviceImage32 {
			get {
				return Resources.optoheat32;
			}
		}

		public override System.Drawing.Image DeviceImage64 {
			get {
				return Resources.optoheat64;
			}
		}

        public override bool IsOpenProtocol
        {
            get
            {
                // Always true for this type.
                return true;
            }
        }

		#endregion

		#region Constructors

		public OptoHeatDetector() : base(sOK, sPreAlarm, sAlarm) { }

		public OptoHeatDetector(int address) : base(address, sOK, sPreAlarm, sAlarm) { }

		public OptoHeatDetector(int address, int typeID) : base(address, typeID, sOK, sPreAlarm, sAlarm) { }

		/// <summary>
		/// av0 and av1 go to the base unchanged, together with address and typeID.
		/// </summary>
		public OptoHeatDetector(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1, sOK, sPreAlarm, sAlarm) { }

		#endregion
	}
}
