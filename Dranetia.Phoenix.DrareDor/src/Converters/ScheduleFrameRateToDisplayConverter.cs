/*
 * Shows a schedule trigger's frame rate as a full or reduced label; ConvertBack ignores its input
 * and returns an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public class ScheduleFrameRateToDisplayConverter : DranetiaBaseValueConverter, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var scheduleTrigger = (DrareDorScheduleTriggerModel)value;
			var text = string.Empty;

			// A trigger with an event always shows full. Only a continuous trigger, with no event,
			// reads Framerate and shows reduced for anything other than Full.
			if (string.IsNullOrWhiteSpace(scheduleTrigger.Event))
			{
				if (scheduleTrigger.Framerate == RecordFramerate.Full)
				{
					text += PhoenixStrings.FullLabel;
				}
				else
				{
					text += PhoenixStrings.ReducedLabel;
				}
			}
			else
			{
				text += PhoenixStrings.FullLabel;
			}

			return text;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return string.Empty;
		}
	}
}
