using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// The serializable collection of all known panel products, read from the old product file.
    /// </summary>
    [XmlRoot("XMLPanelProducts")]
    public class XMLPanelProductsOld
    {
        public const string FILENAME = "panelproducts.xml";

        /// <summary>
        /// Items keep the element name the product file uses.
        /// </summary>
        [XmlArrayItem("XMLPanelProduct")]
        public List<XMLPanelProductOld> Panels = new List<XMLPanelProductOld>();

        /// <summary>
        /// Panel product names are built from resources in FullName, so nothing is translated here.
        /// </summary>
        public void PerformTranslations() {}

        /// <summary>
        /// Malformed XML throws; a root of another type gives null.
        /// </summary>
        public static XMLPanelProductsOld sLoad(string filename)
        {
            using (var fs = File.OpenRead(filename))
                return new XmlSerializer(typeof(XMLPanelProductsOld)).Deserialize(fs) as XMLPanelProductsOld;
        }
    }
}
