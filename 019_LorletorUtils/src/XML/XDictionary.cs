/*
 * Entries are stored in and loaded from XML by nesting each key and value inside wrapper elements
 * and handing them to XmlSerializers built for TKey and TValue. WriteXml and ReadXml follow the
 * same layout, and reading assigns through the indexer, so a repeated key keeps its last value.
 * The two serializers are static, so there is one pair for each closed TKey/TValue type, built on
 * first use and reused after that.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Lorletor.Utils.XML
{
    /// <summary>
    /// A dictionary that XmlSerializer can read and write: each entry is an "item" element holding
    /// a "key" and a "value" element, each written by the serializer of its type.
    /// </summary>
    [XmlRoot("dictionary")]
    public class XDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        private const string ITEM = "item";
        private const string KEY = "key";
        private const string VALUE = "value";

        /// <summary>
        /// A namespace list holding only the empty name keeps XmlSerializer from adding xsi and xsd
        /// declarations to every key and value element.
        /// </summary>
        private static readonly XmlSerializerNamespaces msNoNamespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
        private static XmlSerializer msKeySerializer;
        private static XmlSerializer msValueSerializer;

        public XDictionary()
            : base()
        {
        }

        public XDictionary(int capacity)
            : base(capacity)
        {
        }

        private static XmlSerializer xKeySerializer
        {
            // The serializer is created on the first read and cached in the static field for every
            // later call.
            get { return msKeySerializer ?? (msKeySerializer = new XmlSerializer(typeof(TKey))); }
        }

        private static XmlSerializer xValueSerializer
        {
            get { return msValueSerializer ?? (msValueSerializer = new XmlSerializer(typeof(TValue))); }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // IsEmptyElement has to be read before Read moves past the start tag. An empty
            // dictionary element has no end tag, so the method returns before the final
            // ReadEndElement.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty)
                return;

            reader.MoveToContent();
            // The loop ends at the dictionary's end tag or at the end of input, and whitespace,
            // comments and other non-element nodes between items are read past.
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                    continue;
                }

                reader.ReadStartElement(ITEM);

                reader.ReadStartElement(KEY);
                // Deserialize consumes the key's own element and leaves the reader after it, so
                // ReadEndElement next closes the key wrapper.
                TKey key = (TKey)xKeySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement(VALUE);
                TValue value = (TValue)xValueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // Added through the base, so derived collections raise no change while loading.
                base[key] = value;

                reader.ReadEndElement();
                // MoveToContent skips whitespace so the loop test sees either the next item or the
                // closing tag.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Only the items are written, because the serializer that writes this object writes
            // the enclosing element itself.
            foreach (KeyValuePair<TKey, TValue> kvp in this)
            {
                writer.WriteStartElement(ITEM);

                writer.WriteStartElement(KEY);
                xKeySerializer.Serialize(writer, kvp.Key, msNoNamespaces);
                writer.WriteEndElement();

                writer.WriteStartElement(VALUE);
                xValueSerializer.Serialize(writer, kvp.Value, msNoNamespaces);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
    }
}
