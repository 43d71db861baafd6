/*
 * TR3000 repeater built on SenseaRepeaterDevice that supplies its type name, images and address
 * labels. Its address constants cover 16 to 31 inclusive, with the intermediate address equal to
 * the first, 16. CreateText returns the shared Intermediate string for an address that
 * sIsIntermediate flags. For any other address it returns the TR3000Number resource formatted with
 * that address.
 */
namespace Lorletor.Devices.Fire
{
    using System.Drawing;
    using Lorletor.Devices.Fire.Properties;
    public class SenseaRepeaterTR3000 : SenseaRepeaterDevice
    {
        public const int TYPEID = 8003;
        public const int FIRST_DIANNE_ADDRESS = 16;
        /// <summary>
        /// From 16 to 31 inclusive is 16 addresses, twice the 8 of the LED and LCD blocks, and it
        /// starts right after the LCD block ends at 15.
        /// </summary>
        public const int LAST_DIANNE_ADDRESS = 31;
        public const int INTERMEDIATE_DIANNE_ADDRESS = 16;

        public override string DeviceTypeName
        {
            get
            {
                return Resources.SenseaTR3000;
            }
        }

        public override Image DeviceImageBoxed50
        {
            get
            {
                return Resources.sensea_repeater_tr50;
            }
        }

        public override Image DeviceImage16
        {
            get
            {
                return Resources.sensea_repeater_tr16;
            }
        }

        public override Image DeviceImage32
        {
            get
            {
                return Resources.sensea_repeater_tr32;
            }
        }

        public override Image DeviceImage64
        {
            get
            {
                return Resources.sensea_repeater_tr64;
            }
        }

        public SenseaRepeaterTR3000()
            : base()
        {
        }

        public SenseaRepeaterTR3000(int address)
            : base(address)
        {
        }

        public SenseaRepeaterTR3000(int address, int typeID)
            : base(address, typeID)
        {
        }

        public SenseaRepeaterTR3000(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
        }

        public override string CreateText(int address)
        {
            // The intermediate check comes first, so a flagged address never reaches the numbered
            // format. CreateText does not check the address against the range above.
            if (sIsIntermediate(address))
            {
                return Resources.Intermediate;
            }
            else
            {
                // The address is the single format argument, so 20 gives TR3000Number formatted
                // with 20 as argument 0.
                return string.Format(Resources.TR3000Number, address);
            };
        }
    }
}
