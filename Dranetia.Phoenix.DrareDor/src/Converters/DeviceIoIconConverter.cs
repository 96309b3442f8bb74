/*
 * Chooses the icon for a device IO row from a multi-binding. The bound values are the IO type,
 * mouse-over, selected, hover-enabled and an optional active state. A hover highlight picks
 * between the normal and light icons, and a resolved state replaces that choice with the active or
 * inactive icon. The image name comes from a per-type table of four keys and is loaded through an
 * injectable or default image helper.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Binding = System.Windows.Data.Binding;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    internal class DeviceIoIconConverter : ConverterBase, IMultiValueConverter
    {
        private readonly IAppResourceHelper _iconHelper;

        /// <summary>
        /// Dictionary of icon keys to be used for Device IO Rows.
        /// Each DeviceIoType has unique 4 keys - one for each state.
        /// </summary>
        private static readonly Dictionary<DeviceIoType, string[]> ICON_KEYS = new Dictionary<DeviceIoType, string[]>()
        {
            {
                DeviceIoType.ALARM_INPUT,
                new string[]
                {
                    "Bell16x16C1Image",             // NORMAL
                    "Bell16x16B1Image",             // LIGHT
                    "Alarm18x18AlertAImage",        // ACTIVE
                    "AlarmOff18x18ActiveC1Image"    // INACTIVE
                }
            },
            {
                DeviceIoType.RELAY_OUTPUT,
                new string[]
                {
                    "DeviceRelay16x16C1Image",      // NORMAL
                    "DeviceRelay16x16B1Image",      // LIGHT
                    "RelayA16x16StatusAImage",      // ACTIVE
                    "RelayB16x16Mode3AImage"        // INACTIVE
                }
            }
        };

        /// <summary>
        /// These indexes select a position inside each four-element ICON_KEYS array. They must
        /// match the NORMAL, LIGHT, ACTIVE, INACTIVE order of the arrays.
        /// </summary>
        private const int NORMAL_ICON_INDEX = 0;
        private const int LIGHT_ICON_INDEX = 1;
        private const int ACTIVE_ICON_INDEX = 2;
        private const int INACTIVE_ICON_INDEX = 3;
        private const int MINIMUM_REQUIRED_PARAMETERS = 4;

        // Parameters of interest.
        private const int DEVICE_IO_TYPE_VALUE_INDEX = 0;
        private const int MOUSE_OVER_VALUE_INDEX = 1;
        private const int IS_SELECTED_VALUE_INDEX = 2;
        private const int HOVER_ENABLED_VALUE_INDEX = 3;
        private const int IS_ACTIVE_VALUE_INDEX = 4;    // This may not have a value.

        public DeviceIoIconConverter(IAppResourceHelper iconHelper)
        {
            _iconHelper = iconHelper;
        }

        public DeviceIoIconConverter()
        {
            _iconHelper = new AppResourceHelper();
        }

        /// <summary>
        /// Casts the state to AlarmState for alarm inputs and to RelayState for relay outputs. Any
        /// other IO type returns false. The cast throws if the bound state does not match the enum
        /// for the row's type.
        /// </summary>
        private bool IsIoActive(DeviceIoType type, object state)
        {
            bool active = false;
            if (type == DeviceIoType.ALARM_INPUT)
            {
                active = ((AlarmState) state == AlarmState.Active);
            }
            else if (type == DeviceIoType.RELAY_OUTPUT)
            {
                active = ((RelayState) state == RelayState.Active);
            }

            return active;
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!Validate(values, MINIMUM_REQUIRED_PARAMETERS))
            {
                return Binding.DoNothing;
            }

            // UNKNOWN has no icon set, so it must be screened out before the ICON_KEYS lookup.
            DeviceIoType type = (DeviceIoType)values[DEVICE_IO_TYPE_VALUE_INDEX];
            
            if (type == DeviceIoType.UNKNOWN)
            {
                return Binding.DoNothing;
            }

            bool isMouseOver = System.Convert.ToBoolean(values[MOUSE_OVER_VALUE_INDEX]);
            bool isSelected = System.Convert.ToBoolean(values[IS_SELECTED_VALUE_INDEX]);
            bool isHoverEnabled = System.Convert.ToBoolean(values[HOVER_ENABLED_VALUE_INDEX]);

            bool stateAvailable = false;
            bool isActive = false;

            // The fifth value is optional. When it is absent or still
            // DependencyProperty.UnsetValue, no state is known and the hover-based icon is kept.
            if (values.Length > MINIMUM_REQUIRED_PARAMETERS)
            {
                if (values[IS_ACTIVE_VALUE_INDEX] != DependencyProperty.UnsetValue)
                {
                    stateAvailable = true;
                    isActive = IsIoActive(type, values[IS_ACTIVE_VALUE_INDEX]);
                }
            }

            // The XOR makes the light icon appear when exactly one of mouse-over or selected is
            // true. Example: if hover is enabled, the mouse is over and the row is not selected,
            // an alarm input gets "Bell16x16B1Image". If the mouse is over a selected row, it gets
            // the normal icon.
            bool isLight = isHoverEnabled && (isMouseOver ^ isSelected);

            // Default to normal/light desired icon.
            int iconIndex = (isLight) ? LIGHT_ICON_INDEX : NORMAL_ICON_INDEX;

            // A known state always overrides the hover result. An active relay gets
            // "RelayA16x16StatusAImage" whether or not it is hovered.
            if (stateAvailable)
            {
                iconIndex = (isActive) ? ACTIVE_ICON_INDEX : INACTIVE_ICON_INDEX;
            }

            // ICON_KEYS only has entries for ALARM_INPUT and RELAY_OUTPUT.
            return _iconHelper.GetImage(ICON_KEYS[type][iconIndex]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
