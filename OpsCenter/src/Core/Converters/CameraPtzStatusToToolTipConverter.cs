/*
 * Picks the tooltip text for a PTZ or Digital PTZ toggle: the converter parameter names which mode
 * the control toggles, and the bound value is the camera's current mode.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Core.Converters
{
    /// <summary>
    /// Converter to get the appropriate tooltip based on camera PTZ/Digital PTZ status
    /// </summary>
    public class CameraPtzStatusToToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the bound value and the parameter must be CameraPtzStatus; anything else, null
            // included, falls through to Binding.DoNothing.
            if (value is CameraPtzStatus && parameter is CameraPtzStatus)
            {
                var param = (CameraPtzStatus) parameter;
                var newVal = (CameraPtzStatus) value;

                // The tooltip offers to deactivate when the current status equals the parameter's
                // mode, otherwise to activate it; e.g. parameter PTZ with value DigitalPTZ gives
                // the activate-PTZ tooltip. Any other parameter value leaves the switch and
                // returns DoNothing.
                switch (param)
                {
                    case CameraPtzStatus.PTZ:

                        return newVal == CameraPtzStatus.PTZ ? PhoenixStrings.DeactivatePTZModeTooltip : PhoenixStrings.ActivatePTZModeTooltip;

                    case CameraPtzStatus.DigitalPTZ:

                        return newVal == CameraPtzStatus.DigitalPTZ ? PhoenixStrings.DeactivateDigitalPTZModeTooltip : PhoenixStrings.ActivateDigitalPTZModeTooltip;
                }
            }

            // DoNothing keeps the target's current tooltip rather than clearing it.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
