/*
 * Hybrid bridge device built on FireDevice. It has the same State rule as RFBooster but declares
 * no extra interface. The type name and rfhybrid images are fixed Resources entries. State is
 * recomputed from AnalogueValue0 on each read, so the device switches between OK and
 * AnalogueOutOfRangeLow as that value changes. Constructors pass all their arguments to FireDevice
 * unchanged.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;

    using Lorletor.Devices.Common;
    using Lorletor.Devices.Fire.Properties;
    public class RFHybridBridge : FireDevice
    {
        /// <summary>
        /// Not used by the constructors below; callers that pass a typeID supply their own value.
        /// </summary>
        public const int TYPEID = 43;

        public override string DeviceTypeName
        {
            get
            {
                return Resources.RFHybridBridge;
            }
        }

        /// <summary>
        /// All four image getters use resources named rfhybrid, so these images are separate from
        /// the booster set.
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.rfhybrid_boxed50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.rfhybrid16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.rfhybrid32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.rfhybrid64;
            }
        }

        /// <summary>
        /// Only zero counts as low; any other value, negative included, reports OK, so readings
        /// of 0 and 1 give AnalogueOutOfRangeLow and OK.
        /// </summary>
        public override Device.DeviceState State
        {
            get
            {
                // AnalogueValue1 is never consulted, and AnalogueOutOfRangeLow is the only fault
                // state this getter can produce.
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

        public RFHybridBridge()
            : base()
        {
        }

        public RFHybridBridge(int address)
            : base(address)
        {
        }

        public RFHybridBridge(int address, int typeID)
            : base(address, typeID)
        {
        }

        public RFHybridBridge(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }
}
