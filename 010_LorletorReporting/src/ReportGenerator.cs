/*
 * Renders a report file by serializing a ReportData object to XML and running it through an XSLT
 * stylesheet. Generate loads the stylesheet from the path given at construction, has Cultures
 * translate its texts, and then compiles it. It writes the current time and an optional PNG logo,
 * as a data URI, into the caller's data object. It serializes that object and passes any
 * ReportParams entries as stylesheet parameters, then writes the result to the output path.
 */
namespace Lorletor.Reporting
{
    using System;
    using System.Text;
    using System.Xml;
    using System.Xml.Xsl;
    using System.Drawing;
    using System.IO;
    using System.Xml.Serialization;
    using System.Drawing.Imaging;
    using Lorletor.Utils;

    public class ReportData
    {
        public string ReportLogo = string.Empty;
        public string GeneratedOn = string.Empty;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor, and it writes each public
        /// field as a child element that the stylesheet can match.
        /// </summary>
        public ReportData() { }
    }

    public class ReportGenerator
    {
        public readonly string XSLTPath;
        public ReportGenerator(string xsltPath)
        {
            XSLTPath = xsltPath;
        }

        public void Generate(ReportData data, ReportParams parameters, Image reportLogo, string outputPath)
        {
            var xsl = new XmlDocument();
            xsl.Load(XSLTPath);

            // Translation runs on the loaded stylesheet document before compiling, so the compiled
            // transform already holds the translated texts; the resource table they are looked up
            // in is built on first use.
            Cultures.InitCultures();
            Cultures.ResourceTranslate(xsl.DocumentElement);

            var _transform = new XslCompiledTransform();
            _transform.Load(xsl);
            // This overwrites any value the caller set, and MMM gives the month abbreviation of
            // the current culture.
            data.GeneratedOn = DateTime.Now.ToString("dd MMM yyyy HH:mm:ss");
            if (reportLogo != null)
            {
                // Load image into memory stream
                using (var rpl = new MemoryStream())
                {
                    reportLogo.Save(rpl, ImageFormat.Png);
                    rpl.Flush();
                    // Save leaves the position at the end of the stream, so without this rewind
                    // Read would copy nothing and the logo bytes would stay zero.
                    rpl.Position = 0;
                    //read to end
                    byte[] rplBytes = new byte[rpl.Length];
                    rpl.Read(rplBytes, 0, rplBytes.Length);
                    data.ReportLogo = @"data:image/png;base64," + Convert.ToBase64String(rplBytes);
                }
            }
            var stringBuilder = new StringBuilder();
            using (var outputTW = new StringWriter(stringBuilder))
            {
                var serializer = new XmlSerializer(data.GetType());
                serializer.Serialize(outputTW, data);
                outputTW.Flush();
                outputTW.Close();
            }

            var input = new XmlDocument();
            input.LoadXml(stringBuilder.ToString());
            var xsltArgList = new XsltArgumentList();
            if (parameters != null)
                foreach (var key in parameters.Keys)
                    xsltArgList.AddParam(key, string.Empty, parameters[key]);

            // Taking the compiled stylesheet's own OutputSettings lets its xsl:output element
            // decide the encoding, indentation and output method of the file.
            using (var output = XmlWriter.Create(outputPath, _transform.OutputSettings))
            {
                _transform.Transform(input, xsltArgList, output);
                output.Flush();
                output.Close();
            }
        }
    }

}
