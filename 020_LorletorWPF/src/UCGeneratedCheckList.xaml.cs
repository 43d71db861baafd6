/*
 * Displays a list of checkboxes whose items source and per-item checked, text and enabled bindings
 * are supplied as property paths at run time. SetBinding binds the list and stores the item paths,
 * and each checkbox applies them when it loads, so SetBinding has to run before the items load for
 * the paths to take effect on them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Lorletor.WPF
{
	/// <summary>
	/// Interaction logic for UCGeneratedCheckList.xaml
	/// </summary>
	public partial class UCGeneratedCheckList : UserControl
	{
		#region Properties

		public string LabelText
		{
			get { return lblLabel.Text; }
			set
			{
				lblLabel.Text = value;

				// The label takes no space when it has no text.
				lblLabel.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
			}
		}

		private string mItemCheckedProperty;
		private string mItemTextProperty;
		private string mItemEnabledProperty;

		#endregion Properties

		public UCGeneratedCheckList()
		{
			InitializeComponent();
		}

		public void SetBinding( string itemsProperty, string itemCheckedProperty, string itemTextProperty, string itemEnabledProperty )
		{
			lvItems.SetBinding( ItemsControl.ItemsSourceProperty, itemsProperty );

			mItemCheckedProperty = itemCheckedProperty;
			mItemTextProperty = itemTextProperty;
			mItemEnabledProperty = itemEnabledProperty;
		}

		private void chkEntry_OnLoaded( object sender, RoutedEventArgs e )
		{
			CheckBox chkItem = (CheckBox)sender;

			// A null or empty path leaves that checkbox property unbound.
			if( !string.IsNullOrEmpty( mItemCheckedProperty ) )
			{
				chkItem.SetBinding( ToggleButton.IsCheckedProperty, mItemCheckedProperty );
			}

			if( !string.IsNullOrEmpty( mItemEnabledProperty ) )
			{
				chkItem.SetBinding( IsEnabledProperty, mItemEnabledProperty );
			}

			if( !string.IsNullOrEmpty( mItemTextProperty ) )
			{
				chkItem.SetBinding( ContentControl.ContentProperty, mItemTextProperty );
			}
		}
	}
}
