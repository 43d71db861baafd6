/*
 * Holds aux board product entries, each adding idle and alarm current to XMLProduct, and saves or
 * loads the whole list as XML with XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using Lorletor.Utils.XML;
using System.Collections.Generic;
using System.IO;

namespace Lorletor.Panels.UK
{
	public class XMLAuxBoardProduct : XMLProduct
	{
		[XmlElement()] public decimal CurrentIdle;
		[XmlElement()] public decimal CurrentAlarm;
	}

	public class XMLAuxBoardProducts
	{
		public const String FILENAME = "auxboardsproducts.xml";
		public List<XMLAuxBoardProduct> AuxBoards = new List<XMLAuxBoardProduct>();

		/// <summary>
		/// Names are replaced in place, so saving afterwards writes the translated text instead of
		/// the {key} form.
		/// </summary>
		public void PerformTranslations()
		{
			foreach (XMLAuxBoardProduct p in AuxBoards)
				p.Name = NameTranslate.sTranlate(p.Name);
		}

		public static void sSave(String filename, XMLAuxBoardProducts prods)
		{
			// File.Create overwrites any existing file.
			using (Stream s = File.Create(filename))
			{
				XmlSerializer x = new XmlSerializer(typeof(XMLAuxBoardProducts));
				x.Serialize(s, prods);
			}
		}

		public static XMLAuxBoardProducts sLoad(String filename)
		{
			using (Stream s = File.OpenRead(filename))
			{
				XmlSerializer ser = new XmlSerializer(typeof(XMLAuxBoardProducts));
				return ser.Deserialize(s) as XMLAuxBoardProducts;
			}
		}
	}
}
