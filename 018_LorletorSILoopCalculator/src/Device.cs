/*
 * Describes one device on a loop as plain public fields: its address and type, its idle, alarm and
 * LED currents, its pricing, and an optional list of spur devices hung off it, each itself a
 * Device. Equals, GetHashCode and Clone treat the spur list and the Results object as part of the
 * value, so comparison and copying go down the whole spur tree. UpdateData refills the electrical
 * and product fields from an OrderProduct and is reached through Loop.UpdateDeviceData, which
 * finds the device by address. Results holds the computed voltage drops and currents and points
 * back at its device.
 */
using System;
using System.Collections.Generic;
using Lorletor.Utils.XML;

namespace Lorletor.SI.LoopCalculator
{
    public class Device : ICloneable
    {
        /// <summary>
        /// Values of SpurCableIndex: the first and the second spur cable of a device.
        /// </summary>
        public const int SPUR_CABLE_0 = 0;
        public const int SPUR_CABLE_1 = 1;

        public int Address;
        public int Type;
        public int Count;
        public int LengthToNext;
        public decimal IdleCurrent = 0.0M;
        public decimal AlarmCurrent = 0.0M;
        public decimal LEDExtraCurrent = 0.0M;
        public decimal VoltageLow = 0.0M;
        public bool IsSounder;
        public bool IsIO;
        public bool IsZMU;
        public bool NetPriceKnown;
        public decimal NetPrice;
        public string NetProdCode = "";
        /// <summary>
        /// Each spur device is a full Device, so spurs can nest; Equals, GetHashCode and Clone all
        /// recurse into this list.
        /// </summary>
        public List<Device> SpurDevices = new List<Device>();
        public int SpurCableLength0;
        public int SpurCableLength1;
        public int SpurDevicesInAlarm0 = 2;
        public int SpurDevicesInAlarm1 = 2;
        /// <summary>
        /// Meant to hold SPUR_CABLE_0 or SPUR_CABLE_1; nothing in this class checks the range.
        /// </summary>
        public int SpurCableIndex;
        public decimal SpurEndNodeCurrent = 0.0015M;
        /// <summary>
        /// May be null; Equals, GetHashCode and Clone each test for null before using it.
        /// </summary>
        public DeviceResult Results;
        /// <summary>
        /// TypeDesc and ProductDesc start empty rather than null because Equals and GetHashCode
        /// call methods on them directly.
        /// </summary>
        public string TypeDesc = "";
        public string ProductDesc = "";

        public Device() { }
        public Device(int address, int type)
        {
            Address = address;
            Type = type;
        }

        #region IClonable

