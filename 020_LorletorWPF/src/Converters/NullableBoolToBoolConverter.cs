/*
 * Binds a bool? source to a plain bool target. Null or non-bool input converts to false, and
 * converting back passes a bool through and turns anything else into false.
 */
using System;
using System.Windows.Data;

namespace Lorletor.WPF.Converters
{
	public class NullableBoolToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			bool b = false;
			if (value is bool?)
			{
				var v = (bool?)value;
				b = v != null ? (bool)v : false;
			}
			return b;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is bool)
			{
				return (bool?)value;
			}
			return false;
		}
	}
}
