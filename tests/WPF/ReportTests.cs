/*
 * Writes a one-template XSLT into a fresh temp folder, then runs ReportGenerator over an empty
 * ReportData with one parameter and a 2x2 logo. The output file is checked for the parameter
 * value, a PNG data URI for the logo, a filled generation time and the translated resource text.
 * The finally block deletes the folder whether or not the asserts pass.
 */
using System.Drawing;
using System.IO;
using Lorletor.Reporting;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.WPF
{
    public class ReportTests
    {
        [Fact]
        public void Generate_TranslatesAndTransformsTheDataWithParametersAndEmbedsTheLogo()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dallatia-report-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string xslt = Path.Combine(dir, "r.xslt");
                File.WriteAllText(xslt,
                    "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                    "<xsl:output method='xml' />" +
                    "<xsl:param name='site' />" +
                    "<xsl:template match='/ReportData'><r site='{$site}' logo='{ReportLogo}' on='{GeneratedOn}'><t>${Lorletor.Charting.Properties.Resources:NoData}</t></r></xsl:template>" +
                    "</xsl:stylesheet>");
                string output = Path.Combine(dir, "out.xml");
                // This runs before the generator, since the stylesheet's placeholder names a
                // resource type by its full name.
                Reflection.InitReflection(System.AppDomain.CurrentDomain.BaseDirectory);
                var parameters = new ReportParams { { "site", "North" } };

                using (var logo = new Bitmap(2, 2))
                    new ReportGenerator(xslt).Generate(new ReportData(), parameters, logo, output);

                string result = File.ReadAllText(output);
                Assert.Contains("site=\"North\"", result);
                // A base64 PNG always starts with iVBOR, because that is the encoded PNG
                // signature.
                Assert.Contains("logo=\"data:image/png;base64,iVBOR", result);
                // If GeneratedOn had been left empty, the attribute would come out as on="".
                Assert.DoesNotContain("on=\"\"", result);
                // Resource placeholders in the stylesheet are translated before it is compiled.
                Assert.Contains("<t>No data</t>", result);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
