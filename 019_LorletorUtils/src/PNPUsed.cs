/*
 * Immutable records of drive and partition data, each value set once in its constructor.
 * PNPRelationship pairs an Antecedent string with a Dependent string, and its sParse pulls the
 * quoted value out of such a string. PNPFullDrive holds a drive letter and volume serial alongside
 * a serial number, fields that PNPLogicalDrive and PNPPhysicalDrive carry separately.
 */
using System.Linq;
using System.Management;
using System.Text;

namespace Lorletor.Utils
{
    public class PNPFullDrive
    {
        public string DriveLetter { get; }
        public string VolumeSerial { get; }
        public string SerialNumber { get; }

        public PNPFullDrive(string driveLetter, string volumeSerial, string serialNumber)
        {
            DriveLetter = driveLetter;
            VolumeSerial = volumeSerial;
            SerialNumber = serialNumber;
        }
    }

    public class PNPRelationship
    {
        public string Antecedent { get; }
        public string Dependent { get; }

        /// <summary>
        /// Returns the text inside the first pair of double quotes and undoes backslash escapes.
        /// Characters before the first quote are ignored, a backslash makes the next character
        /// literal, and the next unescaped quote ends the value. For example, Foo.Id="C:\\d" yields
        /// C:\d. Null input, or input without a quote, gives an empty string. Without a closing
        /// quote, everything after the opening quote is returned.
        /// </summary>
        public static string sParse(string antOrDep)
        {
            StringBuilder onto = null;
            bool escaped = false;
            var compare = antOrDep ?? string.Empty;
            for (int i = 0; i < compare.Length; i++)
            {
                var c = compare[i];
                if (onto == null)
                {
                    if (c == '"')
                        onto = new StringBuilder();
                }
                else if(escaped)
                {
                    // The escaped character is kept as text, whether it is a quote or a backslash.
                    onto.Append(c);
                    escaped = false;
                }
                else
                {
                    if (c == '"')
                        break;
                    else if (c == '\\')
                        escaped = true;
                    else
                        onto.Append(c);
                }
            }
            return (onto?.ToString() ?? string.Empty);
        }

        public PNPRelationship(string antecedent, string dependent)
        {
            Antecedent = antecedent;
            Dependent = dependent;
        }
    }

    /// <summary>
    /// Represents a Win32_DiskPartition
    /// </summary>
    public class PNPDiskPartition
    {
        public string DeviceID { get; }
        public string Name { get; }
        public string PnpDeviceID { get; }

        public PNPDiskPartition(string deviceId, string name, string pnpDeviceId)
        {
            DeviceID = deviceId;
            Name = name;
            PnpDeviceID = pnpDeviceId;
        }
    }

    /// <summary>
    /// Represents a Win32_LogicalDisk
    /// </summary>
    public class PNPLogicalDrive
    {
        public string DeviceID { get; }
        public string DriveLetter { get; }
        public string VolumeSerial { get; }
        public string PnpDeviceID { get; }

        public PNPLogicalDrive(string deviceId, string driveLetter, string volumeSerial, string pnpDeviceId)
        {
            DeviceID = deviceId;
            DriveLetter = driveLetter;
            VolumeSerial = volumeSerial;
            PnpDeviceID = pnpDeviceId;
        }
    }

    public class PNPPhysicalDrive
    {
        public string DeviceID { get; }
        public string SerialNumber { get; }
        public string PnpDeviceID { get; }

        public PNPPhysicalDrive(string deviceId, string serialNumber, string pnpDeviceId)
        {
            DeviceID = deviceId;
            SerialNumber = serialNumber;
            PnpDeviceID = pnpDeviceId;
        }
    }
}
