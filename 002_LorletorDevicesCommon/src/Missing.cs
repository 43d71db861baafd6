/*
 * Defines a placeholder device that always reports a fault state with "?" as its status text, and
 * takes its four icon sizes and display name from the assembly's resources. Its constructors add
 * no logic of their own and pass their arguments straight to the matching Device base
 * constructors, so address, type ID and av0/av1 are kept exactly as the caller gives them.
 */
namespace Lorletor.Devices.Common
{
    [DeviceTypeScope]
    public class Missing : Device
    {
        /// <summary>
        /// Fixed type identifier of zero, exposed as a public constant; the constructors pass their
        /// own typeID argument to the base instead.
        /// </summary>
        public const int TYPEID = 0;

        public override System.Drawing.Image DeviceImageBoxed50
        {
            get
            {
                return global::Lorletor.Devices.Common.Properties.Resources.missing50;
            }
        }  

        public override System.Drawing.Image DeviceImage16
        {
            get
            {
                return global::Lorletor.Devices.Common.Properties.Resources.missing16;
            }
        }

        public override System.Drawing.Image DeviceImage32
        {
            get
            {
                return global::Lorletor.Devices.Common.Properties.Resources.missing32;
            }
        }

        public override System.Drawing.Image DeviceImage64
        {
            get
            {
                return global::Lorletor.Devices.Common.Properties.Resources.missing64;
            }
        }

        /// <summary>
        /// The state is hard-wired to Fault whatever address or type ID the instance was built
        /// with, so any code branching on State treats every Missing device as faulted.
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
                return Lorletor.Devices.Common.Properties.Resources.MissingDevice;
            }
        }

        /// <summary>
        /// Relies on the parameterless base constructor, whereas Unknown's parameterless
        /// constructor passes address 0 and type ID 0 explicitly.
        /// </summary>
        public Missing()
        {
        }

        public Missing(int address)
            : base(address)
        {
        }

        public Missing(int address, int typeID)
            : base(address, typeID)
        {
        }

        /// <summary>
        /// av0 and av1 reach the base constructor unchanged.
        /// </summary>
        public Missing(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }
    }

}
