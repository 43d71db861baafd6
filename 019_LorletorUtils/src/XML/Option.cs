using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lorletor.Utils.XML
{
    /// <summary>
    /// A value paired with the text a list control shows for it.
    /// </summary>
    public class Option
    {
        public object Value { get; private set; }
        public string Text { get; private set; }

        public Option(object value, string text)
        {
            Value = value;
            Text = text;
        }

        public override string ToString()
        {
            return Text ?? string.Empty;
        }
    }

    /// <summary>
    /// Base of the products read from the product XML files: an ID, its aliases and a name.
    /// </summary>
    public class XMLProduct
    {
        [XmlAttribute]
        public string ID;

        [XmlElement]
        public string Name;

        [XmlArrayItem("ID")]
        public List<string> AliasIDs = new List<string>();

        [XmlIgnore]
        public virtual string FullName
        {
            get { return Name; }
        }

        [XmlIgnore]
        public string IDAndFullName
        {
            get { return ID + " " + FullName; }
        }

        /// <summary>
        /// Stands for "no product" where a list has no product to offer.
        /// </summary>
        public class NoProduct : XMLProduct
        {
            public NoProduct()
            {
                ID = string.Empty;
                Name = Properties.Resources.NoProduct;
            }
        }
    }
}
