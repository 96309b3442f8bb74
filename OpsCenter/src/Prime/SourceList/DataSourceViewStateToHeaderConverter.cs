/*
 * WPF value converter that picks the source list header from a boolean view state: true gives the
 * folder view header, false the list view header.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
	public class DataSourceViewStateToHeaderConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if(value != null && value is bool)
			{
				if((bool)value)
				{
					return PhoenixStrings.DataSourceFolderViewHeader;
				}
				else
				{
					return PhoenixStrings.DataSourceListViewHeader;
				}
			}

			// Null or non-bool input returns null instead of a header.
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
