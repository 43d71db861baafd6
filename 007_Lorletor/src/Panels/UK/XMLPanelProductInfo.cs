/*
 * Holds the panel product catalogue as classes mapped by XmlSerializer: XMLPanelProducts is the
 * root holding a list of products, and sSave and sLoad write and read it as a whole. Each
 * XMLPanelProduct links itself to panel models through its DeviceTypes list, and
 * PanelBase.Products compares the first entry of that list with a panel's TypeID. Each product
 * builds its display name from its loop count, finish, and printer and battery options.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Xml.Schema;

using Lorletor.Panel.ConfigTransfer.UK;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.Panels.UK
{
    public class XMLPanelProducts
    {
        public const string FILENAME = "panelproducts.xml";

        public List<XMLPanelProduct> Panels = new List<XMLPanelProduct>();

        public void PerformTranslations() {}

        public static void sSave(string filename, XMLPanelProducts prods) {
		    // File.Create overwrites any existing file at that path.
		    using (Stream s = File.Create(filename))
		    {
                XmlSerializer ser = new XmlSerializer(typeof(XMLPanelProducts));
			    ser.Serialize(s, prods);
            }			
	    }

	    public static XMLPanelProducts sLoad(string filename) {
		    using (Stream s = File.OpenRead(filename))
		    {
                XmlSerializer ser = new XmlSerializer(typeof(XMLPanelProducts));
                return ser.Deserialize(s) as XMLPanelProducts;
                }			
	    }
    }
    public class XMLPanelProduct : XMLProduct
    {
        public enum FINISH
        {
            NORMAL,
            GRAPHITE,
            SPECIAL,
            METAL,
            REDMETAL,
            RACK
        };

        [XmlElement]
        public FINISH FinishType;

        [XmlElement]
        public decimal CurrentIdle = 0.0M;
        [XmlElement]
        public decimal CurrentAlarm = 0.0M;
        [XmlElement]
        public decimal BatteryAH = 0.0M;

        [XmlAttribute]
        public bool HasPrinter = false;
        [XmlAttribute]
        public bool HasExtendedBattery = false;

        [XmlIgnore]
        public byte DeviceType
        {
            // Exposes only the first DeviceTypes entry: for [9, 12] this returns 9, and for an
            // empty list it returns 0. Setting 4 replaces the first entry, turning [9, 12] into
            // [4, 12], or turns an empty list into [4]. Marked XmlIgnore, so only the DeviceTypes
            // list is serialized, as ID items.
            get { return (DeviceTypes.Count > 0) ? DeviceTypes[0] : (byte) 0 ; }
            set
            {
                if (DeviceTypes.Count > 0)
                    DeviceTypes[0] = value;
                else
                    DeviceTypes.Add(value);
            }
        }

        [XmlElement]
        public int Loops;
        [XmlArrayItem("ID")]
        public List<byte> DeviceTypes = new List<byte>();

        [XmlIgnore]
        public virtual string Finish
        {
            get
            {
                // NORMAL, or any value not listed below, gives an empty finish text.
                if (FinishType == FINISH.GRAPHITE)
                    return Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.PanelFinishGraphite;
                if (FinishType ==  FINISH.SPECIAL)
                    return Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.PanelFinishSpecial;
                if (FinishType == FINISH.METAL)
                    return Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.PanelFinishMetal;
                if (FinishType == FINISH.REDMETAL)
                    return Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.PanelFinishRedMetal;
                if (FinishType == FINISH.RACK)
                    return Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.PanelFinishRack;

                return "";
            }
        }
        [XmlIgnore]
		public override string FullName {
            get
            {
                // Chooses one of four format resources from the printer and extended-battery
                // flags, with the case where both are set checked first, and passes Loops as
                // argument 0 and the finish text as argument 1.
                if (HasPrinter && HasExtendedBattery)
                    return string.Format(Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.PanelProductWPEB, Loops, Finish);
                if (HasPrinter)
                    return string.Format(Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.PanelProductWP, Loops, Finish);
                if (HasExtendedBattery)
                    return string.Format(Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.PanelProductEB, Loops, Finish);

                return string.Format(Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.PanelProduct, Loops, Finish);
            }
        }
    }
}
