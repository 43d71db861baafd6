/*
 * Holds the values worked out for one device: the currents it draws at idle and in alarm, and the
 * voltage drops on the loop and on its spur for both states.
 */
using System;

namespace Lorletor.SI.LoopCalculator
{
    public class DeviceResult : ICloneable
    {
        /// <summary>
        /// Links back to the device these figures belong to; both Equals and Clone handle it by
        /// reference.
        /// </summary>
        public Device Device;
        public decimal VoltageDropIdle;
        public decimal VoltageDropAlarm;
        public decimal SpurVoltageDropIdle;
        public decimal SpurVoltageDropAlarm;
        public decimal CurrentIdle;
        public decimal CurrentAlarm;

        /// <summary>
        /// Only the two currents are set here; the four voltage drops stay at zero until they are
        /// assigned.
        /// </summary>
        public DeviceResult(Device d, decimal currentIdle, decimal currentAlarm)
        {
            Device = d;
            CurrentIdle = currentIdle;
            CurrentAlarm = currentAlarm;
        }

        #region IClonable

        public override bool Equals(object obj)
        {
            var rhs = obj as DeviceResult;
            if (rhs == null)
                return false;
            // Device is compared by reference, so two results match only if they point at the same
            // Device object, even when another Device would be equal by value.
            return Device == rhs.Device
                && VoltageDropIdle == rhs.VoltageDropIdle && VoltageDropAlarm == rhs.VoltageDropAlarm
                && SpurVoltageDropIdle == rhs.SpurVoltageDropIdle && SpurVoltageDropAlarm == rhs.SpurVoltageDropAlarm
                && CurrentIdle == rhs.CurrentIdle && CurrentAlarm == rhs.CurrentAlarm;
        }
        public override int GetHashCode()
        {
            // Combines the hashes of the fields that Equals compares, so equal results hash
            // alike. Device is compared by reference, so its reference hash is used; this also
            // stops the recursion through Device.Results.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Device)
                ^ VoltageDropIdle.GetHashCode() ^ VoltageDropAlarm.GetHashCode()
                ^ SpurVoltageDropIdle.GetHashCode() ^ SpurVoltageDropAlarm.GetHashCode()
                ^ CurrentIdle.GetHashCode() ^ CurrentAlarm.GetHashCode();
        }

        public object Clone()
        {
            // The copy points at the same Device object as the source.
            var d = new DeviceResult(Device, CurrentIdle, CurrentAlarm);
            d.VoltageDropIdle = VoltageDropIdle;
            d.VoltageDropAlarm = VoltageDropAlarm;
            d.SpurVoltageDropIdle = SpurVoltageDropIdle;
            d.SpurVoltageDropAlarm = SpurVoltageDropAlarm;
            return d;
        }
        #endregion
    }
}
