/*
 * Maps a rule response type to its localized description text for display.
 */
using System;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class RuleResponseTypeToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or unresolved bindings keep the previous text.
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            // The value is unboxed directly, so the binding must supply a RuleResponseType.
            RuleResponseType response = (RuleResponseType) value;

            switch (response)
            {
                case RuleResponseType.ActivateRelays:
                    return PhoenixStrings.ResponseTypeActivateRelaysDescription;
                    
                case RuleResponseType.Bookmark:
                    return PhoenixStrings.ResponseTypeBookmarkDescription;

                case RuleResponseType.DisplayVideo:
                    return PhoenixStrings.ResponseTypeDisplayVideoDescription;

                case RuleResponseType.Recording:
                    return PhoenixStrings.ResponseTypeRecordingDescription;

                case RuleResponseType.SendNotification:
                    return PhoenixStrings.ResponseTypeSendNotificationDescription;

                case RuleResponseType.InternalNotification:
                    return PhoenixStrings.ResponseTypeInternalNotificationDescription;

                // The three preset and pattern responses share one description.
                case RuleResponseType.GoToPreset:
                case RuleResponseType.StartPattern:
                case RuleResponseType.StopPattern:
                    return PhoenixStrings.ResponseTypePresetPatternDescription;

                // Unlisted response types produce an empty string, which clears the text instead
                // of keeping it.
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
