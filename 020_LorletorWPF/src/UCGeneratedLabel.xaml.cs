/*
 * Renders a heading label above a grid of setting elements, optionally styled as a subtitle and
 * optionally collapsible. Expansion state lives in an attached property stored on gCollapsing.
 * Changing it finds the owning label and toggles the settings grid and the open and close buttons,
 * and the Loaded handler applies the initial state because the default value raises no change
 * callback. Subtitle styling is whatever the XAML declares, captured in the constructor before any
 * mode is applied.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lorletor.WPF
{
	/// <summary>
	/// Interaction logic for UCGeneratedLabel.xaml
	/// </summary>
	public partial class UCGeneratedLabel : UserControl
	{
		/// <summary>
		/// Registered on Grid, defaulting to true and binding two-way, so a binding on gCollapsing
		/// can drive expansion.
		/// </summary>
		public static readonly DependencyProperty ExpandedProperty = DependencyProperty.RegisterAttached(
			"Expanded",
			typeof( bool ),
			typeof( Grid ),
			new FrameworkPropertyMetadata()
			{
				BindsTwoWayByDefault = true,
				DefaultValue = true,
				PropertyChangedCallback = xsExpandedPropChanged
			}
		);

		private bool mSubTitleMode;
		private bool mCollapsible;
		private readonly Brush mSubTitleBG;
		private readonly Thickness mSubTitleMargin;
		private readonly double mSubTitleFontSize;

		private static void xsExpandedPropChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs )
		{
			var par = dependencyObject.FindParent<UCGeneratedLabel>( true );
			par?.xUpdateExpansion( (bool)dependencyPropertyChangedEventArgs.NewValue );
		}

		public string LabelText
		{
			get
			{
				return lblLabel.Text;
			}
			set
			{
				lblLabel.Text = value;
			}
		}

		public TextBlock TextBox
		{
			get { return lblLabel; }
		}

		public bool SubTitleMode
		{
			get { return mSubTitleMode; }
			set
			{
				mSubTitleMode = value;

				if( mSubTitleMode )
				{
					Margin = mSubTitleMargin;
					Background = mSubTitleBG;
					lblLabel.FontSize = mSubTitleFontSize;
				}
				else
				{
					// Keeps only the left margin and applies it to every side, so (8,4,0,4)
					// becomes (8,8,8,8); background and font size revert to inherited or styled
					// values.
					Margin = new Thickness( Margin.Left );
					ClearValue( BackgroundProperty );
					lblLabel.ClearValue( FontSizeProperty );
				}
			}
		}

		public bool Collapsible
		{
			get { return mCollapsible; }
			set
			{
				mCollapsible = value;

				gCollapsing.Visibility = mCollapsible ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public System.Collections.Generic.IEnumerable<UIElement> SettingElements
		{
			get
			{
				// The first child of gMain is skipped, and later children are treated as settings;
				// with one or no children this returns null rather than an empty sequence.
				if( gMain.Children.Count > 1 )
				{
					return gMain.Children.OfType<UIElement>().Skip( 1 );
				}

				return null;
			}
		}

		public bool Expanded
		{
			get { return (bool)ExpandElement.GetValue( ExpandedProperty ); }
			set
			{
				ExpandElement.SetValue( ExpandedProperty, value );
			}
		}
		public FrameworkElement ExpandElement
		{
			get { return gCollapsing; }
		}

		public UCGeneratedLabel() : this( false, false, string.Empty )
		{
		}

		public UCGeneratedLabel( bool subTitleMode, bool collapsible ) : this( subTitleMode, collapsible, string.Empty )
		{
		}

		public UCGeneratedLabel( bool subTitleMode, bool collapsible, string label )
		{
			InitializeComponent();

			// These reads must come before SubTitleMode is set, since that setter overwrites or
			// clears the same values.
			mSubTitleBG = Background;
			mSubTitleMargin = Margin;
			mSubTitleFontSize = (double)lblLabel.GetValue( TextBlock.FontSizeProperty );

			LabelText = label;
			SubTitleMode = subTitleMode;
			Collapsible = collapsible;
		}

		/// <summary>
		/// Adds the specified value to the Settings Elements of the settings entry.
		/// </summary>
		/// <param name="value">A <see cref="T:System.Windows.UIElement"/> to add to the collection.</param>
		public void AddSettingElement( UIElement value )
		{
			gMain.Children.Add( value );
		}

		public void RemoveSettingElement( UIElement value )
		{
			gMain.Children.Remove( value );
		}

		protected void xUpdateExpansion( bool expanded )
		{
			if( expanded )
			{
				gMain.Visibility = Visibility.Visible;
				btClose.Visibility = Visibility.Visible;
				btOpen.Visibility = Visibility.Collapsed;
			}
			else
			{
				gMain.Visibility = System.Windows.Visibility.Collapsed;
				btClose.Visibility = System.Windows.Visibility.Collapsed;
				btOpen.Visibility = System.Windows.Visibility.Visible;
			}
		}

		private void btClose_Clicked( object sender, RoutedEventArgs e )
		{
			Expanded = false;
		}

		private void btOpen_Clicked( object sender, RoutedEventArgs e )
		{
			Expanded = true;
		}

		private void UCGeneratedLabel_OnLoaded( object sender, RoutedEventArgs e )
		{
			// Syncs visibility with the stored value, since the default of true never fired the
			// change callback.
			xUpdateExpansion( Expanded );
		}
	}
}
