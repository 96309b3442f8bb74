/*
 * Shows a schedule trigger as the continuous label when it has no event, otherwise as its friendly
 * event name; ConvertBack returns an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public class ScheduleTriggerToDisplayConverter : DranetiaBaseValueConverter, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var scheduleTrigger = (DrareDorScheduleTriggerModel)value;
			var text = string.Empty;
			var eventName = scheduleTrigger.FriendlyEventName;

			// An Event made only of whitespace counts as no event, so such a trigger shows as
			// continuous.
			if (string.IsNullOrWhiteSpace(scheduleTrigger.Event))
			{
				text += PhoenixStrings.ContinuousLabel;
			}
			else
			{
				text += eventName;
			}
			return text;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return string.Empty;
		}
	}
}
