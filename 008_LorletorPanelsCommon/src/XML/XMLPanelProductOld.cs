/*
 * Describes a panel product that is serialized under the root element name "XMLPanelProduct". It
 * holds device type IDs, finish, idle and alarm currents, battery capacity, printer and
 * extended-battery options, and the loop count. Finish and FullName build display text from these
 * fields and are not serialized.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lorletor.Panels.Common.XML
{
    [XmlRootAttribute("XMLPanelProduct")]
    public class XMLPanelProductOld:Utils.XML.XMLProduct
    {
        public enum FINISH { NORMAL, GRAPHITE, SPECIAL, METAL, REDMETAL, RACK }

        /// <summary>
        /// Exposes the first entry of DeviceTypes as a single value. Reading an empty list gives 0,
        /// and writing to an empty list appends the value instead of replacing one.
        /// </summary>
        [XmlIgnore]
        public byte DeviceType
        {
            get
            {
                if (0 < DeviceTypes.Count) return DeviceTypes[0];
                return 0;
            }
            set
            {
                if (0 < DeviceTypes.Count) DeviceTypes[0] = value;
                else DeviceTypes.Add(value);
            }
        }

        /// <summary>
        /// Only this list is serialized, as an array of ID elements, because DeviceType is ignored
        /// by the serializer.
        /// </summary>
        [XmlArrayItem("ID")]
        public List<byte> DeviceTypes = new List<byte>();

        [XmlElement]
        public FINISH FinishType;

        [XmlElement]
        public decimal CurrentIdle;

        [XmlElement]
        public decimal CurrentAlarm;

        [XmlElement]
        public decimal BatteryAH;

        [XmlAttribute]
        public bool HasPrinter;

        [XmlAttribute]
        public bool HasExtendedBattery;

        [XmlElement]
        public int Loops;

        [XmlIgnore]
        public virtual string Finish
        {
            get
            {
                // NORMAL, and any value not matched below, gives an empty string.
                if (FinishType == FINISH.GRAPHITE) return Utils.Translations.Format(Properties.Resources.PanelFinishGraphite);
                if (FinishType == FINISH.SPECIAL) return Utils.Translations.Format(Properties.Resources.PanelFinishSpecial);
                if (FinishType == FINISH.METAL) return Utils.Translations.Format(Properties.Resources.PanelFinishMetal);
                if (FinishType == FINISH.REDMETAL) return Utils.Translations.Format(Properties.Resources.PanelFinishRedMetal);
                if (FinishType == FINISH.RACK) return Utils.Translations.Format(Properties.Resources.PanelFinishRack);
                return "";
            }
        }


        [XmlIgnore]
        public override string FullName
        {
            get
            {
                // Picks one of four format strings from the two options, each given Loops and
                // Finish. For example, a printer without an extended battery uses PanelProductWP.
                if (HasPrinter && HasExtendedBattery)
                    return string.Format(Properties.Resources.PanelProductWPEB, Loops, Finish);
                if (HasPrinter)
                    return string.Format(Properties.Resources.PanelProductWP, Loops, Finish);
                if (HasExtendedBattery)
                    return string.Format(Properties.Resources.PanelProductEB, Loops, Finish);
                return string.Format(Properties.Resources.PanelProduct, Loops, Finish);
            }
        }
    }
}
