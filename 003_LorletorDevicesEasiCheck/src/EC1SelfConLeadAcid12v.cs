/*
 * Concrete EasiCheck1Device with TYPEID 103, inside the 101–104 range, so Current uses the linear
 * EasiCheck2Device.sConvertToCurrent. Voltage divides by 14.1 because
 * EasiCheck1Device.sConvertToVoltage tests for this constant, so a reading of 141 gives 10.0. Its
 * images and name resource match EC2SelfConLeadAcid12v, which also has TYPEID 103.
 */
using System.Drawing;
using Lorletor.Devices.EasiCheck.Properties;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.EasiCheck
{
    public class EC1SelfConLeadAcid12v : EasiCheck1Device
    {
        public const int TYPEID = 103;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.lead12v_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.lead12v_16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.lead12v_32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.lead12v_64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameLeadAcid12vSC; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads forward their arguments unchanged, and TypeID is whatever the caller
        /// passes.
        /// </summary>
        public EC1SelfConLeadAcid12v() { }
        public EC1SelfConLeadAcid12v(int address) : base(address) { }
        public EC1SelfConLeadAcid12v(int address, int typeID) : base(address, typeID) { }
        public EC1SelfConLeadAcid12v(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
