using System;
using System.Linq;

using Lorletor.Utils.XML;

namespace Lorletor.Panels.EasiCheckAll
{
    /// <summary>
    /// Class for EC1002 Panel
    /// </summary>
    public class EC1002 : EasiCheck1Panel, ILorletor
    {
        #region ILorletor Type Entries

        /// <summary>
        /// Type ID of the panel. Must be unique amongst all other Panels.
        /// </summary>
        public const int TYPEID = 16;

        /// <summary>Name of the panel</summary>
        public override string TypeName { get; set; } = Properties.Resources.EC1002;
        #endregion

        #region Constants
        #endregion

        #region Properties

        /// <summary>
        /// Returns the unique ID of this type of panel
        /// </summary>
        /// <remarks>Member of ILorletor interface</remarks>
        public override int TypeID { get { return TYPEID; } }

        /// <summary>
        /// Returns the maximum number of Zones that this panel supports
        /// </summary>
        public override int MaxZones { get { return TYPEID; } }

        /// <summary>
        /// Returns the maximum number of Zone LEDs that this panel supports
        /// </summary>
        public override int MaxZoneLEDs { get { return TYPEID; } }

        /// <summary>
        /// Returns the maximum number of loops that this panel supports
        /// </summary>
        /// <remarks>EC series cannot have more than 1 loop</remarks>
        public override int MaxLoops { get { return 1; } }

        /// <summary>
        /// Returns the maximum number of devices on a loop that this panel supports
        /// </summary>
        /// <remarks>EC series cannot have more than 250 Devices on a loop</remarks>
        public override int MaxLoopDevices { get { return 250; } }

        /// <summary>
        /// Returns the maximum number of devices on a loop that this panel can adequately report events from
        /// </summary>
        public override int MaxPreferedLoopDevices { get { return 250; } }

        /// <summary>
        /// Returns the maximum size of network of combined panels that this panel supports
        /// </summary>
        /// <remarks>EC series supports up to 126 panels on a network</remarks>
        public override int MaxNetworkSize { get { return 126; } }

        /// <summary>
        /// Returns the number of conventional output channels that this panel supports
        /// </summary>
        public override int ConventionalSounderOutputs { get { return 0; } }

        /// <summary>
        /// Returns true / false as to whether this Panel type support Custom Firmware
        /// </summary>
        public override bool SupportFirmware { get { return false; } }

        /// <summary>
        /// Returns true / false as to whether this Panel supports the Company Logo feature.
        /// </summary>
        public override bool SupportLogo { get { return false; } }

        /// <summary>
        /// Returns a Image object of 16x16 resolution
        /// </summary>
        public override System.Drawing.Image Image16 { get { return Properties.Resources.EC1001_16; } }

        /// <summary>
        /// Returns a Image object of 32x32 resolution
        /// </summary>
        public override System.Drawing.Image Image32 { get { return Properties.Resources.EC1001_32; } }

        /// <summary>
        /// Returns a Image object of 50x50 resolution
        /// </summary>
		public override System.Drawing.Image Image50 { get { return Properties.Resources.EC1001_50; } }

        /// <summary>
        /// Returns a Image object of 64x64 resolution
        /// </summary>
		public override System.Drawing.Image Image64 { get { return Properties.Resources.EC1001_64; } }

        /// <summary>
        /// Returns a list of devices (array of Type) that this panels supports. These are addressable devices contained within a loop
        /// </summary>
        public override Type[] SupportedDevices
        {
            // A fresh array is built on every read, so callers may modify what they receive
            // without affecting other reads.
            get
            {
                // These are the same six types, in the same order, as EC1002TS. The two panels
                // also share a family ID, so a change here should be mirrored there. The trailing
                // comma is legal C# and adds no entry.
                Type[] devices = {
                    typeof(Devices.EasiCheck.EC140),
                    typeof(Devices.EasiCheck.EC141),
                    typeof(Devices.EasiCheck.XPIXPS),
                    typeof(Devices.EasiCheck.MCO),
                    typeof(Devices.EasiCheck.SVAELMaintained),
                    typeof(Devices.EasiCheck.SVAELNonMaintained),
                };
                // Always six entries, never null or empty.
                return devices;
            }
        }

        /// <summary>
        /// Returns a String of the ID of supported devices. This family of panel use its own devices.
        /// </summary>
        public override string SupportedDevicesFamilyID
        {
            // The same literal is returned on every read; it does not depend on instance state.
            get
            {
                // This ID is shared with EC1002TS, matching their identical device lists, while
                // EC1001 and EC2001 each return their own.
                return "EasiCheck_EC1002_EC1002TS";
            }
        }

        #endregion

        #region Methods


        #endregion
    }
}
