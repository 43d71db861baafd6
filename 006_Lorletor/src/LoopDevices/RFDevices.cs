/*
 * Decodes the two status bytes reported by RF loop devices into alarm, activity and fault flags
 * and into readable status text, with each rule depending on a device category. Categories come
 * from type checks on a device, either given directly or built from a type byte as a default
 * instance. All bit tests go through xsIsBitSet, which numbers bits from 1 for the least
 * significant bit, and the text builders join entries through xsAppend so separators appear only
 * between items.
 */
using System.Text;
using Lorletor.LoopDevices.Properties;

namespace Lorletor.LoopDevices
{
    public static class RFDevices
    {
        /// <summary>
        /// The category selects which bits each status method reads, and the same bit can carry a
        /// different meaning in different categories.
        /// </summary>
        public enum DEVITECATEGORY { Detector, DetectorAV, CallPoint, Sounder, IOUnit, Booster };

        /**********************************
         * Status
         **********************************/
        public static bool sIsInAlarm(DEVITECATEGORY type, byte status1, byte status2)
        {
            // Sounders and boosters never report alarm; IO units are in alarm on status2 bit 4 or
            // any of status1 bits 5 to 7, and every other category on status2 bit 4 alone.
            if (type == DEVITECATEGORY.Sounder
                || type == DEVITECATEGORY.Booster)
            {
                return false;
            }
            if (type == DEVITECATEGORY.IOUnit)
            {
                return xsIsBitSet(status2, 4) || xsIsBitSet(status1, 5)
                        || xsIsBitSet(status1, 6) || xsIsBitSet(status1, 7);
            }
            return xsIsBitSet(status2, 4);
        }

        public static bool sIsSounderActive(DEVITECATEGORY type, byte status1, byte status2)
        {
            // Status1 bit 1 means sounder activity only for DetectorAV and Sounder; for a call
            // point the same bit means activation, as sIsCallPointActive reads it.
            return (type == DEVITECATEGORY.DetectorAV || type == DEVITECATEGORY.Sounder)
                && xsIsBitSet(status1, 1);
        }

        public static bool sIsCallPointActive(DEVITECATEGORY type, byte status1, byte status2)
        {
            return type == DEVITECATEGORY.CallPoint && xsIsBitSet(status1, 1);
        }

        public static bool sIsBeaconActive(DEVITECATEGORY type, byte status1, byte status2)
        {
            return (type == DEVITECATEGORY.DetectorAV || type == DEVITECATEGORY.Sounder)
                && xsIsBitSet(status1, 2);
        }

        public static bool sIsFault(DEVITECATEGORY type, byte status1, byte status2)
        {
            // Status2 bits 1, 5 and 8 are faults for every category and are checked before the
            // per-category rules.
            if (xsIsBitSet(status2, 1) || xsIsBitSet(status2, 5) || xsIsBitSet(status2, 8))
            {
                return true;
            }

            switch (type)
            {
                case DEVITECATEGORY.Booster:
                    return xsIsBitSet(status2, 6) || xsIsBitSet(status2, 7);
                case DEVITECATEGORY.IOUnit:
                    // For IO units and the default branch (Detector, DetectorAV, Sounder) a clear
                    // status1 bit 4 counts as a fault, whereas call points and boosters do not
                    // test that bit.
                    return xsIsBitSet(status1, 2) || xsIsBitSet(status1, 3)
                            || !xsIsBitSet(status1, 4)
                            || xsIsBitSet(status2, 1) || xsIsBitSet(status2, 2);
                case DEVITECATEGORY.CallPoint:
                    return xsIsBitSet(status2, 2)		//Int battery fault
                            || xsIsBitSet(status1, 5) || xsIsBitSet(status1, 6);
                default:
                    return xsIsBitSet(status2, 2)		//Int battery fault
                            || !xsIsBitSet(status1, 4)
                            || xsIsBitSet(status1, 5) || xsIsBitSet(status1, 6);
            }
        }

