using Lorletor.Reporting;

namespace LoopCalculator
{
	/// <summary>
	/// Application specific generator for XSLT based reports
	/// </summary>
	public class ProductReport
	{
		#region Methods

		public static void Generate(
			string xsltPath,
			ReportData data,
			ReportParams ps,	
			System.Drawing.Image logo,
			string outputPath)
		{
			// A new generator is made for every call; none is kept between reports.
			new ReportGenerator(xsltPath).Generate(data, ps, logo, outputPath);
		}

		#endregion Methods
	}
}
