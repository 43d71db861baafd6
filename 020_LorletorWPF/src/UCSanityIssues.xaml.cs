/*
 * Displays sanity-check results as a list with a summary icon and message. Setting Checks builds a
 * fresh SanityModel, wraps each issue in an IssueModel that points back to it, and makes the model
 * the DataContext. The model derives error presence, summary text and summary icon from its Issues
 * array, loading images from this assembly's resources through a per-model cache. Column widths
 * are recomputed from the list's actual width when the model changes, when the control loads and
 * whenever it resizes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.WPF.Gfx;
using Lorletor.WPF.Properties;

namespace Lorletor.WPF
{
	/// <summary>
	/// Interaction logic for UCSanityIssues.xaml
	/// </summary>
	public partial class UCSanityIssues : UserControl
	{
		public class SanityModel : ViewModel
		{
			protected static readonly System.Reflection.Assembly ASS = System.Reflection.Assembly.GetAssembly( typeof( SanityModel ) );

			/// <summary>
			/// Keyed by resource file name, so repeated lookups of the same icon reuse one loaded
			/// image per model.
			/// </summary>
			private CacheCreation<string, ImageSource> mImages = new CacheCreation<string, ImageSource>();

			private IssueModel[] mIssues;
			private double mSectionWidth;
			private double mLocationWidth;
			private double mMessageWidth;
			private string mSectionHeader;
			private string mLocationHeader;
			private double mIconWidth;

			public SanityModel()
			{
				IconWidth = 32;
				SectionWidth = 100;
				LocationWidth = 100;
				MessageWidth = 100;
				SectionHeader = Properties.Resources.Section;
				LocationHeader = Properties.Resources.Location;

				//Default to empty
				Issues = new IssueModel[0];
			}

			public IssueModel[] Issues
			{
				get { return mIssues; }
				set
				{
					// Replacing the array raises change notices for every property derived from
					// it; altering elements in place raises none.
					if( Equals( value, mIssues ) ) return;
					mIssues = value;
					xPropertyChanged( "Issues" );
					xPropertyChanged( "HasErrors" );
					xPropertyChanged( "GeneralMessage" );
					xPropertyChanged( "GeneralIcon" );
				}
			}
			public double IconWidth
			{
				get { return mIconWidth; }
				set
				{
					if( value.Equals( mIconWidth ) ) return;
					mIconWidth = value;
					xPropertyChanged( "IconWidth" );
				}
			}
			public double SectionWidth
			{
				get { return mSectionWidth; }
				set
				{
					if( value.Equals( mSectionWidth ) ) return;
					mSectionWidth = value;
					xPropertyChanged( "SectionWidth" );
				}
			}
			public double LocationWidth
			{
				get { return mLocationWidth; }
				set
				{
					if( value.Equals( mLocationWidth ) ) return;
					mLocationWidth = value;
					xPropertyChanged( "LocationWidth" );
				}
			}
			public double MessageWidth
			{
				get { return mMessageWidth; }
				set
				{
					if( value.Equals( mMessageWidth ) ) return;
					mMessageWidth = value;
					xPropertyChanged( "MessageWidth" );
				}
			}
			public string SectionHeader
			{
				get { return mSectionHeader; }
				set
				{
					if( value == mSectionHeader ) return;
					mSectionHeader = value;
					xPropertyChanged( "SectionHeader" );
				}
			}
			public string LocationHeader
			{
				get { return mLocationHeader; }
				set
				{
					if( value == mLocationHeader ) return;
					mLocationHeader = value;
					xPropertyChanged( "LocationHeader" );
				}
			}
			public bool HasErrors
			{
				get { return Issues?.Any( r => r.Issue.Type == SanityIssue.ISSUETYPE.Error ) ?? false; }
			}
			public ImageSource GeneralIcon
			{
				get
				{
					// Green tick when empty, red cross when any issue is an error, otherwise the
					// warning icon.
					if( Issues == null || Issues.Length == 0 ) return mImages.Get( "greentick128.png", xLoadImage );

					if( Issues.Any( r => r.Issue.Type == SanityIssue.ISSUETYPE.Error ) ) return mImages.Get( "redcross128.png", xLoadImage );

					return mImages.Get( "warning128.png", xLoadImage );
				}
			}

			public string GeneralMessage
			{
				get
				{
					if( Issues == null || Issues.Length == 0 ) return Properties.Resources.NoErrorsOrWarnings;

					int numErrors = 0;
					int numWarnings = 0;

					foreach( var i in Issues )
					{
						// Every type other than Error counts as a warning.
						if( i.Issue.Type == SanityIssue.ISSUETYPE.Error ) numErrors++;
						else numWarnings++;
					}

					// The format takes the error count, its plural suffix, the warning count and
					// its suffix; a count of exactly one passes null, which formats as empty, so 1
					// error and 3 warnings pass 1, null, 3 and the Pluralise text.
					return string.Format( Properties.Resources.ErrorsOrWarningsFound, numErrors, numErrors != 1 ? Properties.Resources.Pluralise : null, numWarnings, numWarnings != 1 ? Properties.Resources.Pluralise : null );
				}
			}

			public ImageSource LoadImage( string s )
			{
				return mImages.Get( s, xLoadImage );
			}

			private ImageSource xLoadImage( string s )
			{
				return BitmapImageEx.sLoadIntoMemory( ASS.sToResource( s ), true );
			}
		}

		public class IssueModel : ViewModel
		{
			private Lorletor.Utils.SanityIssue mIssue;
			private SanityModel mParentModel;

			public ImageSource Icon
			{
				get
				{
					if( Issue == null ) return null;

					// Needs ParentModel set, because it loads the image through the parent's
					// cache; issue types other than Warning and Error get no icon.
					switch( Issue.Type )
					{
						case SanityIssue.ISSUETYPE.Warning: return ParentModel.LoadImage( "warning32.png" );
						case SanityIssue.ISSUETYPE.Error: return ParentModel.LoadImage( "redcross32.png" );
					}

					return null;
				}
			}
			public Lorletor.Utils.SanityIssue Issue
			{
				get { return mIssue; }
				set
				{
					if( Equals( value, mIssue ) ) return;
					mIssue = value;
					xPropertyChanged( "Issue" );
					xPropertyChanged( "Icon" );
				}
			}
			public SanityModel ParentModel
			{
				get { return mParentModel; }
				set
				{
					if( Equals( value, mParentModel ) ) return;
					mParentModel = value;
					xPropertyChanged( "ParentModel" );
				}
			}

			public IssueModel( SanityModel parent, SanityIssue issue )
			{
				ParentModel = parent;
				Issue = issue;
			}
		}

		private SanityModel mModel;
		private SanityChecking mChecks;

		public SanityModel Model
		{
			get { return mModel; }
			set
			{
				mModel = value;

				DataContext = mModel;

				xUpdateColumnWidths();
			}
		}
		public SanityChecking Checks
		{
			get { return mChecks; }
			set
			{
				mChecks = value;
				// A null Checks leaves no model and no DataContext; otherwise each issue is
				// wrapped after the model exists so every IssueModel can reference it.
				Model = mChecks != null ? new SanityModel() : null;
				if( Model != null )
				{
					Model.Issues = value.Issues.Select( r => new IssueModel( Model, r ) ).ToArray();
				}
			}
		}

		/// <summary>
		/// Supplies three sample error issues, giving the list content when the parameterless
		/// constructor is used.
		/// </summary>
		public UCSanityIssues() : this(
			new SanityChecking
			{
				Issues = new SanityIssue[]
				{
					new SanityIssue( "1 SECTION", "C LOCATION", "EXAMPLE MESSAGE MESSAGE MESSAGE.", null, SanityIssue.ISSUETYPE.Error ),
					new SanityIssue( "2 SECTION", "B LOCATION", "EXAMPLE MESSAGE MESSAGE MESSAGE.", null, SanityIssue.ISSUETYPE.Error ),
					new SanityIssue( "3 SECTION", "A LOCATION", "EXAMPLE MESSAGE MESSAGE MESSAGE.", null, SanityIssue.ISSUETYPE.Error )
				}
			}
		)
		{
		}

		public UCSanityIssues( SanityChecking checks )
		{
			InitializeComponent();

			Checks = checks;
		}

		#region Event Handlers

		private void xUpdateColumnWidths()
		{
			if( Model == null ) return;

			const int SCROLL_ICON_WIDTH = 32;
			const int SCROLL_MESSAGE_WIDTH = 10;

			// Subtracts the scrollbar, the fixed icon column and a 10-unit allowance, and never
			// goes below 1; before layout ActualWidth is 0, so the widths start at 0.2, 0.4 and
			// 0.4 until Loaded or SizeChanged recomputes them.
			double width = Math.Max( 1, lvMain.ActualWidth - SystemParameters.VerticalScrollBarWidth - SCROLL_ICON_WIDTH - SCROLL_MESSAGE_WIDTH );

			Model.IconWidth = SCROLL_ICON_WIDTH;
			// Splits the remainder 20/40/40: at ActualWidth 600 with a 17-unit scrollbar, width is
			// 541, giving 108.2, 216.4 and 216.4.
			Model.SectionWidth = width / 10f * 2;
			Model.LocationWidth = width / 10f * 4;
			Model.MessageWidth = width / 10f * 4;
		}

		private void UCSanityIssues_OnLoaded( object sender, RoutedEventArgs e )
		{
			xUpdateColumnWidths();
		}

		private void UCSanityIssues_OnSizeChanged( object sender, SizeChangedEventArgs e )
		{
			xUpdateColumnWidths();
		}

		#endregion Event Handlers
	}
}
