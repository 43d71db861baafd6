/*
 * Renders report data to outputPath with a ReportGenerator built from the given XSLT path, passing
 * the parameters and logo through.
 */
using System.Drawing;

namespace Lorletor.SI.LoopCalculator
{
	public class LoopCalcReport
	{
		public static void Generate(
			string xsltPath,
			Lorletor.Reporting.ReportData data,
			Lorletor.Reporting.ReportParams ps,
			Image logo,
			string outputPath)
		{
			Lorletor.Reporting.ReportGenerator rg = new Lorletor.Reporting.ReportGenerator(xsltPath);
			rg.Generate(data,ps,logo,outputPath);
		}
	}
}
