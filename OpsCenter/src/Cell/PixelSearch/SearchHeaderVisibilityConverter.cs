/*
 * Shows the header when the bound operation status is set and differs from the status passed as
 * the converter parameter, and collapses it otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.DataTypes.Enum;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    public class SearchHeaderVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var operationStatus = value as OperationStatus?;
            // The parameter must be an OperationStatus value. A null or any other type throws on
            // this cast.
            var parameterValue = (OperationStatus) parameter;

            var output = operationStatus != null && !Equals(operationStatus, parameterValue)
                ? Visibility.Visible
                : Visibility.Collapsed;

            return output;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
