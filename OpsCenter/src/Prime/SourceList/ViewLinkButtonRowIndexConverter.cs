/*
 * Chooses the grid row for a view-link button from three bound widths, moving it to another row
 * when it would overlap the device name.
 */
using Dranetia.Phoenix.Common.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class ViewLinkButtonRowIndexConverter : IMultiValueConverter
    {
        /// <summary>
        /// Row index returned when the device name and button are overlapping
        /// </summary>
        public int FixOverlapRowIndex { get; set; }

        public int DefaultRowIndex { get; set; } = 1;

        public double PaddingInBetween { get; set; } = 4;

        /// <summary>
        /// Values are read in order: cell width, desired button width, device name width. Example:
        /// a cell of 100, a name of 60, padding of 4 and a button of 40 give 104 &gt; 100, so
        /// FixOverlapRowIndex is returned; any zero or negative width keeps DefaultRowIndex.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int index = 0;
            int row = DefaultRowIndex;

            double videoCellWidth = values.ExtractValue<double>(index++);
            double desiredWidth = values.ExtractValue<double>(index++);
            double deviceNameWidth = values.ExtractValue<double>(index++);

            if (videoCellWidth > 0 && desiredWidth > 0 && deviceNameWidth > 0 && (deviceNameWidth + PaddingInBetween + desiredWidth) > videoCellWidth)
            {
                row = FixOverlapRowIndex;
            }

            return row;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