        public static bool sIsLEDActive(DEVITECATEGORY type, byte status1, byte status2)
        {
            // Alarm forces the LED flag on; a booster never reports LED activity because
            // sIsInAlarm is always false for boosters.
            if (sIsInAlarm(type, status1, status2))
            {
                return true;
            }
            if (type == DEVITECATEGORY.Booster)
            {
                return false;
            }
            return xsIsBitSet(status2, 3);
        }

        public static string sGenStatusDesc(DEVITECATEGORY type, byte status1, byte status2)
        {
            StringBuilder strBuilder = new StringBuilder();

            // Boosters get their own list of status2 faults and no activation text, while all
            // other categories list faults first and activations after them.
            if (type == DEVITECATEGORY.Booster)
            {
                if (xsIsBitSet(status2, 1))
                {	// tampered
                    xsAppend(strBuilder, Resources.TamperFault);
                }
                if (xsIsBitSet(status2, 5))
                {
                    xsAppend(strBuilder, Resources.SystemFault);
                }
                if (xsIsBitSet(status2, 6))
                {
                    xsAppend(strBuilder, Resources.ChargerFault);
                }
                if (xsIsBitSet(status2, 7))
                {
                    xsAppend(strBuilder, Resources.BatteryFault);
                }
                if (xsIsBitSet(status2, 8))
                {	// device missing
                    xsAppend(strBuilder, Resources.DeviceMissing);
                }
            }
            else
            {
                xsBuildIOFaultsStatus(strBuilder, type, status1, status2);

                xsBuildIOActivationStatus(strBuilder, type, status1, status2);
            }

            // With nothing appended the result is the single Healthy entry, so the returned text
            // is never empty.
            if (strBuilder.Length == 0)
            {
                xsAppend(strBuilder, Resources.Healthy);
            }

            return strBuilder.ToString();
        }

        private static void xsAppend(StringBuilder build, string state)
        {
            // The separator is written only when something already precedes, so appending A then B
            // gives A, separator, B.
            if (build.Length > 0)
            {
                build.Append(Resources.LiveStatusSeperator);
            }
            build.Append(state);
        }

        private static void xsBuildIOFaultsStatus(StringBuilder build, DEVITECATEGORY type, byte status1, byte status2)
        {
            if (xsIsBitSet(status2, 1))
            {	// tampered
                xsAppend(build, Resources.TamperFault);
            }

            if (xsIsBitSet(status2, 2))
            {	// IO low battery
                xsAppend(build, Resources.LowBatteryFault);
            }

            if (xsIsBitSet(status2, 5))
            {	// fault
                if (type == DEVITECATEGORY.IOUnit)
                {
                    // Remembering the length shows whether any channel fault was added; if none
                    // was, a generic device fault is added instead, so status2 bit 5 always
                    // produces at least one entry for IO units.
                    int index = build.Length;
                    if (!xsIsBitSet(status1, 4))
                    {
                        if (xsIsBitSet(status1, 1))
                        {
                            xsAppend(build, string.Format(Resources.ChannelNumberFault, 1));
                        }
                        if (xsIsBitSet(status1, 2))
                        {
                            xsAppend(build, string.Format(Resources.ChannelNumberFault, 2));
                        }
                        if (xsIsBitSet(status1, 3))
                        {
                            xsAppend(build, string.Format(Resources.ChannelNumberFault, 3));
                        }
                    }
                    if (index == build.Length)
                    {
                        xsAppend(build, Resources.DeviceFault);
                    }
                }
                else if (type == DEVITECATEGORY.Detector
                        || type == DEVITECATEGORY.DetectorAV
                        || type == DEVITECATEGORY.CallPoint
                        || type == DEVITECATEGORY.Sounder)
                {
                    int index = build.Length;
                    // Call points skip this data-fault check; for other categories a clear status1
                    // bit 4 adds a device fault here, which also stops the fallback below from
                    // adding a second one.
                    if (type != DEVITECATEGORY.CallPoint && !xsIsBitSet(status1, 4))
                    { // data fault
                        xsAppend(build, Resources.DeviceFault);
                    }
                    if (xsIsBitSet(status1, 5))
                    {
                        xsAppend(build, Resources.DriftFault);
                    }
                    if (xsIsBitSet(status1, 6))
                    {
                        xsAppend(build, Resources.ChamberFault);
                    }
                    if (index == build.Length)
                    {
                        xsAppend(build, Resources.DeviceFault);
                    }
                }
            }

            // Device missing is added last among the faults, after any fault detail.
            if (xsIsBitSet(status2, 8))
            {	// device missing
                xsAppend(build, Resources.DeviceMissing);
            }
        }

