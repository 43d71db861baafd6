/*
 * Concrete EasiCheck1Device with TYPEID 4. Neither sConvertToVoltage tests that value, so Voltage
 * divides by 25.45 and 255 gives about 10.02. Current uses the banded table in
 * EasiCheck1Device.sConvertToCurrent, and the class itself adds only images and a display name.
 */
using System.Drawing;
using Lorletor.Devices.EasiCheck.Properties;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.EasiCheck
{
    public class SVAELNonMaintained : EasiCheck1Device
    {
        public const int TYPEID = 4;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.svealnonmaintained_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.svealnonmaintained16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.svealnonmaintained32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.svealnonmaintained64;
            }
        }

        public override string DeviceTypeName
        {
            get { return Resources.NameSVAELNoneMain; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads forward their arguments unchanged, so TypeID is whatever the caller
        /// passes.
        /// </summary>
        public SVAELNonMaintained() { }
        public SVAELNonMaintained(int address) : base(address) { }
        public SVAELNonMaintained(int address, int typeID) : base(address, typeID) { }
        public SVAELNonMaintained(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
