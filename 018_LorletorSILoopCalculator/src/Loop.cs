/*
 * Holds one detection loop: its supply and limit settings, the cable used, and the list of devices
 * on it. Equals and Clone go down into the cable and every device, while GetHashCode mixes in only
 * the device count, so it stays consistent with Equals. UpdateDeviceData is the entry point for
 * changing one device's length and product: it finds the device by address and hands back its
 * previous length.
 */
using System;
using System.Collections.Generic;
using Lorletor.Utils.XML;

namespace Lorletor.SI.LoopCalculator
{
    public class Loop : ICloneable
    {
        public int Number;
        public decimal Voltage = 0.0M;
        /// <summary>
        /// Each new loop gets its own W2_5 cable instance, so editing one loop's cable does not
        /// change another loop's.
        /// </summary>
        public Cable CableType = new Cable(Cable.TYPE.W2_5);
        public int LEDsIlluminated = 10;
        public int LengthToFirst;
        public int MaxSounders;
        public int MaxIOs;
        public int MaxSounderIOs;
        public int MaxDevices;
        public int MaxZMUDevices;
        public decimal LoopSignalCurrent;
        public decimal CurrentMarkUp = 1M;
        public decimal LowWarningPercent = 0.25M;
        public decimal HighWarningPercent = 0.5M;
        public decimal MaxVoltDrop = 7M;
        public List<Device> Devices = new List<Device>();
        public int SettingLength;
        public int SettingLengthStart;
        public int SettingLengthEnd;

        public Loop() { }
        public Loop(int number) { Number = number; }

        #region IClonable

        public override bool Equals(object obj)
        {
            var rhs = obj as Loop;
            if (rhs == null)
                return false;
            // CableType is compared through Cable's Equals, and the device list through
            // Collections.AllEquals.
            return Number == rhs.Number && Voltage == rhs.Voltage
                && CableType.Equals(rhs.CableType)
                && LEDsIlluminated == rhs.LEDsIlluminated
                && LengthToFirst == rhs.LengthToFirst && MaxSounders == rhs.MaxSounders
                && MaxIOs == rhs.MaxIOs && MaxSounderIOs == rhs.MaxSounderIOs
                && MaxDevices == rhs.MaxDevices && MaxZMUDevices == rhs.MaxZMUDevices
                && LoopSignalCurrent == rhs.LoopSignalCurrent
                && LowWarningPercent == rhs.LowWarningPercent && HighWarningPercent == rhs.HighWarningPercent
                && CurrentMarkUp == rhs.CurrentMarkUp && MaxVoltDrop == rhs.MaxVoltDrop
                && SettingLength == rhs.SettingLength && SettingLengthStart == rhs.SettingLengthStart && SettingLengthEnd == rhs.SettingLengthEnd
                && Collections.AllEquals(Devices, rhs.Devices);
        }
        public override int GetHashCode()
        {
            // Only values compared by Equals are mixed in; the device list adds its count, so equal
            // loops hash the same.
            return Number.GetHashCode() ^ Voltage.GetHashCode()
                ^ CableType.GetHashCode()
                ^ LEDsIlluminated.GetHashCode()
                ^ LengthToFirst.GetHashCode() ^ MaxSounders.GetHashCode()
                ^ MaxIOs.GetHashCode() ^ MaxSounderIOs.GetHashCode()
                ^ MaxDevices.GetHashCode() ^ MaxZMUDevices.GetHashCode()
                ^ LoopSignalCurrent.GetHashCode()
                ^ CurrentMarkUp.GetHashCode() ^ LowWarningPercent.GetHashCode() ^ HighWarningPercent.GetHashCode()
                ^ MaxVoltDrop.GetHashCode()
                ^ Devices.Count.GetHashCode()
                ^ SettingLength.GetHashCode() ^ SettingLengthStart.GetHashCode() ^ SettingLengthEnd.GetHashCode();
        }

        public object Clone()
        {
            var l = new Loop();
            l.Number = Number;
            l.Voltage = Voltage;
            l.CableType = CableType.Clone() as Cable;
            l.LEDsIlluminated = LEDsIlluminated;
            l.LengthToFirst = LengthToFirst;
            l.MaxSounders = MaxSounders;
            l.MaxIOs = MaxIOs;
            l.MaxSounderIOs = MaxSounderIOs;
            l.MaxDevices = MaxDevices;
            l.MaxZMUDevices = MaxZMUDevices;
            l.LoopSignalCurrent = LoopSignalCurrent;
            l.LowWarningPercent = LowWarningPercent;
            l.HighWarningPercent = HighWarningPercent;
            l.CurrentMarkUp = CurrentMarkUp;
            l.MaxVoltDrop = MaxVoltDrop;
            l.SettingLength = SettingLength;
            l.SettingLengthStart = SettingLengthStart;
            l.SettingLengthEnd = SettingLengthEnd;
            // Each device is cloned deeply through Device.Clone, so the new loop shares no device
            // objects with this one.
            foreach (var d in Devices)
                l.Devices.Add(d.Clone() as Device);
            return l;
        }
        #endregion

        #region Custom methods

        /// <summary>
        /// The display text comes from a resource format string filled with the loop number.
        /// </summary>
        public override string ToString()
        {
            return string.Format(Properties.Resources.LoopNumber, Number);
        }

        /// <summary>
        /// Searches only the top-level Devices, not spur devices, and stops at the first address
        /// match. It writes that device's old LengthToNext into oldLength, then calls UpdateData.
        /// If no device has the address, nothing changes and oldLength keeps the caller's value.
        /// For example, a device at address 5 with LengthToNext 40, updated with length 60, leaves
        /// oldLength at 40 and the device at 60.
        /// </summary>
        public void UpdateDeviceData(int address, int length, OrderProduct product, OrderProduct.ALARM volume, ref int oldLength)
        {
            foreach (Device d in Devices)
                if (d.Address == address)
                {
                    oldLength = d.LengthToNext;
                    d.UpdateData(length, product, volume);
                    return;
                }
        }

        #endregion
    }
}
