/*
 * A setting row with a label, the setting's element in a content host, and a check box and a radio
 * button that are both bound to IsChecked. The mode flags choose which toggle is visible.
 * xUpdateEnabled re-applies the enabling rule whenever IsChecked, a mode flag or the element
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Lorletor.WPF
{
	/// <summary>
	/// One setting row: a label on the left and the setting's element beside it. In check or
	/// radio mode a check box or radio button leads the row; it shows IsChecked, and the element
	/// is only enabled while it is checked.
	/// </summary>
	public partial class UCGeneratedSetting : UserControl
	{
		/// <summary>
		/// Binds two-way by default so an outer binding on IsChecked receives the toggles' changes.
		/// The callback keeps the element's enabled state in step.
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
			"IsChecked", typeof(bool?), typeof(UCGeneratedSetting),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((UCGeneratedSetting)d).xUpdateEnabled()));

		private bool mIsCheckMode;
		private bool mIsRadioMode;

		public UCGeneratedSetting()
		{
			InitializeComponent();
			// One binding serves both toggles. Each toggle writes back into this.IsChecked, and
			// the callback above then updates the element.
			var binding = new Binding("IsChecked") { Source = this, Mode = BindingMode.TwoWay };
			chkCheck.SetBinding(ToggleButton.IsCheckedProperty, binding);
			rbCheck.SetBinding(ToggleButton.IsCheckedProperty, binding);
		}

		public UCGeneratedSetting(UIElement element) : this()
		{
			SettingElement = element;
		}

		public string LabelText
		{
			get { return lblLabel.Text; }
			set
			{
				lblLabel.Text = value ?? string.Empty;
				lblLabel.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
			}
		}

		public UIElement SettingElement
		{
			get { return ccSetting.Content as UIElement; }
			set
			{
				// Setting the element re-applies the rule, so an element added after the mode was
				// chosen starts in the right state.
				ccSetting.Content = value;
				xUpdateEnabled();
			}
		}

		public bool? IsChecked
		{
			get { return (bool?)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}

		public bool IsCheckMode
		{
			get { return mIsCheckMode; }
			set
			{
				mIsCheckMode = value;
				chkCheck.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
				xUpdateEnabled();
			}
		}

		public bool IsRadioMode
		{
			get { return mIsRadioMode; }
			set
			{
				mIsRadioMode = value;
				rbCheck.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
				xUpdateEnabled();
			}
		}

		public string RadioGroupName
		{
			get { return rbCheck.GroupName; }
			// A null group name is stored as empty.
			set { rbCheck.GroupName = value ?? string.Empty; }
		}

		private void xUpdateEnabled()
		{
			// With neither mode on, the element is always enabled. In either mode it is enabled
			// only when IsChecked is true; false and null (indeterminate) both disable it.
			ccSetting.IsEnabled = !(IsCheckMode || IsRadioMode) || IsChecked == true;
		}
	}
}
