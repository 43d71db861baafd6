/*
 * Concrete EasiCheck1Device with TYPEID 1. Its own Voltage divides by 25.45, because
 * EasiCheck1Device.sConvertToVoltage does not test 1, and Current uses the banded table.
 * EasiCheck2Device.sConvertToVoltage compares against this constant, so second-family devices with
 * TypeID 1, such as SCAEL, divide by 23.
 */
using System.Drawing;
using Lorletor.Devices.EasiCheck.Properties;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.EasiCheck
{
    public class XPIXPS : EasiCheck1Device
    {
        public const int TYPEID = 1;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.xpixps_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.xpixps16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.xpixps32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.xpixps64;
            }
        }

        public override string DeviceTypeName
        {
            get { return Resources.NameXPIXPS; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads forward their arguments unchanged, so TypeID is whatever the caller
        /// passes.
        /// </summary>
        public XPIXPS() { }
        public XPIXPS(int address) : base(address) { }
        public XPIXPS(int address, int typeID) : base(address, typeID) { }
        public XPIXPS(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
