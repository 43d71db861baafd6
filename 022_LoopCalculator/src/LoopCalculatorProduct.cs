/*
 * Supplies the calculator product's title, description and three logo images, all read from the
 * project's resources. The abstract base fills in the logos for every subclass. The nested Default
 * class adds the title and a description built from the company title given to its constructor.
 * The nested subclasses reuse Default unchanged.
 */
using System.Drawing;
using Lorletor.Utils;
using LoopCalculator.Properties;

namespace LoopCalculator
{
	public abstract class LoopCalculatorProduct : ProductDetails
	{
		public class Default : LoopCalculatorProduct
		{
			#region Fields

			private readonly string mCompanyTitle;

			#endregion Fields

			#region Properties

			public override string ProductTitle
			{
				get { return Resources.LoopCalculator; }
			}

			public override string ProductDescription
			{
				// Formatted on each read, with the company title filling the resource's
				// placeholder; a null title inserts nothing.
				get { return string.Format(Resources.ProdDescCalc, mCompanyTitle); }
			}

			#endregion Properties

			#region Constructors

			public Default(string companyTitle)
			{
				mCompanyTitle = companyTitle;
			}

			#endregion Constructors
		}

		/// <summary>
		/// Jaltetia and Aras add nothing of their own; they share the title, description and logos
		/// of Default.
		/// </summary>
		public class Jaltetia : Default
		{
			#region Constructors

			public Jaltetia(string companyTitle)
				: base(companyTitle)
			{
			}

			#endregion Constructors
		}

		public class Aras : Default
		{
			#region Constructors

			public Aras(string companyTitle)
				: base(companyTitle)
			{
			}

			#endregion Constructors
		}

		#region Populated Properties

		public override Image ProductLogo256
		{
			// Uses the same resource as ProductLogo128.
			get { return Resources.quotation_128; }
		}

		public override Image ProductLogo128
		{
			get { return Resources.quotation_128; }
		}

		public override Image ProductLogo64
		{
			get { return Resources.quotation_64; }
		}

		#endregion Populated Properties
	}
}
