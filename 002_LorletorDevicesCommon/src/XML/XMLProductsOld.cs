using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Xml.Serialization;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.Devices.Common.XML
{
    /// <summary>
    /// A loop device product of the old product file; currents in mA.
    /// </summary>
    [XmlRoot("XMLLoopDeviceProduct")]
    public class XMLLoopDeviceProductOld : XMLProduct
    {
        /// <summary>
        /// The device type numbers the product can be.
        /// </summary>
        [XmlArrayItem("ID")]
        public List<byte> DeviceTypes = new List<byte>();

        [XmlElement]
        public decimal LoopCurrentIdle;

        [XmlElement]
        public decimal LoopCurrentAlarm;

        /// <summary>
        /// Alarm currents of a sounder at low, medium and high volume.
        /// </summary>
        [XmlElement]
        public decimal LoopCurrentAlarmLow;

        [XmlElement]
        public decimal LoopCurrentAlarmMed;

        [XmlElement]
        public decimal LoopCurrentAlarmHigh;

        /// <summary>
        /// Extra current while the device LED is on.
        /// </summary>
        [XmlElement]
        public decimal LoopCurrentLEDExtra;
    }

    /// <summary>
    /// A conventional device product of the old product file; currents in mA.
    /// </summary>
    [XmlRoot("XMLConventionalDeviceProduct")]
    public class XMLConventionalDeviceProductOld : XMLProduct
    {
        [XmlElement]
        public decimal LoopCurrentIdle;

        [XmlElement]
        public decimal LoopCurrentAlarm;

        [XmlElement]
        public decimal LoopCurrentLEDExtra;
    }

    [XmlRoot("XMLLoopProducts")]
    public class XMLLoopProductsOld
    {
        public const string FILENAME = "loopproducts.xml";

        [XmlArrayItem("XMLLoopDeviceProduct")]
        public List<XMLLoopDeviceProductOld> Devices = new List<XMLLoopDeviceProductOld>();

        /// <summary>
        /// Replaces the resource tokens of each name, looked up in these resources, then in the
        /// given ones (which may be null).
        /// </summary>
        public void PerformTranslations(ResourceManager specialistRM)
        {
            var rmSet = XMLProductsOld.sResourceSet(specialistRM);
            foreach (var prod in Devices)
                prod.Name = Cultures.ResourceTranslate(prod.Name, rmSet);
        }

        /// <summary>
        /// Malformed XML throws; a root of another type gives null.
        /// </summary>
        public static XMLLoopProductsOld sLoad(string filename)
        {
            using (var fs = File.OpenRead(filename))
                return new XmlSerializer(typeof(XMLLoopProductsOld)).Deserialize(fs) as XMLLoopProductsOld;
        }
    }

    [XmlRoot("XMLConventionalProducts")]
    public class XMLConventionalProductsOld
    {
        public const string FILENAME = "conventionalproducts.xml";

        [XmlArrayItem("XMLConventionalDeviceProduct")]
        public List<XMLConventionalDeviceProductOld> Devices = new List<XMLConventionalDeviceProductOld>();

        /// <summary>
        /// As XMLLoopProductsOld.PerformTranslations.
        /// </summary>
        public void PerformTranslations(ResourceManager specialistRM)
        {
            var rmSet = XMLProductsOld.sResourceSet(specialistRM);
            foreach (var prod in Devices)
                prod.Name = Cultures.ResourceTranslate(prod.Name, rmSet);
        }

        public static XMLConventionalProductsOld sLoad(string filename)
        {
            using (var fs = File.OpenRead(filename))
                return new XmlSerializer(typeof(XMLConventionalProductsOld)).Deserialize(fs) as XMLConventionalProductsOld;
        }
    }

    [XmlRoot("XMLAccessoryProducts")]
    public class XMLAccessoryProductsOld
    {
        public const string FILENAME = "accessoryproducts.xml";

        [XmlArrayItem("XMLAccessoryProduct")]
        public List<XMLProduct> Accessories = new List<XMLProduct>();

        /// <summary>
        /// Replaces the resource tokens of each name through the culture's resources.
        /// </summary>
        public void PerformTranslations()
        {
            foreach (var prod in Accessories)
                prod.Name = Cultures.ResourceTranslate(prod.Name);
        }

        public static XMLAccessoryProductsOld sLoad(string filename)
        {
            using (var fs = File.OpenRead(filename))
                return new XmlSerializer(typeof(XMLAccessoryProductsOld)).Deserialize(fs) as XMLAccessoryProductsOld;
        }
    }

    static class XMLProductsOld
    {
        public static List<ResourceManager> sResourceSet(ResourceManager specialistRM)
        {
            var rmSet = new List<ResourceManager> { Properties.Resources.ResourceManager };
            if (specialistRM != null)
                rmSet.Add(specialistRM);
            return rmSet;
        }
    }
}
