namespace LoopCalculator
{
	using Lorletor.Reporting;

	/// <summary>
	/// A container for the Report Generator
	/// </summary>
	public class ProductData: ReportData
	{
		#region Properties

		public QuoteSettings Settings { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Only stores the reference; a null argument is kept as is.
		/// </summary>
		public void BuildData(QuoteSettings settings)
		{
			Settings = settings;
		}

		#endregion Methods
	}
}
