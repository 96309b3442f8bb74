using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Util;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Converter to generate the CameraInfo Images source for the datasource and related content
    /// </summary>
    public class DataSourceIconConverter : ConverterBase, IMultiValueConverter
    {
        // Icon type definitions
        private enum IconType
        {
            ALARM,
            AUDIO,
            METADATA,
            FIXED,
            IMMERSIVE,
            PTZ,
        }


        #region Paramters

        // NOTE: BLUE (B) icons are "Dark" icons. Used for Light theme.
        // NOTE: White (C) icons are "Light" icons. Used primarily for Dark theme.
        //       As one anomaly: the ALARM icons don't have "Dark" versions because they
        //       are all colored (red) on purpose;  can be used in either theme.
        private const int START_OF_LIGHT_ICONS = 0;
        /// <summary>
        /// The normal icons begin at index 3, straight after the three light icons; each key array
        /// holds six entries, laid out as base, offline, active for the light set and then for the
        /// normal set.
        /// </summary>
        private const int START_OF_NORMAL_ICONS = START_OF_LIGHT_ICONS + (int)IconType.METADATA + 1;
        private const int OFFLINE_ICON_INDEX_OFFSET = 1;
        /// <summary>
        /// Example: a normal, online, active icon uses index 3 + 2 = 5; a light, offline icon uses
        /// index 0 + 1 = 1.
        /// </summary>
        private const int ACTIVE_ICON_INDEX_OFFSET = 2;

        private readonly IAppResourceHelper _iconHelper;
        /// <summary>
        /// Every array must keep six entries in the order the index constants expect, or
        /// GetCameraImage reads the wrong key or runs past the end.
        /// </summary>
        private readonly Dictionary<IconType, string[]> _iconKeys = new Dictionary<IconType, string[]>
        {
            {
                IconType.ALARM, new[]
                {
                    "Alarm18x18AlertAImage",
                    "Alarm18x18AlertAImage",
                    "Alarm18x18AlertAImage",
                    "Alarm18x18AlertAImage",
                    "Alarm18x18AlertAImage",
                    "Alarm18x18AlertAImage",
                }
            },
            {
                IconType.AUDIO, new[]
                {
                    "DeviceMphone12x18B1Image",
                    "DeviceMphoneOffline14x18B1Image",
                    "DeviceMphone12x18B1Image",
                    "DeviceMphone12x18C1Image",
                    "DeviceMphoneOffline14x18C1Image",
                    "DeviceMphone12x18C1Image",
                }
            },
            {
                IconType.METADATA, new[]
                {
                    "DeviceMetadata20x14B1Image",
                    "DeviceMetadataOffline20x16B1Image",
                    "DeviceMetadata20x14B1Image",
                    "DeviceMetadata20x14C1Image",
                    "DeviceMetadataOffline20x16C1Image",
                    "DeviceMetadata20x14C1Image",
                }
            },
            {
                IconType.FIXED, new[]
                {
                    "DeviceFixed20x10B1Image",
                    "DeviceFixedOffline20x12B1Image",
                    "DeviceFixed20x10ActiveC1Image",
                    "DeviceFixed20x10C1Image",
                    "DeviceFixedOffline20x12C1Image",
                    "DeviceFixed20x10ActiveAImage",
                }
            },
            {
                IconType.PTZ, new[]
                {
                    "DevicePtz15x18B1Image",
                    "DevicePtzOffline15x18B1Image",
                    "DevicePtz15x18ActiveC1Image",
                    "DevicePtz15x18C1Image",
                    "DevicePtzOffline15x18C1Image",
                    "DevicePtz15x18ActiveAImage",
                }
            },
            {
                IconType.IMMERSIVE, new[]
                {
                    "DevicePano16x16B1Image",
                    "DevicePanoOffline16x16B1Image",
                    "DevicePano16x16ActiveC1Image",
                    "DevicePano16x16C1Image",
                    "DevicePanoOffline16x16C1Image",
                    "DevicePano16x16ActiveAImage",
                }
            },
        };

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="iconHelper"></param>
        public DataSourceIconConverter(IAppResourceHelper iconHelper)
        {
            _iconHelper = iconHelper;
        }

        /// <summary>
        /// Constructor for when DI is not used (i.e. XAML-based access.).
        /// </summary>
        public DataSourceIconConverter()
        {
            // Each instance built this way creates its own AppResourceHelper.
            _iconHelper = new AppResourceHelper();
        }


        #endregion Paramters
        #region Methods
        /// <summary>
        /// Public method to convert the object
        /// </summary>
        /// <param name="values">All the parameters based upon their indices from the view</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">parameters from xaml</param>
        /// <param name="culture">CultureInfo</param>
        /// <returns>An image ImageSource object</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only six values are required, so index 6 and beyond are read through GetBoolValue,
            // which falls back to a default when a value is missing or is not a bool.
            if (!Validate(values, 6))
            {
                return Binding.DoNothing;
            }

            try
            {

                bool isOnline = GetBoolValue(values, 0, false);
                bool isPtz = GetBoolValue(values, 1, false);
                object alarmInitiatingSourceDevice = values[2];
                bool isAlarmActive = GetBoolValue(values, 3, false);
                bool isImmersive = GetBoolValue(values, 4, false);
                // A value at index 5 that is not a DataSourceType throws here; the catch below
                // logs it and returns Binding.DoNothing.
                bool isAudio = (DataSourceType)values[5] == DataSourceType.AUDIO;
                bool isMetadata = (DataSourceType)values[5] == DataSourceType.MOTION;
                bool isConfigurationDevice = GetBoolValue(values, 6, false);
                bool isUpgradingDevice = GetBoolValue(values, 7, false);
                bool isOffline = GetBoolValue(values, 8, false);
                bool isDeactivatedClient = GetBoolValue(values, 9, false);
                // Convert.ToString returns an empty string for null, so two missing client ids
                // compare as equal.
                string deactivatedClientId = values.Length > 10 ? System.Convert.ToString(values[10]) : string.Empty;
                string sourceClientId = values.Length > 11 ? System.Convert.ToString(values[11]) : string.Empty;
                bool shouldBeOnline = GetBoolValue(values, 12, false);
                // This flag defaults to true, so when the value is missing the configuring or
                // upgrading check below still applies.
                bool shouldIncludeSourceClientIdWhenDetermingIfDeactivated = GetBoolValue(values, 13, true);

                // Check clients. The online state may be overridden for the deactivated client.
                isOnline = (values.Length >= 12) && isDeactivatedClient && string.Equals(deactivatedClientId, sourceClientId)
                     ? shouldBeOnline
                     : isOnline;

                // Active device is, in this case, alarm-initiating device.
                bool isActive = false;
                // Index 2 may come as an int, where any positive number marks the device active,
                // or as a bool; any other type leaves it inactive.
                if (alarmInitiatingSourceDevice is int)
                {
                    isActive = (int)alarmInitiatingSourceDevice > 0;
                }
                else if (alarmInitiatingSourceDevice is bool)
                {
                    isActive = (bool)alarmInitiatingSourceDevice;
                }

                // an offline device is never shown as online
                if (isOffline)
                {
                    isOnline = false;
                }

                bool useLightImage = false;
                // The exclusive or means the light icons are used only when exactly one of
                // configuring or upgrading is set; when both are set the normal icons are used.
                if (shouldIncludeSourceClientIdWhenDetermingIfDeactivated && (isConfigurationDevice ^ isUpgradingDevice))
                {
                    useLightImage = true;
                }

                // Determine icon type. 
                IconType iconType = GetIconType(isAudio, isMetadata, isAlarmActive, isImmersive, isPtz);

                // Get the appropriate image.
                return GetCameraImage(iconType, isOnline, isActive, useLightImage);
            }
            catch (Exception exception)
            {
                Log.WarnException(exception, "Datasource icon conversion is failed");
                return Binding.DoNothing;
            }
        }

        /// <summary>
        /// Returns the default when the index is past the end of the array or when the value there
        /// is not a bool, for example DependencyProperty.UnsetValue.
        /// </summary>
        private bool GetBoolValue(object[] values, int arrayIndex, bool defaultValue)
        {
            if (values.Length >= arrayIndex + 1 && values[arrayIndex] is bool)
            {
                return (bool)values[arrayIndex];
            }

            return defaultValue;
        }

        /// <summary>
        /// Convert back not implemented for this converter as it is not used.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The order of the checks sets the priority: audio, then metadata, then alarm, then
        /// immersive, then PTZ, with fixed as the fallback.
        /// </summary>
        private IconType GetIconType(
            bool isAudioDataSource,
            bool isMetadataDataSource,
            bool isAlarmActive,
            bool isImmersive,
            bool isPtz)
        {
            if (isAudioDataSource)
            {
                return IconType.AUDIO;
            }

            if (isMetadataDataSource)
            {
                return IconType.METADATA;
            }

            if (isAlarmActive)
            {
                return IconType.ALARM;
            }

            if (isImmersive)
            {
                return IconType.IMMERSIVE;
            }

            if (isPtz)
            {
                return IconType.PTZ;
            }

            return IconType.FIXED;
        }

        /// <summary>
        /// gets the current image based upon dark theme, active and the camera's state
        /// </summary>
        /// <param name="iconType">Overall type of icon to retrieve</param>  
        /// <param name="isOnline">indicates if the camera is considered to be online</param>
        /// <param name="isActive">indicates if the camera is the currently active camera.</param>
        /// <param name="useLightImage">Indicates that the icon is a "Light icon", that is, the type of icon that can be used on a dark background.</param>
        /// <returns>The corresponding ImageSource for the specified cameraInfo</returns>
        private ImageSource GetCameraImage(IconType iconType, bool isOnline, bool isActive, bool useLightImage)
        {
            int iconIndex = useLightImage ? START_OF_LIGHT_ICONS : START_OF_NORMAL_ICONS;

            // The offline state takes priority over the active state, so an offline device never
            // shows the active icon.
            if (!isOnline)
            {
                iconIndex += OFFLINE_ICON_INDEX_OFFSET;
            }
            else if (isActive)
            {
                iconIndex += ACTIVE_ICON_INDEX_OFFSET;
            }

            string[] resourceKeyOptions = _iconKeys[iconType];

            return _iconHelper.GetImage(resourceKeyOptions[iconIndex]);
        }
        #endregion Methods
    }
}
