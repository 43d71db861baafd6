/*
 * Holds an XML-serialised product list and offers helpers to count, filter and translate it. sLoad
 * and sSave both record the file path in LoadedFrom. PerformTranslations replaces each {key} in a
 * product name with a string from the project resources, after putting the product's ID in place
 * of %ID% inside the key.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Threading;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using Lorletor.Utils;

namespace Lorletor.SI.LoopCalculator
{
	public class OrderProducts
	{
		public DateTime CreateDate = DateTime.Now;
		public int Version = 1;
		public string UpdateURL = String.Empty;
		public string Title = String.Empty;
		public string ID = String.Empty;
		public string UpdatedBy = String.Empty;
		public List<OrderProduct> Products = new List<OrderProduct>();

		public string LoadedFrom;

		//--

		public int GetCount(OrderProduct.TYPE type)
		{
			int v = 0;
			foreach(OrderProduct p in Products)
			{
				if(p.Type == type)
					v++;
			}
			return(v);
		}

		public void PerformTranslations()
		{
			foreach(OrderProduct p in Products)
				p.Name = xsTranlate(p.Name,p);
		}

		public void RemoveDisabled()
		{
			Products.RemoveAll(r => { return r.Enabled == false; } );
		}

		public static void sSave(string filename,OrderProducts prods)
		{
			using(Stream stream = File.Create(filename))
			{
				XmlSerializer xmls = new XmlSerializer(typeof(OrderProducts));
				xmls.Serialize(stream,prods);
				// LoadedFrom is set after Serialize has written the stream, so only the object in
				// memory gets the new path.
				prods.LoadedFrom = filename;
			}
		}
		
		public static OrderProducts sLoad(string filename)
		{
			using(Stream stream = File.OpenRead(filename))
			{
				XmlSerializer xmls = new XmlSerializer(typeof(OrderProducts));
				OrderProducts prods = xmls.Deserialize(stream) as OrderProducts;
				prods.LoadedFrom = filename;
				return(prods);
			}
		}

		//--

		private static ResourceManager msRM;

		private static string xsTranlate(string name,OrderProduct o)
		{
			// A name without '{' is returned unchanged, and no resource lookup happens for it.
			int ss = name.IndexOf('{',0);
			if(ss == -1)
				return(name);

			StringBuilder build = new StringBuilder();
			build.Append(name.Substring(0,ss));

			// The resource manager is created only when the first name with a placeholder is met.
			if(msRM == null)
				Interlocked.Exchange(ref msRM,new ResourceManager(typeof(Properties.Resources)));

			// Example: "Unit {K_%ID%} A" with ID "5" looks up the key "K_5" and gives "Unit " +
			// that string + " A".
			while(ss > -1)
			{
				int es = name.IndexOf('}',ss);
				// A '{' with no '}' after it throws with the whole name, and a key missing from
				// the resources throws with the key.
				if(es == -1)
					throw new Exception(String.Format(Properties.Resources.TranslationNotExist,name));

				string id = name.Substring(ss+1,es-ss-1);
				id = id.ReplaceI("%ID%",o.ID);

				string str = msRM.GetString(id);
				if(str == null)
					throw new Exception(String.Format(Properties.Resources.TranslationNotExist,id));

				build.Append(str);

				// The search goes on after the closing brace. Text between placeholders is copied
				// as it is, and after the last placeholder the rest of the name is appended.
				ss = name.IndexOf('{',es);
				if(ss == -1)
					build.Append(name.Substring(es+1,name.Length-es-1));
				else
					build.Append(name.Substring(es+1,ss-es-1));
			}

			return(build.ToString());
		}
	}
}
