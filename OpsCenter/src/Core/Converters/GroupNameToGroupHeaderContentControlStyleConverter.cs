/*
 * Maps a group name to a header style: a name equal to the investigation header string gets
 * SavedInvestigationStyle, and every other value gets SavedTabStyle.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Core.Converters{
    public class GroupNameToGroupHeaderContentControlStyleConverter : IValueConverter
    {
        public Style SavedTabStyle { get; set; }
        public Style SavedInvestigationStyle { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(string.Equals(PhoenixStrings.TabTypeInvestigationHeader, value as string)){
                return SavedInvestigationStyle;
            }
            return SavedTabStyle;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture){
            // Conversion is one-way, so any binding that writes a value back through this
            // converter throws here.
            throw new NotImplementedException();
        }
    }
}
