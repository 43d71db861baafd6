using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Lorletor.Utils {
	/// <summary>
	/// XML extension methods.
	/// </summary>
	public static class XMLEx {
		/// <summary>
		/// Appends an XML node to the current node with the name and val.
		/// If val is null, the node isn't created.
		/// </summary>
		/// <param name="x">XML node.</param>
		/// <param name="name">Name of the node to create.</param>
		/// <param name="val">Value to give the node's text.</param>
		public static void AppendChildObject(this XmlNode x, string name, object val) {
			sAppendChildObject(x, name, val);
		}
		/// <summary>
		/// Appends an XML node to the current node with the name and val.
		/// If val is null, the node isn't created.
		/// </summary>
		/// <param name="x">XML node.</param>
		/// <param name="name">Name of the node to create.</param>
		/// <param name="val">Value to give the node's text.</param>
		public static void sAppendChildObject(XmlNode x, string name, object val) {
			if (val != null) {
				// The text comes from val.ToString(), so the output depends on that type's
				// formatting and the current culture.
				XmlNode n = x.AppendChild(x.OwnerDocument.CreateElement(name));
				n.AppendChild(x.OwnerDocument.CreateTextNode(val.ToString()));
			}
		}
		/// <summary>
		/// One serializer is kept per runtime type, because building an XmlSerializer generates
		/// code and is costly.
		/// </summary>
		private static readonly CacheCreationTS<Type, XmlSerializer> msSerializerCache = new CacheCreationTS<Type, XmlSerializer>();
		/// <summary>
		/// Takes an object and creates an XML document.
		/// </summary>
		/// <param name="obj">Object to serialize to XML.</param>
		/// <returns>XML document.</returns>
		public static XmlDocument CreateXmlDocument(object obj) {
			using (MemoryStream m = new MemoryStream()) {
				// The runtime type is used, not the declared type, so a derived object serializes
				// with its own members.
				var serializer = msSerializerCache.Get(obj.GetType(), r => new XmlSerializer(r));
				serializer.Serialize(m, obj);
				// The stream must be rewound after writing, or Load would start reading at the
				// end.
				m.Seek(0, SeekOrigin.Begin);
				XmlDocument doc = new XmlDocument();
				doc.Load(m);
				return doc;
			}
		}
		/// <summary>
		/// Looks at type <typeparamref name="T"/> and returns the XML root element name.
		/// </summary>
		/// <typeparam name="T">Serializable type.</typeparam>
		/// <returns>A string containing the value of the root element name.</returns>
		public static string XmlDocumentElementName<T>() where T : new() {
			// This builds and serializes a whole default instance just to read the root element
			// name.
			return CreateXmlDocument(new T())?.DocumentElement?.Name;
		}
	}
}
