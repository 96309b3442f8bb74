/*
 * Builds the tooltip for the discovery buttons from three bound booleans, in this order:
 * connected-to-system, enabled and in-progress. The base class validates and unpacks the values
 * and handles the disabled cases itself. Only the enabled text is left to subclasses, through
 * EnabledTooltip. The quick and advanced subclasses each return one fixed string and ignore the
 * connection flag.
 */
using System;
using System.Globalization;
using Dranetia.Phoenix.Common.Resources;
using System.Windows.Data;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    internal abstract class DiscoveryButtonTooltipConverterBase : IMultiValueConverter
    {
        /// <summary>
        /// Generate the Tooltip text for the discovery button
        /// </summary>
        /// <param name="values">Values from the data bound properties</param>
        /// <param name="targetType">Target data type</param>
        /// <param name="parameter">Additional parameter; Not used</param>
        /// <param name="culture">Culture Information used by the converter</param>
        /// <returns>Tooltip string</returns>
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Need 3 values to generate the desired tooltip
            if (values == null || values.Count() != 3)
            {
                // Binding.DoNothing keeps the current tooltip instead of clearing it.
                return System.Windows.Data.Binding.DoNothing;
            }

            object one = values[0];
            bool isConnectedToVxSystem;
            // Each slot must hold a boxed bool. A null or any other type stops the conversion with
            // DoNothing.
            if (one is bool)
            {
                isConnectedToVxSystem = (bool)one;
            }
            else
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            object two = values[1];
            bool enabled;
            if (two is bool)
            {
                enabled = (bool)two;
            }
            else
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            object three = values[2];
            bool inProgress;
            if (three is bool)
            {
                inProgress = (bool)three;
            }
            else
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            // The enabled flag takes priority over inProgress. Enabled true with inProgress true
            // gives the enabled text; false with true gives the in-progress text; false with false
            // gives the not-supported text.
            if (enabled)
            {
                return EnabledTooltip(isConnectedToVxSystem);
            }
            else
            {
                if (inProgress)
                {
                    return PhoenixStrings.DiscoverDevicesButtonInProgressDisabledTooltip;
                }
                else
                {
                    return PhoenixStrings.DiscoverDevicesButtonNotSupportedDisabledTooltip;
                }
            }
        }        

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Receives the connection flag so that a subclass can vary its text by it.
        /// </summary>
        protected abstract string EnabledTooltip(bool isConnectedToVxSystem);
    }

    internal sealed class QuickDiscoveryButtonTooltipConverter : DiscoveryButtonTooltipConverterBase
    {
        protected override string EnabledTooltip(bool isConnectedToVxSystem)
        {
            return PhoenixStrings.QuickDiscoveryButton;
        }
    }

    internal sealed class AdvancedDiscoveryButtonTooltipConverter : DiscoveryButtonTooltipConverterBase
    {
        protected override string EnabledTooltip(bool isConnectedToVxSystem)
        {
            return PhoenixStrings.DiscoverDevicesAdvancedOptionsButtonTooltip;
        }
    }
}
