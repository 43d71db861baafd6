/*
 * Defines a second fault placeholder device, with the same fixed Fault state and "?" status text
 * as Missing but its own no-entry icons and display name from the resources. Its constructors add
 * no logic of their own, and unlike Missing it has no constructor that takes only an address.
 */
using System.Drawing;

namespace Lorletor.Devices.Common
{
    [DeviceTypeScope]
    public class Unknown : Device
    {
        /// <summary>
        /// Each image getter returns the resource at the size in its name: 16, 32 or 64 pixels, or
        /// the boxed 50 variant.
        /// </summary>
        public override Image DeviceImageBoxed50
        {
            get
            {
                return global::Lorletor.Devices.Common.Properties.Resources.noentrybox50;
            }
        } 

        public override Image DeviceImage16
        {
            get
            {
                return global::Lorletor.Devices.Common.Properties.Resources.noentry16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return global::Lorletor.Devices.Common.Properties.Resources.noentry32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return global::Lorletor.Devices.Common.Properties.Resources.noentry64;
            }
        }

        /// <summary>
        /// Fixed at Fault, so callers checking State treat this device as faulted whatever its
        /// address or type ID.
        /// </summary>
        public override DeviceState State
        {
            get
            {
                return DeviceState.Fault;
            }
        }

        public override string StatusText
        {
            get
            {
                return "?";
            }
        }

        public override string DeviceTypeName
        {
            get
            {
                return Lorletor.Devices.Common.Properties.Resources.Unknown;
            }
        }

        /// <summary>
        /// Passes address 0 and type ID 0 explicitly to the two-argument base constructor rather
        /// than relying on a parameterless base constructor.
        /// </summary>
        public Unknown()
            : base(0, 0)
        {
        }

        public Unknown(int address, int typeID)
            : base(address, typeID)
        {
        }

        public Unknown(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }

}
