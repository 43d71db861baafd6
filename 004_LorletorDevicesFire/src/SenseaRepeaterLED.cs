/*
 * LED repeater built on SenseaRepeaterDevice that gives its type name, images and address labels.
 * Its address constants span 0 to 7 inclusive, and the intermediate address equals the first, 0.
 * CreateText labels an address in two ways. If sIsIntermediate accepts the address, it returns the
 * shared Intermediate string; if not, it returns the LEDNumber resource formatted with the
 * address.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;
    using Lorletor.Devices.Fire.Properties;
    public class SenseaRepeaterLED : SenseaRepeaterDevice
    {
        public const int TYPEID = 8001;
        public const int FIRST_DIANNE_ADDRESS = 0;
        /// <summary>
        /// From 0 to 7 inclusive is 8 addresses, the same count as the LCD block from 8 to 15,
        /// which starts directly after this one.
        /// </summary>
        public const int LAST_DIANNE_ADDRESS = 7;
        public const int INTERMEDIATE_DIANNE_ADDRESS = 0;

        public override string DeviceTypeName
        {
            get
            {
                return Resources.SenseaLED;
            }
        }

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.sensea_repeater_led50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.sensea_repeater_led16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.sensea_repeater_led32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.sensea_repeater_led64;
            }
        }

        public SenseaRepeaterLED()
            : base()
        {
        }

        public SenseaRepeaterLED(int address)
            : base(address)
        {
        }

        public SenseaRepeaterLED(int address, int typeID)
            : base(address, typeID)
        {
        }

        public SenseaRepeaterLED(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }

        public override string CreateText(int address)
        {
            // Checked first, so a flagged address gets the Intermediate text and is never
            // numbered. Nothing here rejects addresses outside 0 to 7.
            if (sIsIntermediate(address))
            {
                return Resources.Intermediate;
            }
            else
            {
                // The address is passed as format argument 0, so 3 gives LEDNumber formatted with
                // 3.
                return string.Format(Resources.LEDNumber, address);
            };
        }
    }
}
