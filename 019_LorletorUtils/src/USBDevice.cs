/*
 * Immutable record of a device's two identifiers and its description, set once in the constructor
 * and never changed.
 */
using System;

namespace Lorletor.Utils
{
    public class USBDevice
    {
        public USBDevice(String deviceID, String pnpDeviceID, String desc)
        {
            this.DeviceID = deviceID;
            this.PnpDeviceID = pnpDeviceID;
            this.Description = desc;
        }

        public String DeviceID { get; }
        public String PnpDeviceID { get; }
        public String Description { get; }
    }
}
