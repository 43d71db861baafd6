/*
 * Concrete EasiCheck1Device with TYPEID 2. Its own Voltage goes through
 * EasiCheck1Device.sConvertToVoltage, which does not test 2, so it divides by 25.45, and Current
 * uses the banded table. EasiCheck2Device.sConvertToVoltage compares against this constant, which
 * gives second-family devices with TypeID 2 the 14.1 divisor.
 */
using System.Drawing;
using Lorletor.Devices.EasiCheck.Properties;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.EasiCheck
{
    public class MCO : EasiCheck1Device
    {
        public const int TYPEID = 2;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.mco_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.mco16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.mco32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.mco64;
            }
        }

        public override string DeviceTypeName
        {
            get { return Resources.NameMCO; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads forward their arguments unchanged, so TypeID is whatever the caller
        /// passes.
        /// </summary>
        public MCO() { }
        public MCO(int address) : base(address) { }
        public MCO(int address, int typeID) : base(address, typeID) { }
        public MCO(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
