/*
 * Concrete EasiCheck1Device that adds only its Resources images, its display name and a type
 * constant, while Voltage, Current and State come from EasiCheck1Device. A TypeID of 6 is outside
 * 101–104, so Current uses the banded table in EasiCheck1Device.sConvertToCurrent. Voltage takes
 * the val/25.45 fallback.
 */
using System.Drawing;
using Lorletor.Devices.EasiCheck.Properties;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.EasiCheck
{
    public class EC140 : EasiCheck1Device
    {
        public const int TYPEID = 6;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.ec140_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.ec140_16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.ec140_32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.ec140_64;
            }
        }

        public override string DeviceTypeName
        {
            get { return Resources.NameEC140; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// None of the overloads fills in TYPEID. The typeID given to the base is whatever the
        /// caller passes, and the first two overloads pass none.
        /// </summary>
        public EC140() { }
        public EC140(int address) : base(address) { }
        public EC140(int address, int typeID) : base(address, typeID) { }
        public EC140(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
