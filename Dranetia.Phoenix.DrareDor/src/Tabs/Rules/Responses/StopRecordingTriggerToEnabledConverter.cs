/*
 * Multi-binding converter that returns false only when the stop-recording trigger is
 * NextOppositeEvent and the closing rule is disabled; every other combination returns true.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converts the closing rule state and a StopRecordingTriggerType to a boolean
    /// </summary>
    public class StopRecordingTriggerToEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects exactly the closing-rule flag first and the trigger type second; any other
            // count throws.
            if (values.Length != 2)
            {
                throw new InvalidOperationException("Invalid number of arguments");
            }

            // While either binding is unresolved, or the trigger is null, the target property is
            // left unchanged.
            if (values.Any(v => v == DependencyProperty.UnsetValue) || values[1] == null)
            {
                return Binding.DoNothing;
            }

            var isClosingRuleEnabled = (bool)values[0];
            // Example: trigger NextOppositeEvent with the closing rule off gives false || false,
            // so false. With the closing rule on, or with any other trigger, the result is true.
            var showOpposite = (StopRecordingTriggerType)values[1] != StopRecordingTriggerType.NextOppositeEvent;

            return showOpposite || isClosingRuleEnabled;
        }

        /// <summary>
        /// One-way only; converting back always throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
