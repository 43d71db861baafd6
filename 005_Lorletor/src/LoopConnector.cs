/*
 * Abstract base for a link to a device loop. Subclasses implement connecting, configuring and
 * reading, and fill the protected device and dual-address lists. Callers hook in through delegate
 * fields for dual-address detection, state changes, byte-level communication logging and event
 * logging. Optional abilities such as test LEDs and addressing are separate interfaces a subclass
 * may add, and Device.TestLED checks for one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace Lorletor
{
    // Represents a link to a connected loop, which contains a collection of Devices.
    public abstract class LoopConnector
    {
        public dualAddress DualAddressFound = null;
        public Device.StateChange DeviceStateChanged = null;
        public delCommIoLogger CommIoLogger = null;
        public delEventLogger EventLogger = null;
        public Form MainWindow = null;

        public abstract bool Configured { get; }
        public abstract bool Connected { get; }
        public abstract string ConnectTarget { get; }
        public abstract Type DeviceClass { get; }
        public abstract Image Logo16x16 { get; }
        public abstract Image Logo32x32 { get; }
        public abstract void Connect();
        public abstract void Disconnect();
        public abstract bool Configure();
        public abstract void ReadSettings();
        public bool PreAddressExistingEnabled = false;
        public abstract void PreAddressExisting();
        public abstract void ReadAnalogueValues();

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by callers affect the
        /// connector.
        /// </summary>
        protected List<Device> devices = new List<Device>();
        public List<Device> Devices
        {
            get { return devices; }
        }

        public int DeviceCount
        {
            get { return devices.Count; }
        }


        protected List<byte> dualAddresses = new List<byte>();
        /// <summary>
        /// True only for addresses a subclass has recorded in dualAddresses.
        /// </summary>
        public bool DualAddress(byte address)
        {
            return dualAddresses.Contains(address);
        }
        /// <summary>
        /// The overridable send runs before the local list is cleared; the base send is empty, so
        /// by default only the local list is reset.
        /// </summary>
        public void ResetDualAddressFlag()
        {
            sendResetDualAddressFlag();
            dualAddresses.Clear();
        }
        protected virtual void sendResetDualAddressFlag()
        {
        }

        /// <summary>
        /// Resets the device list, the dual addresses and the pre-addressing flag together.
        /// </summary>
        protected void xClearData()
        {
            devices.Clear();
            dualAddresses.Clear();
            PreAddressExistingEnabled = false;
        }


        /// <summary>
        /// Device.TestLED calls TestLED(Address, value) only when the loop implements this
        /// interface.
        /// </summary>
        public interface ISupportTestLED
        {
            List<Device> Devices { get; }
            int DeviceCount { get; }
            void TestLED(byte address, bool onOff);
        }

        public interface ISupportAddressing
        {
            void RemoveAddresses();
            void SoftAddress();
            void PreAddress();
            void PreAddress(byte count);
        }

        public enum CommDirection
        {
            Send,
            Recv,
        }
        public delegate void dualAddress(Device d);
        public delegate void delCommIoLogger(CommDirection dir, byte data);
        public delegate void delEventLogger(string text);
    }
}
