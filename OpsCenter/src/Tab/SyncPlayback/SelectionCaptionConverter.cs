/*
 * Multi-value converter that builds the sync-playback selection caption from four ints: selected
 * count, maximum, cell count and hidden count, in that binding order. Any other number or type of
 * inputs yields null, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    public class SelectionCaptionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 4 &&
                values[0] is int &&
                values[1] is int &&
                values[2] is int &&
                values[3] is int)
            {
                int selectedCount = System.Convert.ToInt32(values[0]);
                int maxCount = System.Convert.ToInt32(values[1]);
                int cellCount = System.Convert.ToInt32(values[2]);
                int hiddenCount = System.Convert.ToInt32(values[3]);

                // The cell count shows only when the maximum exceeds it; e.g. selected 2, max 16,
                // cells 4, hidden 0 formats WithMax with 2, 16, 4.
                if (maxCount > cellCount)
                {
                    return hiddenCount == 0 ?
                        string.Format(PhoenixStrings.SyncPlaybackSelectionLabelWithMax, selectedCount, maxCount, cellCount) :
                        string.Format(PhoenixStrings.SyncPlaybackSelectionLabelWithMaxWithHiddenCell, hiddenCount, selectedCount, maxCount, cellCount);
                }

                if (hiddenCount == 0)
                {
                    return string.Format(PhoenixStrings.SyncPlaybackSelectionLabelNoMax, selectedCount, maxCount);
                }

                // In both hidden-cell formats the hidden count is the first format argument.
                return string.Format(PhoenixStrings.SyncPlaybackSelectionLabelNoMaxWithHiddenCell, hiddenCount, selectedCount, maxCount);
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
