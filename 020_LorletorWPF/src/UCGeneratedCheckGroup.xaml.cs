using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lorletor.WPF
{
	/// <summary>
	/// A check box (or radio button) with its label, above a group of setting elements that are
	/// only enabled while it is checked.
	/// </summary>
	public partial class UCGeneratedCheckGroup : UserControl
	{
		public UCGeneratedCheckGroup(bool checkBoxMode)
		{
			InitializeComponent();
			ucCheckSetting.IsCheckMode = checkBoxMode;
			ucCheckSetting.IsRadioMode = !checkBoxMode;
			gMain.SetBinding(IsEnabledProperty, new Binding("IsChecked") { Source = ucCheckSetting, Converter = new Converters.NullableBoolToBoolConverter() });
		}

		public UCGeneratedSetting CheckSetting
		{
			get { return ucCheckSetting; }
		}

		public void AddSettingElement(UIElement value)
		{
			gMain.Children.Add(value);
		}
	}
}
