/*
 * Inverts a bound boolean for WPF bindings. If the binding parameter is another IValueConverter,
 * the inverted value is passed on to that converter instead of being returned directly. Without a
 * chained converter, any input that is not a bool yields DependencyProperty.UnsetValue.
 * ConvertBack always returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	internal class BoolInverterConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (parameter is IValueConverter)
			{
				var valueConverter = (IValueConverter) parameter;
				if (value is bool)
				{
					var boolVal = (bool) value;
					boolVal = !boolVal;
					// The chained converter is given null as its own parameter, so it cannot
					// receive a binding parameter of its own.
					return valueConverter.Convert(boolVal, targetType, null, culture);
				}
				else
				{
					object nullVal = null;
					if (value == null)
					{
						return valueConverter.Convert(new object(), targetType, null, culture);
					}
					return valueConverter.Convert(nullVal, targetType, null, culture);
				}
			}
			else if (value is bool)
			{
				return !((bool) value);
			}
			else
			{
				return DependencyProperty.UnsetValue;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
