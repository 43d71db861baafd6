/*
 * Booster device built on FireDevice and tagged with IBoosterType. It returns a fixed type name
 * and booster images from Resources, but unlike the sounders its State depends on a reading. State
 * is recomputed from AnalogueValue0 on every read with no caching, so a changed value shows at
 * once. Constructors pass all their arguments through to FireDevice.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;

    using Lorletor.Devices.Common;
    using Lorletor.Devices.Fire.Properties;
    public class RFBooster : FireDevice, IBoosterType
    {
        /// <summary>
        /// Neither constructor reads this constant; a typeID argument is passed on unchanged.
        /// </summary>
        public const int TYPEID = 201;

        public override string DeviceTypeName
        {
            get
            {
                return Resources.RFBooster;
            }
        }

        /// <summary>
        /// All four image getters use resources named booster and return the same entries on every
        /// read.
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.booster_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.booster16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.booster32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.booster64;
            }
        }

        /// <summary>
        /// Only zero counts as low; any other value, negative included, reports OK. So a
        /// reading of 0 gives AnalogueOutOfRangeLow, 1 gives OK.
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                // The test uses AnalogueValue0 alone. AnalogueValue1 has no effect on State, and
                // this getter never returns a high out-of-range state.
                if (AnalogueValue0 == 0)
                {
                    return Device.DeviceState.AnalogueOutOfRangeLow;
                }
                else
                {
                    return Device.DeviceState.OK;
                }
            }
        }

        public RFBooster()
            : base()
        {
        }

        public RFBooster(int address)
            : base(address)
        {
        }

        public RFBooster(int address, int typeID)
            : base(address, typeID)
        {
        }

        public RFBooster(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
