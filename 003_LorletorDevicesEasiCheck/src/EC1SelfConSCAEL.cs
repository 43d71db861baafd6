/*
 * Concrete EasiCheck1Device whose TYPEID, 101, is the lower bound of the range
 * EasiCheck1Device.Current checks, so current uses the linear EasiCheck2Device.sConvertToCurrent.
 * Voltage divides by 23, so 230 gives 10.0. Its images and name resource NameSCAELSC are the same
 * as EC2SelfConSCAEL, which also has TYPEID 101.
 */
using System.Drawing;
using Lorletor.Devices.EasiCheck.Properties;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.EasiCheck
{
    public class EC1SelfConSCAEL : EasiCheck1Device
    {
        public const int TYPEID = 101;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.scael_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.scael16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.scael32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.scael64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameSCAELSC; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads forward their arguments unchanged, and TypeID is whatever the caller
        /// passes.
        /// </summary>
        public EC1SelfConSCAEL() { }
        public EC1SelfConSCAEL(int address) : base(address) { }
        public EC1SelfConSCAEL(int address, int typeID) : base(address, typeID) { }
        public EC1SelfConSCAEL(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
