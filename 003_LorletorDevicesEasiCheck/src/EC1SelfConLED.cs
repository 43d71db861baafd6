/*
 * Concrete EasiCheck1Device whose TYPEID, 104, is the upper bound of the range
 * EasiCheck1Device.Current checks, so current goes through the linear
 * EasiCheck2Device.sConvertToCurrent rather than the banded table. Voltage is not special-cased
 * for 104 and divides by 25.45. It shares its images and display name resource with EC2SelfConLED,
 * which also uses 104.
 */
using System.Drawing;
using Lorletor.Devices.EasiCheck.Properties;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.EasiCheck
{
    public class EC1SelfConLED : EasiCheck1Device
    {
        public const int TYPEID = 104;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.led_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.led16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.led32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.led64;
            }
        }


        public override string DeviceTypeName
        {
            get { return Resources.NameLEDSC; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads forward their arguments unchanged, and TypeID is whatever the caller
        /// passes.
        /// </summary>
        public EC1SelfConLED() { }
        public EC1SelfConLED(int address) : base(address) { }
        public EC1SelfConLED(int address, int typeID) : base(address, typeID) { }
        public EC1SelfConLED(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
