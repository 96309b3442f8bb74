/*
 * Turns a resource state, given as an enum value or its name, into a localized display string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public class ResourceStateToDisplayStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null or blank input shows nothing, not the none string.
			if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
			{
				return string.Empty;
			}

			var result = string.Empty;
			
			// Parsing ignores case, and a string that names no member throws.
			switch ((ResourceState) Enum.Parse(typeof(ResourceState), value.ToString(), true))
			{
				// CHILD_ANY and ANY both display as the all string.
				case ResourceState.CHILD_ANY:
				case ResourceState.ANY:
					result = PhoenixStrings.ResourceStateDisplayStringAll;
					break;
				case ResourceState.SELECTED:
					result = PhoenixStrings.ResourceStateDisplayStringSelected;
					break;
				case ResourceState.EXCEPT_SELECTED:
					result = PhoenixStrings.ResourceStateDisplayStringExceptSelected;
					break;
				case ResourceState.MATCH_PARENT:
					result = PhoenixStrings.ResourceStateDisplayStringMatchParent;
					break;
				// Every other member shows the none string.
				default:
					result = PhoenixStrings.ResourceStateDisplayStringNone;
					break;
			}

			return result;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
