using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Data;
using System.Linq;
using System.Collections;

using Lorletor.Reports.Properties;
using Lorletor.Utils;

namespace Lorletor.Reports.XML
{
	/// <summary>
	/// Configuration for a report.
	/// </summary>
	public class ReportConfiguration
	{
		static string appDir = new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName;
		string title;

		public string DataTemplate;

		public string Transformation;

		/// <summary>
		/// Content type returned from http
		/// </summary>
		public string ContentType;

		/// <summary>
		/// Filename extension of report
		/// </summary>
		public string Extension;

		/// <summary>
		/// Tool tip description of report
		/// </summary>
		public string Description;

		/// <summary>
		/// Save the report with a filedialog.
		/// </summary>
		public bool SaveAs;

		/// <summary>
		/// When set prevent report generation to start or end with a null output.
		/// </summary>
		public bool IgnoreStartEnd;

		public string Name;

		[XmlArrayItem("Tag")]
		public List<string> Tags;

		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		public ReportConfiguration() { }

		public static List<ReportConfiguration> AvailableReports()
		{
			// Only the first directory matching the ReportsDir setting is used. If none matches,
			// indexing the empty result throws.
			FileInfo[] lines = new DirectoryInfo(appDir)
				.GetDirectories(Settings.Default.ReportsDir)[0]
				.GetFiles("*.xml");

			List<ReportConfiguration> list = new List<ReportConfiguration>();

			foreach (FileInfo line in lines)
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(line.FullName);

				// Resources are translated before deserializing, so titles and descriptions come
				// out in the current culture.
				Cultures.ResourceTranslate(doc.DocumentElement);

				ReportConfiguration rep = Reflection.CreateXmlObject<ReportConfiguration>(doc);
				rep.Name = Path.GetFileNameWithoutExtension(line.Name);
				list.Add(rep);
			}

			// Special case placing NetworkHistory at the front of the list.
			ReportConfiguration firstReport = list.FirstOrDefault(r => r.Name.EqualsI("NetworkHistory"));
			if (firstReport != null)
			{
				list.Remove(firstReport);
				list.Insert(0, firstReport);
			}

			return list;
		}

		public bool Open = true;

		public void Build(IDbConnection db, string filename, ReportDataTemplate.BindSource binder, object dataSource)
		{
			ReportDataTemplate dataTemplate = GetDataTemplate();
			XslCompiledTransform trans = GetTransformation();

			// FileMode.Create truncates an existing file. The template and stylesheet are loaded
			// before it opens, so a load error does not clear the old report.
			using (FileStream s = new FileStream(filename, FileMode.Create))
			{
				dataTemplate.Build(db, trans, binder, s, dataSource);
			}
		}

		public ReportDataTemplate GetDataTemplate()
		{
            // This builds appDir, ReportsDirData, then DataTemplate.xml, joined by the separator.
            // The format index 3 places the folder setting before the template name.
            return ReportDataTemplate.Load(string.Format("{0}{1}{3}{1}{2}.xml", appDir, Path.DirectorySeparatorChar, DataTemplate, Settings.Default.ReportsDirData));
		}

