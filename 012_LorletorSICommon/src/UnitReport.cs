using System.Drawing;
using System.Windows.Forms;
using Lorletor.Reporting;
using Lorletor.SI.Common.Properties;
namespace Lorletor.SI.Common
{
	/// <summary>
	/// Represents report.
	/// </summary>
	public abstract class UnitReport
	{
		#region Fields

		/// <summary>
		/// Each report owns its own parameter object, which XSLTParams returns unless a subclass
		/// overrides it.
		/// </summary>
		protected ReportParams mParams = new ReportParams();

		#endregion

		#region Properties

		/// <summary>
		/// Icon (16x16)
		/// </summary>
		public virtual Image Icon16 { get { return Resources.report16; } }

		/// <summary>
		/// Icon (32x32)
		/// </summary>
		public virtual Image Icon32 { get { return Resources.report32; } }

		/// <summary>
		/// Name.
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Path to XSLT.
		/// </summary>
		public abstract string XSLTPath { get; }

		/// <summary>
		/// Gets report data.
		/// </summary>
		public abstract ReportData XSLTData { get; }

		/// <summary>
		/// Report parameters.
		/// </summary>
		public virtual ReportParams XSLTParams { get { return mParams; } }

		#endregion

		#region Override methods

		/// <summary>
		/// Gets report data.  This wrapper is used to provide a way
		/// to load necessary data prior to generating (i.e. you can
		/// typically takle the XSLTData property)_.
		/// </summary>
		/// <returns>Data.</returns>
		public virtual bool PreProcess(Control parentForm)
		{
			// By default generation always proceeds.
			return true;
		}

		/// <summary>
		/// Generate report.
		/// </summary>
		/// <param name="outputPath">Output.</param>
		/// <param name="reportLogo">Report logo.</param>
		public virtual void Generate(string outputPath, Image reportLogo)
		{
			// xPreGenerate runs before XSLTPath and XSLTData are read, so a subclass can load or
			// prepare its data there.
			xPreGenerate();
			// A new generator is created for each call, using the XSLT path read at that moment.
			ReportGenerator rg = new ReportGenerator(XSLTPath);
			rg.Generate(XSLTData, XSLTParams, reportLogo, outputPath);
		}

		/// <summary>
		/// Prepares for the generation.
		/// </summary>
		protected virtual void xPreGenerate()
		{
		}

		#endregion
	}
}