        private static void xsBuildIOActivationStatus(StringBuilder build, DEVITECATEGORY type, byte status1, byte status2)
        {
            if (xsIsBitSet(status2, 3))
            {	// LED on
                xsAppend(build, Resources.LEDOn);
            }

            if (xsIsBitSet(status2, 4))
            {	// alarm
                xsAppend(build, Resources.Alarm);
            }

            if (type == DEVITECATEGORY.Detector
                || type == DEVITECATEGORY.DetectorAV
                || type == DEVITECATEGORY.Sounder)
            {
                if (xsIsBitSet(status1, 1))
                { // sounder on
                    xsAppend(build, Resources.SounderOn);
                }
                if (xsIsBitSet(status1, 2))
                {
                    xsAppend(build, Resources.BeaconOn);
                }
                if (xsIsBitSet(status1, 3))
                {
                    xsAppend(build, Resources.PulsedSound);
                }
            }

            if (type == DEVITECATEGORY.CallPoint && xsIsBitSet(status1, 1))
            { // CP active
                xsAppend(build, Resources.Active);
            }

            // Channel alarms from status1 bits 5 to 7 are listed only while status1 bit 8 is
            // clear.
            if (type == DEVITECATEGORY.IOUnit && !xsIsBitSet(status1, 8))
            {
                if (xsIsBitSet(status1, 5))
                {
                    xsAppend(build, string.Format(Resources.ChannelNumberAlarm, 1));
                }
                if (xsIsBitSet(status1, 6))
                {
                    xsAppend(build, string.Format(Resources.ChannelNumberAlarm, 2));
                }
                if (xsIsBitSet(status1, 7))
                {
                    xsAppend(build, string.Format(Resources.ChannelNumberAlarm, 3));
                }
            }
        }

        /**********************************
         * Bit operation
         **********************************/
        private static bool xsIsBitSet(byte bits, byte bitPos)
        {
            // Bit positions run from 1, so bitPos 1 gives mask 1, bitPos 4 gives mask 8 and bitPos
            // 8 gives mask 128.
            byte bitMask = (byte)(1 << (bitPos - 1));	// bitPos counting from 1

            return ((bits & bitMask) == bitMask);
        }

        /**********************************
         * Get category by device type
         **********************************/
        public static DEVITECATEGORY sGetCategory(byte type)
        {
            // The type byte is turned into a default device instance, with FireDevice passed as
            // the base type, and then classified by the type checks below.
            return sGetCategory(Device.CreateDefault(type, typeof(FireDevice)));
        }

        public static DEVITECATEGORY sGetCategory(Device device)
        {
            // Checks run in a fixed order, so a device matching several types takes the first
            // match; a device that is both input and output becomes DetectorAV before the plain
            // Detector check is reached.
            if (device is Device.IBoosterType)
                return DEVITECATEGORY.Booster;
            if (device is Device.IOType)
                return DEVITECATEGORY.IOUnit;
            if (device is Device.ICallPointType)
                return DEVITECATEGORY.CallPoint;
            if (device is Device.InputDevice
                    && device is Device.OutputDevice)
                return DEVITECATEGORY.DetectorAV;
            if (device is Device.InputDevice)
                return DEVITECATEGORY.Detector;
            if (device is Device.SounderType)
                return DEVITECATEGORY.Sounder;

            // Any device that matches none of the checks is treated as an IO unit.
            return DEVITECATEGORY.IOUnit;
        }
    }
}
