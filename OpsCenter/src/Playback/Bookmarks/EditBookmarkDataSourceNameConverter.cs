/*
 * Formats a bookmark's data source name in square brackets and substitutes a localized not-found
 * text when the value is null or empty, e.g. "Lobby" becomes "[Lobby]".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    public class EditBookmarkDataSourceNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var sourceName = value != null ? value.ToString() : null;
            if (string.IsNullOrEmpty(sourceName))
            {
                sourceName = PhoenixStrings.BookmarkSourceNotFound;
            }

            return string.Format("[{0}]", sourceName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way; converting back throws.
            throw new NotSupportedException();
        }
    }
}