		public XslCompiledTransform GetTransformation()
		{
			// A null Transformation means the report is written as plain XML.
			if (Transformation != null)
			{
				XslCompiledTransform trans = new XslCompiledTransform();
				XmlDocument doc = new XmlDocument();
				// The path has the same shape as for the data template, using the ReportsDirTrans
				// folder and an .xslt extension.
				string filename = string.Format("{0}{1}{3}{1}{2}.xslt", appDir, Path.DirectorySeparatorChar,
                    Transformation, Settings.Default.ReportsDirTrans);
				doc.Load(filename);
				Cultures.ResourceTranslate(doc.DocumentElement);
				trans.Load(doc);
				return trans;
			}
			else
				return null;
		}
	}

	/// <summary>
	/// Represents a XML report template - reports created 
	/// from SQL select statements.
	/// </summary>
	public class ReportDataTemplate
	{
		[XmlAttribute("inherit")]
		public string inherit;

		[XmlAttribute("nonprintingchars")]
		public Cultures.NonPrintingCharAction nonPrintingChars;
		
		/// <summary>
		/// A parameter supplied when generating a report.
		/// </summary>
		public abstract class Parameter
		{
			[XmlAttribute]
			public string name;

			[XmlAttribute]
			public string label;
		}
		
		/// <summary>
		/// Parameter values are supplied with with the result of an SQL query.
		/// </summary>
		public class SqlParameter : Parameter
		{
			[XmlText]
			public string sql;

			/// <summary>
			/// When multiple values are supplied for the parameter - the default value.
			/// </summary>
			[XmlAttribute("default")]
			public string defaultValue;
		}

		/// <summary>
		/// A date parameter supplied when generating a report.
		/// </summary>
		public class DateTimeParam : Parameter
		{
			/// <summary>
			/// When multiple values are supplied for the parameter - the default value.
			/// </summary>
			[XmlAttribute("default")]
			public string defaultValue;
		}

		/// <summary>
		/// Adds a check box to the parameter area of the form
		/// implementing this report.
		/// </summary>
		public class CheckBox : Parameter
		{
			[XmlAttribute("checked")]
			public bool defaultValue;
		}

		/// <summary>
		/// Parameter values are supplied with the result of an method call.
		/// </summary>
		public class ChoiceFunction : Parameter
		{
			/// <summary>
			/// The class and method call which supplies the values to choose from. The
			/// method must implement <see cref="XmlReportChoice"/>.
			/// </summary>
			[XmlAttribute("call")]
			public string call;

			/// <summary>
			/// The column of the result of the function call which should be displayed
			/// to the user.
			/// </summary>
			[XmlAttribute("display")]
			public string display;

			/// <summary>
			/// The column of the result of the function call which should be supplied
			/// to the report.
			/// </summary>
			[XmlAttribute("value")]
			public string value;
		}
	
		/// <summary>
		/// Parameter values always have a fixed value, supplied in the XML.
		/// </summary>
		public class Fixed : Parameter
		{
			[XmlText]
			public string value;
		}

		[XmlArrayItem("SQL", typeof(SqlParameter))]
		[XmlArrayItem("CheckBox", typeof(CheckBox))]
		[XmlArrayItem("Function", typeof(ChoiceFunction))]
		[XmlArrayItem("Fixed", typeof(Fixed))]
		[XmlArrayItem("DateTime", typeof(DateTimeParam))]
		public List<Parameter> Parameters = new List<Parameter>();

		public XmlDocument LoadDataFromDB(IDbConnection db, BindSource binder, object dataSource)
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("Report"));
			// Sources are added in list order, and each one appends its own child under the Report
			// root.
			foreach (DataSource source in Selects)
			{
				source.AddTo(doc, db, binder, dataSource);
			}
			// Translation runs after all sources have been added, so data from every source is
			// processed with this template's nonprintingchars setting.
			Cultures.ResourceTranslate(doc.DocumentElement, nonPrintingChars);
			return doc;
		}

		/// <summary>
		/// A source of data for the report to display.
		/// </summary>
		public abstract class DataSource
		{
            /// <summary>
            /// The data source name is used to name the XML node created in the 
            /// report to hold the data retrieved from the data source.
            /// </summary>
			[XmlAttribute("name")]
			public string Name;

			/// <summary>
			/// The data source element name is used to name the XML node closest
			/// to the data source node.
			/// </summary>
			[XmlAttribute("element")]
			public string Element;

			/// <summary>
			/// Add the data to the XML report.
			/// </summary>
			/// <param name="doc">XML is added here</param>
			/// <param name="db">Data also coming from here (somtimes)</param>
			/// <param name="binder">bind values from here</param>
			public abstract void AddTo(XmlDocument doc, IDbConnection db, BindSource binder, object dataSource);
		}

		/// <summary>
		/// Data gathered from running an SQL select command.
		/// </summary>
		public class Select : DataSource
		{
			[XmlAttribute("SQL")]
			public string SQL;

			/// <summary>
			/// Binding to SQL parameters.
			/// Given in sequence ascending order.
			/// </summary>
			public class Bind
			{
				/// <summary>
				/// Binds to parameter by this name.
				/// </summary>
				[XmlAttribute("name")]
				public string name;

				/// <summary>
				/// A value of zero for the first parameter, increasing by one for the next parameter.
				/// </summary>
				[XmlAttribute("bind")]
				public int bind;

				/// <summary>
				/// Orders binds by ascending bind index. Equal indexes are not ordered further.
				/// </summary>
				public static int Sort(Bind a, Bind b)
				{
					return Comparer<int>.Default.Compare(a.bind, b.bind);
				}
			}

            /// <summary>
            /// The parameters are given in ascending order of the order of appearance of
            /// parameters. Each element of the array corresponds to the
            /// parameter having the same index as the element.
            /// </summary>
			public Bind[] Binds;

			public override void AddTo(XmlDocument doc, IDbConnection db, BindSource binder, object dataSource)
			{
				using (IDbCommand cmd = db.CreateCommand())
				{
					cmd.CommandText = SQL;
					int parampos = 0;
					if (Binds != null)
					{
						Array.Sort(Binds, Bind.Sort);
						// Binds are sorted by their bind index before parameters are added, so the
						// parameter order matches the order the SQL expects whatever order they
						// were written in. The array is sorted in place.
						foreach (Bind p in Binds)
						{
							// Each parameter name gets its position as a suffix, e.g. binds named
							// "from" and "to" become "from_0" and "to_1". The value is looked up
							// by the unsuffixed name.
							Database.AddParameter(cmd,
								p.name + "_" + parampos.ToString(),
								binder[p.name]);
							++parampos;
						}
					}

					ReportDataTemplate.AddCommand(doc, cmd, Name, Element);
				}
			}
		}
		
		/// <summary>
		/// Data gathered from calling a .NET method.
		/// </summary>
		public class Function : DataSource
		{
			/// <summary>
			/// The data source.
			/// On call the data can either be added as a single XML node named by 
			/// @ref DataSource.Name OR as (possibly) multiple XML nodes named by 
			/// @ref DataSource.Element
			/// </summary>
			[XmlAttribute("call")]
			public string Call;

			public override void AddTo(XmlDocument doc, IDbConnection db, BindSource binder, object dataSource)
			{
				XmlReportSource source = Reflection.CreateObject<XmlReportSource>(Call);
				// The Name element is always created, even when the source adds nothing to it.
				XmlNode node = doc.DocumentElement.AppendChild(doc.CreateElement(Name));
				source.AddData(node, Element, dataSource);
			}
		}

		[XmlArrayItem("Select", typeof(Select))]
		[XmlArrayItem("Function", typeof(Function))]
		public List<DataSource> Selects = new List<DataSource>();

		public void Build(IDbConnection db, XslCompiledTransform trans, BindSource binder, Stream output, object dataSource)
		{
			XmlDocument xml = LoadDataFromDB(db, binder, dataSource);
			// With no transformation, the raw XML built from the data sources is written.
			if (trans == null)
			{
				xml.Save(output);
			}
			else
			{
				// The writer uses the stylesheet's own output settings, so the method, encoding
				// and indent come from the XSLT.
				XmlWriter writer = XmlWriter.Create(output, trans.OutputSettings);
				XsltArgumentList args = new XsltArgumentList();
				// Every key the binder holds is passed to the stylesheet as a parameter in the
				// empty namespace, under the same name.
				foreach (string key in binder.AllKeys)
				{
					args.AddParam(key, "", binder[key]);
				}
				trans.Transform(xml, args, writer);
			}
		}

		/// <summary>
		/// Replaces any non-printable characters in the data with spaces.
		/// </summary>
		protected static string xFilterData(string data)
		{
			// Strings with no control characters are returned unchanged and no copy is made.
			if (data.Any(r => r < (char)32))
			{
				char[] chars = new char[data.Length];
				for (int i = 0; i < data.Length; ++i)
				{
					if (data[i] < (char)32 && data[i] != '\r' && data[i] != '\n' && data[i] != '\t')
					{
						chars[i] = ' ';
					}
					else
					{
						chars[i] = data[i];
					}
				}
				return new string(chars);
			}
			else
			{
				return data;
			}
		}

		public interface BindSource
		{
			object this[string name] { get; }
			List<string> AllKeys { get; }
			void AddParam(Parameter p);
		}

		/// <summary>
		/// Each row becomes a recordName element under a recordsName element, and each column
		/// becomes a child named after the column. The column name must be a valid XML name or
		/// CreateElement throws.
		/// </summary>
		public static void AddCommand(XmlDocument doc, IDbCommand cmd, string recordsName, string recordName)
		{
			XmlNode result = doc.DocumentElement.AppendChild(doc.CreateElement(recordsName));
			using (IDataReader rows = cmd.ExecuteReader())
			{
				while (rows.Read())
				{
					XmlNode row = result.AppendChild(doc.CreateElement(recordName));
					for (int i = 0; i < rows.FieldCount; ++i)
					{
						XmlNode cell = row.AppendChild(doc.CreateElement(rows.GetName(i)));
						// DBNull becomes an empty string here, so null columns give empty
						// elements.
						string data = rows[i].ToString();

						// This removes xsi and xsd attributes from the XML because
						// they don't seem to be carried through into the reports.
						if (data.StartsWith("<"))
						{
							try
							{
								XmlDocument xmlData = new XmlDocument();
								// With no resolver, parsing the embedded value never fetches
								// external DTDs or entities.
								xmlData.XmlResolver = null;
								xmlData.LoadXml(data);
								xmlData.DocumentElement.RemoveAttribute("xmlns:xsi");
								xmlData.DocumentElement.RemoveAttribute("xmlns:xsd");
								xmlData.Prefix = "";
								cell.AppendChild(doc.ImportNode(xmlData.DocumentElement, true));
							}
							catch
							{
								cell.AppendChild(doc.CreateTextNode(xFilterData(data)));
							}
						}
						else
						{
							cell.AppendChild(doc.CreateTextNode(xFilterData(data)));
						}
					}
				}
			}
		}

		public static ReportDataTemplate Load(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			Cultures.ResourceTranslate(doc.DocumentElement);
			ReportDataTemplate rdt = Reflection.CreateXmlObject<ReportDataTemplate>(doc);
			// Inheritance is resolved recursively, so a base template can itself inherit. The base
			// file is looked for in the same folder as this template.
			if (rdt.inherit != null)
			{
				ReportDataTemplate rbase = Load(
					Path.GetDirectoryName(path) + Path.DirectorySeparatorChar + rdt.inherit + ".xml");

				// Base parameters are added only when this template has none with the same name,
				// so a derived template overrides a base parameter by reusing its name. Inherited
				// parameters go after the template's own.
				foreach (Parameter basep in rbase.Parameters)
				{
					bool found = false;
					foreach (Parameter p in rdt.Parameters)
					{
						if (p.name == basep.name)
						{
							found = true;
							break;
						}
					}
					if (!found)
						rdt.Parameters.Add(basep);
				}
				// Data sources merge the same way, matched by Name. Inherited sources are
				// appended, so their XML comes after the derived template's own data.
				foreach (DataSource based in rbase.Selects)
				{
					bool found = false;
					foreach (DataSource d in rdt.Selects)
					{
						if (d.Name == based.Name)
						{
							found = true;
							break;
						}
					}
					if (!found)
						rdt.Selects.Add(based);
				}
			}
			return rdt;
		}
	}

	public interface XmlReportChoice
	{
		/// <summary>
		/// Gets a table of choices suitable for display with (typically) two output
		/// columns.
		/// </summary>
		/// <returns>a table with atleast two columns</returns>
		DataTable GetChoices();
	}

	public interface XmlReportSource
	{
		void AddData(XmlNode node, string name, object dataSource);
	}
}
