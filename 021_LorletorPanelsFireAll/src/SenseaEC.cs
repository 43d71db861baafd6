/*
 * Describes one wired fire panel model by overriding WiredFirePanel members with fixed values:
 * capacity limits for zones, loops, loop devices and network size, boolean feature flags that are
 * all false, resource images at four sizes, and empty input and output lists. TypeName is the only
 * member with storage and the only one that can be set.
 */
using System;
using System.Drawing;

namespace Lorletor.Panels.FireAll
{
    public class SenseaEC : WiredFirePanel
    {
        /// <summary>
        /// Being const, the type ID can be read without an instance; TypeID returns this same
        /// value.
        /// </summary>
        public const int TYPEID = 15;
        public override int TypeID
        {
            get { return TYPEID; }
        }

        public override int MaxZones
        {
            get { return 1000; }
        }

        public override int MaxZoneLEDs
        {
            // Zero here means the model reports no zone LEDs.
            get { return 0; }
        }

        public override int MaxLoops
        {
            get { return 16; }
        }

        public override int MaxLoopDevices
        {
            get { return 250; }
        }

        public override int MaxPreferedLoopDevices
        {
            get { return 250; }
        }

        public override int MaxNetworkSize
        {
            get { return 10; }
        }

        public override int ConventionalSounderOutputs
        {
            get { return 2; }
        }

        public override bool SupportFirmware
        {
            get { return false; }
        }

        public override bool SupportLogo
        {
            get { return false; }
        }

        public override bool SupportEventLog
        {
            get { return false; }
        }

        public override Image Image16
        {
            get { return Properties.Resources.SenseaEC16; }
        }

        public override Image Image32
        {
            get { return Properties.Resources.SenseaEC32; }
        }

        public override Image Image50
        {
            get { return Properties.Resources.SenseaEC50; }
        }

        public override Image Image64
        {
            get { return Properties.Resources.SenseaEC64; }
        }

        public override bool MaySupportZoneGroups
        {
            get { return false; }
        }

        public override bool MaySupportZoneBaseAddress
        {
            get { return false; }
        }

        public override PanelOutput[] Outputs
        {
            // A new empty array is built on each read, so changes a caller makes to it never show
            // up on later reads.
            get { return new PanelOutput[] {
            }; }
        }

        public override PanelInput[] Inputs
        {
            get { return new PanelInput[] {
            }; }
        }

        public override bool IsEditableBySiteInstaller
        {
            get { return false; }
        }
        /// <summary>
        /// Starts as the resource string when the object is created, but callers can replace it.
        /// </summary>
        public override String TypeName { get; set; } = Properties.Resources.SenseaEC;
    }
}
