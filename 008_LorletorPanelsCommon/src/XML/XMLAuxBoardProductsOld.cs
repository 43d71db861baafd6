using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Xml.Serialization;
using Lorletor.Panels.Common.Properties;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// Provide a universal Serializable reference to an aux board product
    /// </summary>
    [XmlRoot("XMLAuxBoardProduct")]
    public class XMLAuxBoardProductOld : XMLProduct
    {
        /// <summary>
        /// The normal idle current; VT30 = 400
        /// </summary>
        [XmlElement]
        public decimal CurrentIdle;

        /// <summary>
        /// The load shed current, which is the alarm value; VT30 = 4000
        /// </summary>
        [XmlElement]
        public decimal CurrentAlarm;
    }

    /// <summary>
    /// Provide a universal Serializable structure for the collection of all 
    /// known aux board products
    /// </summary>
    [XmlRoot("XMLAuxBoardProducts")]
    public class XMLAuxBoardProductsOld
    {
       /// <summary>
        /// Translate all of the standard items in this product by the provided manager
        /// </summary>
        public void PerformTranslations(ResourceManager specialistRM)
        {
            // build the set of resource managers that can provide translations
            var rmSet = new List<ResourceManager>();
            // The common resources are added first, then the optional specialist manager. The
            // order in rmSet is the order ResourceTranslate receives them.
            rmSet.Add(new ResourceManager(typeof(Resources).FullName, typeof(Resources).Assembly));
            // A null specialist manager is skipped, so translation then uses only the common
            // resources.
            if (specialistRM != null) rmSet.Add(specialistRM);

            // translate each
            foreach (var prod in this.AuxBoards)
            {
                // Each name is overwritten in place. Running this twice translates the already
                // translated text again. A null Name or a null AuxBoards list would fail here.
                prod.Name = Cultures.ResourceTranslate(prod.Name, rmSet);
            }
        }

        /// <summary>
        /// Save the provided products to the requested file
        /// </summary>
        /// <param name="filename">The full filename to save to</param>
        /// <param name="prods">The products to save</param>
        public static void sSave(string filename, XMLAuxBoardProductsOld prods)
        {
            // open the file for writing
            using (var fs = File.Create(filename))
            {
                // load the serializer and serialize the data file
                var xmlSerializer = new XmlSerializer(typeof(XMLAuxBoardProductsOld));
                // File.Create truncates an existing file, so a failed serialize leaves a partial
                // or empty file behind.
                xmlSerializer.Serialize(fs, prods);
            }
        }

        /// <summary>
        /// Load the products from the requested file
        /// </summary>
        /// <param name="filename">The full filename to load from</param>
        /// <returns>The loaded content, which may be NULL</returns>
        public static XMLAuxBoardProductsOld sLoad(string filename)
        {
            // open the file for reading
            using (var fs = System.IO.File.OpenRead(filename))
            {
                // load the serializer and deserialize the data file
                var xmlSerializer = new XmlSerializer(typeof(XMLAuxBoardProductsOld));
                // Malformed XML throws rather than returning null. The as-cast yields null only if
                // the root deserializes to another type.
                var origin = xmlSerializer.Deserialize(fs) as XMLAuxBoardProductsOld;

                // done
                return origin;
            }
        }

        /// <summary>
        /// Get the aux board products in this collection
        /// </summary>
        [XmlElement]
        public List<XMLAuxBoardProductOld> AuxBoards = new List<XMLAuxBoardProductOld>();

        /// <summary>
        /// Get the default filename used for the Aux Board Products data
        /// </summary>
		public const string FILENAME = "auxboardsproducts.xml";
    }
}
