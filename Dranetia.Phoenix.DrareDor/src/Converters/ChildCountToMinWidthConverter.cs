/*
 * Computes a report field column width from the rendered width of the control passed as parameter
 * and the field count in values[0], never below 100 before margins are taken off. With a root
 * field it scales by the number of selected children, gives the clicked root column the leftover
 * space, and at the end subtracts the horizontal margins of the element in values[3].
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public class ChildCountToMinWidthConverter : IMultiValueConverter
	{
		#region Fileds

		private const int MIN_WIDTH = 100;

		#endregion
			
		#region Functions

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var fieldCount = System.Convert.ToInt32(values[0]);
			var fieldClicked = values[1] != null ? values[1] as ReportFieldModel : null;
			var rootField = values[2] != null ? values[2] as ReportFieldModel : null;
			var mainCtrl = parameter as Control;
			var totalWidth = mainCtrl != null ? mainCtrl.RenderSize.Width : 0;
			var numerator = fieldCount != 0 ? (fieldCount + 1d) / fieldCount : 0;
			// For example, a total width of 600 and 4 fields give floor(150 - 1.25) = 148.
			var newWidth = Math.Floor(totalWidth / fieldCount - numerator);
			var width = newWidth > MIN_WIDTH ? newWidth : MIN_WIDTH;
			var plusOneMarginSpace = 2;
			newWidth = width;
			
			// Adjustments only run once the control has been measured and there is at least one
			// field; otherwise the floored width is returned as it is.
			if (totalWidth > 0 && fieldCount > 0)
			{
				// When the field name click occurs, need to recalculate the nice Width as per list cound
				if (rootField?.ChildFields?.Any() == true)
					newWidth = rootField.ChildFields.Count(filed => filed.IsSelected) * newWidth;

				if (rootField != null && fieldClicked != null && rootField.Equals(fieldClicked))
				{
					if ((rootField.Parent == null && fieldClicked.Parent == null)
					     || (rootField.Parent != null && fieldClicked.Parent != null && rootField.Parent.Equals(fieldClicked.Parent)))
					{
						// consider margin	
						newWidth = width + (totalWidth - width * fieldCount - plusOneMarginSpace);
						if (newWidth < width) // if it is less than the minimum, reset to original
							newWidth = width;
					}
				}

				var fe = values[3] as FrameworkElement;
				if (fe != null)
					newWidth -= fe.Margin.Left + fe.Margin.Right;
			}

			
			return newWidth;
		}

		// This will never be called
		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion Functions
	}
}
