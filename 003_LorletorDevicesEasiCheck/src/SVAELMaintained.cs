/*
 * Concrete EasiCheck1Device with TYPEID 3. Its own Voltage goes through
 * EasiCheck1Device.sConvertToVoltage, which does not test 3, so it divides by 25.45, and Current
 * uses the banded table. EasiCheck2Device.sConvertToVoltage compares against this constant, so
 * second-family devices with TypeID 3, such as LeadAcid12v, divide by 14.1.
 */
using System.Drawing;
using Lorletor.Devices.EasiCheck.Properties;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.EasiCheck
{
    public class SVAELMaintained : EasiCheck1Device
    {
        public const int TYPEID = 3;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.svealmaintained_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.svealmaintained16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.svealmaintained32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.svealmaintained64;
            }
        }

        public override string DeviceTypeName
        {
            get { return Resources.NameSVAELMain; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads forward their arguments unchanged, so TypeID is whatever the caller
        /// passes.
        /// </summary>
        public SVAELMaintained() { }
        public SVAELMaintained(int address) : base(address) { }
        public SVAELMaintained(int address, int typeID) : base(address, typeID) { }
        public SVAELMaintained(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
