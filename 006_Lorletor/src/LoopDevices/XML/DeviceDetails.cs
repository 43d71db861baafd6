using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Lorletor.LoopDevices;
using Lorletor.Reports.XML;
using Lorletor.Utils;

namespace Lorletor.LoopDevices.XML {
    /// <summary>
    /// Resposible for displaying basic information about a device
    /// </summary>
    public abstract class DeviceDetails<Base> : XmlReportSource, XmlReportChoice where Base : Device {
        /// <summary>
        /// Each implementor of Base must declare a public const DeviceID typed as byte. The boxed
        /// constant is unboxed straight to byte, so any other integer type throws.
        /// </summary>
        public void AddData(XmlNode node, string name, object dataSource) {
            // Get a list of implementors of Base
            foreach (var imp in Reflection.ImplementorsOf(new Type[] { typeof(Base) })) {
                // Create a device of this type
                var dev = Device.CreateDefault((byte) imp.GetField("DeviceID").GetRawConstantValue(), imp.BaseType);

                // Get the base type of this device (the one that derives directly from DeviceI)
                var deviceBase = imp;
                // Stops at the class directly below DeviceI. If imp already derives from DeviceI
                // directly, it is its own base. A type without DeviceI in its chain walks up past
                // object and throws.
                while (deviceBase.BaseType != typeof(DeviceI))
                    deviceBase = deviceBase.BaseType;

                // Add the row to the XmlNode
                XmlNode deviceNode = node.AppendChild(node.OwnerDocument.CreateElement(name));
                // Writes one element per implementor, named by the caller, with id, name and
                // basetype children.
                deviceNode.AppendChild(node.OwnerDocument.CreateElement("id"))
                    .AppendChild(node.OwnerDocument.CreateTextNode(dev.TypeID.ToString()));
                deviceNode.AppendChild(node.OwnerDocument.CreateElement("name")).
                    AppendChild(node.OwnerDocument.CreateTextNode(dev.DeviceTypeName));
                deviceNode.AppendChild(node.OwnerDocument.CreateElement("basetype"))
                    .AppendChild(node.OwnerDocument.CreateTextNode(deviceBase.Name));
            }
        }

        /// <summary>
        /// Returns one row per implementor of Base, for use as a selection list.
        /// </summary>
        public DataTable GetChoices() {
            DataTable devices = new DataTable();
            devices.Columns.Add("ID", typeof(byte));
            devices.Columns.Add("Name", typeof(string));

            // Get a list of implementors of Base
            foreach (var imp in Reflection.ImplementorsOf(new Type[] { typeof(Base) })) {
                // Create a device of this type
                var dev = Device.CreateDefault((byte) imp.GetField("DeviceID").GetRawConstantValue(), typeof(Base));

                // Add to the report
                devices.Rows.Add(dev.TypeID, dev.DeviceTypeName);
            }

            return devices;
        }
    }

    public class AllDeviceDetails : DeviceDetails<DeviceI> {}
    public class FireDeviceDetails : DeviceDetails<FireDevice> { }
    public class LightingDeviceDetailsEC2 : DeviceDetails<LightingDeviceEC2> { }
}
