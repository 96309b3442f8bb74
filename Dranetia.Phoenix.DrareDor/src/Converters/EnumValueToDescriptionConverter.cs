/*
 * Shows an enum value as its localized description and returns null for null or non-enum input.
 * When no description exists and ReturnKeyIfMissingValue is set, the resource manager key is
 * returned instead, so the missing entry stays visible. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public class EnumValueToDescriptionConverter : IValueConverter
	{
		public bool ReturnKeyIfMissingValue { get; set; }
		
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (value == null)
			{
				return null;
			}

			if (!(value is Enum))
			{
				return null;
			}
			
			var valueAsEnum = value as Enum;

			var description = valueAsEnum.GetLocalizedDescription();
			if (description == null && ReturnKeyIfMissingValue)
			{
				return valueAsEnum.GetResourceManagerKey();
			}
			return description;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			throw new NotImplementedException();
		}
	}
}
