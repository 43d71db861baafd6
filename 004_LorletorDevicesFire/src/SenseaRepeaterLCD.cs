/*
 * LCD repeater built on SenseaRepeaterDevice that supplies its type name, images and address
 * labels. Its address constants mark an inclusive block from 8 to 15, with the intermediate
 * address equal to the first. CreateText turns an address into display text. It returns the shared
 * Intermediate string when sIsIntermediate flags the address, and otherwise formats the LCDNumber
 * resource with that address.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;
    using Lorletor.Devices.Fire.Properties;
    public class SenseaRepeaterLCD : SenseaRepeaterDevice
    {
        public const int TYPEID = 8002;
        public const int FIRST_DIANNE_ADDRESS = 8;
        /// <summary>
        /// The inclusive span from 8 to 15 holds 8 addresses. The LED type uses 0 to 7 and TR3000
        /// uses 16 to 31, so the three blocks do not overlap.
        /// </summary>
        public const int LAST_DIANNE_ADDRESS = 15;
        public const int INTERMEDIATE_DIANNE_ADDRESS = 8;

        public override string DeviceTypeName
        {
            get
            {
                return Resources.SenseaLCD;
            }
        }

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.sensea_repeater_lcd50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.sensea_repeater_lcd16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.sensea_repeater_lcd32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.sensea_repeater_lcd64;
            }
        }

        public SenseaRepeaterLCD()
            : base()
        {
        }

        public SenseaRepeaterLCD(int address)
            : base(address)
        {
        }

        public SenseaRepeaterLCD(int address, int typeID)
            : base(address, typeID)
        {
        }

        public SenseaRepeaterLCD(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }

        public override string CreateText(int address)
        {
            // The intermediate test runs before any formatting, so a flagged address never gets a
            // number. CreateText itself does no range check against the constants above.
            if (sIsIntermediate(address))
            {
                return Resources.Intermediate;
            }
            else
            {
                // The address is the only format argument, so 9 gives LCDNumber formatted with 9
                // as argument 0.
                return string.Format(Resources.LCDNumber, address);
            };
        }
    }
}