        public override bool Equals(object obj)
        {
            var rhs = obj as Device;
            if (rhs == null)
                return false;
            // A device with results never equals one without results; when both are null, the
            // check falls through to the field comparison.
            if (Results == null && rhs.Results != null || Results != null && rhs.Results == null)
                return false;
            else if (Results != null && !Results.Equals(rhs.Results))
                return false;

            // The spur list is compared with Collections.AllEquals rather than by list reference.
            return Address == rhs.Address && Type == rhs.Type && Count == rhs.Count && LengthToNext == rhs.LengthToNext
                && IdleCurrent == rhs.IdleCurrent && AlarmCurrent == rhs.AlarmCurrent && LEDExtraCurrent == rhs.LEDExtraCurrent && VoltageLow == rhs.VoltageLow
                && IsSounder == rhs.IsSounder && IsIO == rhs.IsIO && IsZMU == rhs.IsZMU
                && NetPriceKnown == rhs.NetPriceKnown && NetPrice == rhs.NetPrice && NetProdCode == rhs.NetProdCode
                && Collections.AllEquals(SpurDevices, rhs.SpurDevices)
                && SpurCableLength0 == rhs.SpurCableLength0 && SpurCableLength1 == rhs.SpurCableLength1
                && SpurDevicesInAlarm0 == rhs.SpurDevicesInAlarm0 && SpurDevicesInAlarm1 == rhs.SpurDevicesInAlarm1
                && SpurCableIndex == rhs.SpurCableIndex && SpurEndNodeCurrent == rhs.SpurEndNodeCurrent
                && ProductDesc.Equals(rhs.ProductDesc) && TypeDesc.Equals(rhs.TypeDesc);
        }
        public override int GetHashCode()
        {
            // Built only from the compared fields, with SpurDevices hashed by element, so equal
            // devices get equal hashes.
            var hash = 0;
            hash ^= Address.GetHashCode();
            hash ^= Type.GetHashCode();
            hash ^= Count.GetHashCode();
            hash ^= LengthToNext.GetHashCode();
            hash ^= IdleCurrent.GetHashCode();
            hash ^= AlarmCurrent.GetHashCode();
            hash ^= LEDExtraCurrent.GetHashCode();
            hash ^= VoltageLow.GetHashCode();
            hash ^= IsSounder.GetHashCode();
            hash ^= IsIO.GetHashCode();
            hash ^= IsZMU.GetHashCode();
            hash ^= NetPriceKnown.GetHashCode();
            hash ^= NetProdCode.GetHashCode();
            hash ^= NetPrice.GetHashCode();
            foreach (var sd in SpurDevices)
                hash ^= sd.GetHashCode();
            hash ^= SpurCableLength0.GetHashCode();
            hash ^= SpurCableLength1.GetHashCode();
            hash ^= SpurDevicesInAlarm0.GetHashCode();
            hash ^= SpurDevicesInAlarm1.GetHashCode();
            hash ^= SpurCableIndex.GetHashCode();
            hash ^= SpurEndNodeCurrent.GetHashCode();
            if (Results != null)
                hash ^= Results.GetHashCode();
            hash ^= ProductDesc.GetHashCode();
            hash ^= TypeDesc.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Makes a deep copy: each spur device is cloned recursively and Results is cloned, so
        /// editing the copy's spur list leaves the original untouched.
        /// </summary>
        public object Clone()
        {
            var d = new Device();
            d.Address = Address;
            d.Type = Type;
            d.Count = Count;
            d.LengthToNext = LengthToNext;
            d.IdleCurrent = IdleCurrent;
            d.AlarmCurrent = AlarmCurrent;
            d.LEDExtraCurrent = LEDExtraCurrent;
            d.VoltageLow = VoltageLow;
            d.IsSounder = IsSounder;
            d.IsIO = IsIO;
            d.IsZMU = IsZMU;
            d.NetPriceKnown = NetPriceKnown;
            d.NetPrice = NetPrice;
            d.NetProdCode = NetProdCode;
            foreach (var sd in SpurDevices)
                d.SpurDevices.Add(sd.Clone() as Device);
            d.SpurCableLength0 = SpurCableLength0;
            d.SpurCableLength1 = SpurCableLength1;
            d.SpurDevicesInAlarm0 = SpurDevicesInAlarm0;
            d.SpurDevicesInAlarm1 = SpurDevicesInAlarm1;
            d.SpurCableIndex = SpurCableIndex;
            d.SpurEndNodeCurrent = SpurEndNodeCurrent;
            if (Results != null)
                d.Results = Results.Clone() as DeviceResult;
            d.ProductDesc = ProductDesc;
            d.TypeDesc = TypeDesc;
            return d;
        }
        #endregion

        #region Custom methods

        /// <summary>
        /// Stores the new length to the next device. It then either loads the currents from the
        /// product or, when product is null, zeroes the currents and clears the price and product
        /// code. A non-null product leaves NetPrice and NetPriceKnown as they were.
        /// </summary>
        public void UpdateData(int length, OrderProduct product, OrderProduct.ALARM alarm)
        {
            LengthToNext = length;
            if (product != null)
            {
                IdleCurrent = product.CurrentIdle;
                // Low and High each pick their own alarm current; any other ALARM value falls back
                // to the medium current.
                switch (alarm)
                {
                    case OrderProduct.ALARM.Low: AlarmCurrent = product.CurrentAlarmLow; break;
                    case OrderProduct.ALARM.High: AlarmCurrent = product.CurrentAlarmHigh; break;
                    default: AlarmCurrent = product.CurrentAlarmMed; break;
                }
                LEDExtraCurrent = product.CurrentLEDExtra;
                // VoltageLow is set to a fixed 28 rather than read from the product.
                VoltageLow = 28M;
                NetProdCode = product.ID;
            }
            else
            {
                IdleCurrent = 0.0M;
                AlarmCurrent = 0.0M;
                LEDExtraCurrent = 0.0M;
                VoltageLow = 0.0M;
                NetPrice = 0M;
                NetPriceKnown = false;
                NetProdCode = "";
            }
        }

        #endregion
    }
}
