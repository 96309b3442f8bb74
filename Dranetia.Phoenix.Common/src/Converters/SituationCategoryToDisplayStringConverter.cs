using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>
    /// Shows the category of a situation: a category name ("Admin") or a situation type ("admin/device_added") gives
    /// the category's display text; anything else is shown as it is.
    /// </summary>
    public class SituationCategoryToDisplayStringConverter : ConverterBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString() ?? string.Empty;
            var category = text.Split('/')[0].Trim().ToLowerInvariant();
            switch (category)
            {
                case "admin": return PhoenixStrings.SituationCategoryType_Admin;
                case "analytic": return PhoenixStrings.SituationCategoryType_Analytic;
                case "client": return PhoenixStrings.SituationCategoryType_Client;
                case "custom": return PhoenixStrings.SituationCategoryType_Custom;
                case "external": return PhoenixStrings.SituationCategoryType_External;
                case "hardware": return PhoenixStrings.SituationCategoryType_Hardware;
                case "system": return PhoenixStrings.SituationCategoryType_System;
                default: return text;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
