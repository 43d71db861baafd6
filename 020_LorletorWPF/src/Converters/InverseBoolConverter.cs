using System;
using System.Windows.Data;

namespace Lorletor.WPF
{
	/// <summary>
	/// Binds a bool the other way round: true shows as false and false as true, both ways.
	/// Anything that is not a bool passes through unchanged.
	/// </summary>
	public class InverseBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value is bool ? !(bool)value : value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value is bool ? !(bool)value : value;
		}
	}
}
