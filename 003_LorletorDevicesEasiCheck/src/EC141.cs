/*
 * Concrete EasiCheck1Device that supplies its Resources images and display name and, unlike the
 * other types here, allows the ignore-current option. A TypeID of 7 is outside 101–104, so Current
 * uses the banded table and Voltage divides by 25.45.
 */
using System.Drawing;
using Lorletor.Devices.EasiCheck.Properties;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.EasiCheck
{
    public class EC141 : EasiCheck1Device
    {
        public const int TYPEID = 7;

        #region Public properties

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.ec141_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.ec141_16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.ec141_32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.ec141_64;
            }
        }

        public override string DeviceTypeName
        {
            get { return Resources.NameEC141; }
        }

        /// <summary>
        /// Overrides the false default from EasiCheckDevice. Among these classes, this is the only
        /// type for which the flag reads true.
        /// </summary>
        public override bool CanUseIgnoreCurrent
        {
            get { return true; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads forward their arguments unchanged, so TypeID comes from the caller rather
        /// than from TYPEID.
        /// </summary>
        public EC141() { }
        public EC141(int address) : base(address) { }
        public EC141(int address, int typeID) : base(address, typeID) { }
        public EC141(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1) { }

        #endregion
    }
}
