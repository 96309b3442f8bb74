/*
 * Builds a tooltip naming a recording group and its camera count, or the all text when the all
 * flag is set.
 */
using System;
using System.Globalization;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public class RecordingGroupAndCameraCountTooltipConverter : DranetiaBaseValueConverter, System.Windows.Data.IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Length < 3) 
			{
				throw new ArgumentException();
			}

			var name = values[0] as string;
			// These are direct unboxing casts: values[1] must be an int and values[2] a bool, or
			// the cast throws.
			var count = (int) values[1];
			var isAll = (bool) values[2];

			var countStr = isAll ? PhoenixStrings.AllText : $"{count}";
			var result = string.Empty;

			// A null name gives an empty tooltip. The singular format is used only for a count of
			// exactly 1 without the all flag.
			if (name != null)
				result = !isAll && count == 1 
					? string.Format(PhoenixStrings.RecordingGroupCameraInToolTip, countStr, name) 
					: string.Format(PhoenixStrings.RecordingGroupCamerasInToolTip, countStr, name);

			return result;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
