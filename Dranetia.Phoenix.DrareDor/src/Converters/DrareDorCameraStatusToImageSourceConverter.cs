using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Serenity.Interfaces;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Dranetia Tools specific Camera status to image source converter.
    /// </summary>
    public class DrareDorCameraStatusToImageSourceConverter : StatusToImageSourceConverter
    {
        #region Constants

        // index constants to parameter array
        private const int DEVICE_STATE = 0;
        private const int DEVICE_TYPE = 1;
        private const int DATA_SOURCE_TYPE = 2;
        private const int IS_MOUSE_OVER = 3;
        private const int IS_SELECTED = 4;
        private const int IS_HOVER_ENABLED = 5;
        private const int IS_ID_INCONSISTENT = 6;
        private const int IS_VS_SYSTEM_SELECTED = 7;
        private const int DEVICE_SITE_ID = 8;
        private const int SELECTED_SITE_ID = 9;
        private const int DEVICE_SITE_STATE = 10;
        private const int DEVICE_STATUSES = 11;
        private const int DEVICE_SITE_STATUSES = 12;
        private const int IS_DEVICE_UNSUPPORTED = 13;
        private const int IS_DEVICE_TRUELY_UNKNOWN = 14;

        /// <summary>
        /// The minimum number of required values needed in the array,
        /// i.e. DeviceState, DeviceType, and IsMouseOver
        /// </summary>
        private const int MIN_REQUIRED_VALUES = 6;

        /// <summary>
        /// Number of values needed that are equal to or greater than to use the device site state,
        /// i.e. up to DEVICE_SITE_STATE
        /// </summary>
        private const int NUM_VALUES_FOR_USING_SITE_INFO = 11;
        #endregion

        #region Private Fields

        private readonly IAppResourceHelper _iconHelper;

        private readonly string[] _audioIconKeys = new[]
        { 
            "AudioFull16x16C1Image", 
            "AudioFull16x16C1Image",
            "AudioFull16x16B1Image",
            "AudioFull16x16B1Image"
        };

        private readonly string[] _recorderAuthExpiredIconKeys = new[]
        { 
            "DeviceServLocked20x12C1Image", 
            "DeviceServLocked20x12C1Image",
            "DeviceServLocked20x12B1Image",
            "DeviceServLocked20x12B1Image"
        };

        private readonly string[] _cameraCreateUserRequiredIconKeys = new[]
        {
            "DeviceFixedLocked20x10C1Image",
            "DeviceFixedLocked20x10C1Image",
            "DeviceFixedLocked20x10B1Image",
            "DeviceFixedLocked20x10B1Image"
        };

        private readonly string[] _unSupportedIconKeys = new[]
        { 
            "Denied12x12C1Image", 
            "Denied12x12C1Image",
            "Denied12x12B1Image",
            "Denied12x12B1Image"
        };

        private readonly string[] _failedToInitializeDueToAuthKeys = new[]
        {
            "Locked16x18Mode3AImage",
            "Locked16x18Mode3AImage",
            "Locked16x18Mode3AImage",
            "Locked16x18Mode3AImage"
        };

        private readonly string _warningIconName = "Warning20x18WarnAImage";

        // Device status values which indicate that we need to use the warning icon
        private readonly DeviceStatus[] _statusValuesNeedingWarningIcon = new[]
        {
            DeviceStatus.VERSION_NOT_APPROVED,
            DeviceStatus.FAILED_TO_INITIALIZE
        };

        // Device status value which indicates that we need to use the auth expired icon
        private readonly DeviceStatus _statusValuesNeedingAuthExpiredIcon = DeviceStatus.AUTH_EXPIRED;

        // Device status value which indicates that we need to use the create user required icon
        private readonly DeviceStatus _statusValuesNeedingCreateUserRequiredIcon = DeviceStatus.CREATE_USER_REQUIRED;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor that takes in an IAppResourceHelper. Used for testing purposes only.
        /// </summary>
        /// <param name="iconHelper">The icon helper that is needed for testing purposes to return a fake image source.</param>
        public DrareDorCameraStatusToImageSourceConverter(IAppResourceHelper iconHelper)
        {
            _iconHelper = iconHelper;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DrareDorCameraStatusToImageSourceConverter()
        {
            _iconHelper = new AppResourceHelper();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Get Image Source
        /// </summary>
        /// <param name="deviceState">The device state</param>
        /// <param name="isMouseOver">Is mouse over control</param>
        /// <param name="imageKeys">The array of icon keys based on device type.</param>
        /// <param name="needsWarningIcon">True if state says we should have a warning icon</param>
        /// <param name="iconName">This parameter is marked out that it will contain the icon name which will be passed and set as the value for <see cref="DrareDorDeviceModel.IconName" /></param>
        /// <returns></returns>
        private ImageSource GetImageSource(DeviceState deviceState, bool isMouseOver, string[] imageKeys, bool needsWarningIcon, out string iconName)
        {
            try
            {
                if (!needsWarningIcon)
                {
                    // Each key array is ordered offline, online, offline-light, online-light.
                    // ONLINE adds 1 and hover adds 2, so an online hovered device reads index 3
                    // and an offline unhovered one reads index 0. Any state other than ONLINE,
                    // including site states, counts as offline here.
                    int index = (deviceState == DeviceState.ONLINE ? 1 : 0) + (System.Convert.ToInt32(isMouseOver) * 2);
                    iconName = imageKeys[index];
                    return this._iconHelper.GetImage(iconName);
                }

                iconName = this._warningIconName;
                // The warning icon takes precedence over every key array, including the
                // unsupported, auth-expired and create-user-required arrays chosen by the caller.
                return this._iconHelper.GetImage(iconName); // Since there are no different warning icons for the different device types or different active states.
            }
            catch (Exception)
            {
                // Any lookup failure, such as a key array shorter than four entries or a resource
                // that cannot be loaded, yields no image and an empty icon name instead of an
                // exception.
                iconName = string.Empty;
                return null;
            }

        }
        #endregion

        #region IValueConverter Members
        /// <summary>
        /// Converts the values of the given array to def device status tree related icon.
        /// </summary>
        /// <param name="values">Contains(in order) device state, device type, and isMouseOver
        /// Additionally, can truely determine if the device is unath_requ, fail_init, or version_not_approved, so we can color the cams appropriately and show the appropriate icon.</param>
        /// <param name="targetType">Not Used.</param>
        /// <param name="parameter">Optional. Contains the corresponding <see cref="DrareDorDeviceModel"/> object expected to get the output icon name. The <see cref="DrareDorDeviceModel.IconName" /> can be binded to back the output value.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>
        /// A string containing the image name of the image resource.
        /// </returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first six entries are required. Site selection, statuses and the
            // unsupported or unknown flags are read only when the array is long enough to hold
            // them, so shorter bindings still produce an icon.
            if (!Validate(values, MIN_REQUIRED_VALUES))
            {
                return Binding.DoNothing;
            }

            // These casts run before any unset check on these indexes, so an unset or mismatched
            // value at DEVICE_TYPE or DEVICE_STATE throws unless Validate already rejects it.
            DeviceType deviceType = (DeviceType)values[DEVICE_TYPE];
            // A null data source type is treated as non-audio, which avoids unboxing null into the
            // enum.
            bool isAudioDevice = values[DATA_SOURCE_TYPE] != null && ((DataSourceType)values[DATA_SOURCE_TYPE]) == DataSourceType.ANALOG_AUDIO;
            DeviceState state = (DeviceState)values[DEVICE_STATE];

            // An ID conflict forces the offline icon and takes priority over the site state below.
            if (values.Length > IS_ID_INCONSISTENT && System.Convert.ToBoolean(values[IS_ID_INCONSISTENT]))
            {
                // KSVG-11707 Show Offline icon for Camera Id already in Use. 
                // The wrong type state/color was passed to the function and it set it to be yellow since it has a camera id conflict.
                // For now just set the offline state to get the converter to set the correct image.
                state = DeviceState.OFFLINE;
            }
            // WES-6186: Use the device's site state when the system is selected and the device belongs to the selected site
            // Otherwise use its own state
            else if (values.Length >= DEVICE_SITE_STATE + 1 &&
                     values[IS_VS_SYSTEM_SELECTED] != DependencyProperty.UnsetValue && 
                     values[DEVICE_SITE_ID] != DependencyProperty.UnsetValue &&
                     values[SELECTED_SITE_ID] != DependencyProperty.UnsetValue && 
                     System.Convert.ToBoolean(values[IS_VS_SYSTEM_SELECTED]) &&
                     string.Equals(System.Convert.ToString(values[DEVICE_SITE_ID]), System.Convert.ToString(values[SELECTED_SITE_ID])))
            {
                // Site state replaces the device state only when all three site values are bound,
                // the system is selected, and both site IDs match as strings. A null on both sides
                // also matches, since two nulls convert to equal strings.
                state = (DeviceState)values[DEVICE_SITE_STATE];
            }
            // The hover flag is read through the base helper rather than cast directly.
            bool isMouseOver = UseLightImage(values, IS_MOUSE_OVER);
            // Both flags default to false when the array is too short or the value is not a bool,
            // for example when it is unset.
            bool isDeviceUnsupported = GetValueForOptionalBoolParameter(values, IS_DEVICE_UNSUPPORTED);
            bool isDeviceTrulyUnknown = GetValueForOptionalBoolParameter(values, IS_DEVICE_TRUELY_UNKNOWN);

            string[] correctKeyArray;
            if (!isAudioDevice)
            {
                // A device type missing from DEVICE_ICON_KEYS (e.g. a VX site's encoder) shows the
                // unknown device's icons.
                if (!DEVICE_ICON_KEYS.TryGetValue(deviceType, out correctKeyArray))
                {
                    correctKeyArray = DEVICE_ICON_KEYS[DeviceType.Unknown];
                }
            }
            else
            {
                correctKeyArray = _audioIconKeys;
            }

            // Unsupported overrides the audio and device-type arrays. It can itself be overridden
            // later by the site-auth keys or by the camera and recorder lock keys.
            if (isDeviceUnsupported)
            {
                correctKeyArray = _unSupportedIconKeys;
            }

            bool needsWarningIcon = false;
            bool needsAuthExpiredIcon = false;
            bool needsCreateUserRequiredIcon = false;

            if (values.Length >= DEVICE_STATUSES + 1)
            {
                IList<DeviceStatus> deviceStatuses = values[DEVICE_STATUSES] as IList<DeviceStatus>;
                if (deviceStatuses != null)
                {
                    foreach (DeviceStatus status in deviceStatuses)
                    {
                        // Use a different icon when using 'VERSION_NOT_APPROVED' or 'FAILED_TO_INITIALIZE' device state
                        if ((_statusValuesNeedingWarningIcon.Any(s => (status & s) != 0))
                            && !(isDeviceUnsupported || isDeviceTrulyUnknown))
                        {
                            needsWarningIcon = true;
                        }

                        // Always use the warningIcon when the device failed to initialize
                        if ((status & DeviceStatus.FAILED_TO_INITIALIZE) != 0 && !(isDeviceUnsupported || isDeviceTrulyUnknown))
                        {
                            needsWarningIcon = true;
                        }

                        // Create-user-required wins over auth-expired within one status value,
                        // because the else stops both being set from the same entry. Separate
                        // entries in the list can still set both.
                        if ((status & _statusValuesNeedingCreateUserRequiredIcon) != DeviceStatus.UNKNOWN)
                        {
                            needsCreateUserRequiredIcon = true;
                        }
                        else if ((status & _statusValuesNeedingAuthExpiredIcon) != DeviceStatus.UNKNOWN)
                        {
                            needsAuthExpiredIcon = true;
                        }
                    }
                }
            }

            if (values.Length >= DEVICE_SITE_STATUSES + 1)
            {
                IList<DeviceStatus> deviceSiteStatuses = values[DEVICE_SITE_STATUSES] as IList<DeviceStatus>;
                if (deviceSiteStatuses != null)
                {
                    foreach (DeviceStatus status in deviceSiteStatuses)
                    {
                        // Use a different icon when using 'VERSION_NOT_APPROVED' or 'FAILED_TO_INITIALIZE' device state
                        if ((_statusValuesNeedingWarningIcon.Any(s => (status & s) != 0))
                            && !(isDeviceUnsupported || isDeviceTrulyUnknown))
                        {
                            needsWarningIcon = true;
                            break;
                        }
                    }
                }

                // KSVG-10072 overwrites the warning icon if FAILED_TO_INITIALIZE and AUTH_REQUIRED exist
                if (deviceSiteStatuses != null && deviceSiteStatuses.Contains(DeviceStatus.AUTH_REQUIRED) && deviceSiteStatuses.Contains(DeviceStatus.FAILED_TO_INITIALIZE))
                {
                    needsWarningIcon = false;
                    correctKeyArray = _failedToInitializeDueToAuthKeys;
                }
            }

            // These type-specific lock icons are applied last, so they replace the unsupported and
            // site-auth arrays. A warning flag still set at this point beats them inside
            // GetImageSource.
            if (deviceType == DeviceType.Camera && needsCreateUserRequiredIcon)
            {
                correctKeyArray = _cameraCreateUserRequiredIconKeys;
            }
            // A recorder whose device status has AUTH_EXPIRED uses the auth expired icon
            else if (deviceType == DeviceType.Recorder && needsAuthExpiredIcon)
            {
                correctKeyArray = _recorderAuthExpiredIconKeys;
            }

            string iconName;
            // iconName is written on every path out of GetImageSource, and is empty on failure.
            ImageSource imageSource = GetImageSource(state, isMouseOver, correctKeyArray, needsWarningIcon, out iconName);

            // optional mutation to the parameter object
            DrareDorDeviceModel mouseOverCameraModel = parameter as DrareDorDeviceModel;
            if (mouseOverCameraModel != null)
            {
                // The icon name is written back into the passed model as a side effect of
                // conversion, so it reflects the last binding evaluation.
                mouseOverCameraModel.IconName = iconName;
            }

            return imageSource;
        }

        /// <summary>
        /// Determines if a boolean values was passed in the param array, at the index supplied.
        /// </summary>
        /// <param name="values">The parameters passed to the converter</param>
        /// <param name="index">The index in the array to check for a bool.</param>
        /// <returns></returns>
        private bool GetValueForOptionalBoolParameter(object[] values, int index)
        {
            if (values.Length >= index + 1)
            {
                object o = values[index];

                if (o is bool)
                {
                    return (bool)o;
                }
            }
            // A missing or non-bool value reads as false.
            return false;
        }
        #endregion

        #region Constants

        // PTZ_JOYSTICK_DEVICE_TYPE = 1024
        private static readonly Dictionary<DeviceType, string[]> DEVICE_ICON_KEYS = new Dictionary<DeviceType, string[]>
        {
            { DeviceType.VideoDecoder, 
                new[]
                {
                    "DeviceServOffline20x14C1Image",
                    "DeviceServ20x12C1Image",
                    "DeviceServOffline20x14B1Image",
                    "DeviceServ20x12B1Image"
                } 
            },
            { DeviceType.PtzControl, 
                new[]
                {
                    "DeviceServOffline20x14C1Image",
                    "DeviceServ20x12C1Image",
                    "DeviceServOffline20x14B1Image",
                    "DeviceServ20x12B1Image"
                } 
            },
            { DeviceType.Camera, 
                new[]
                {
                    "DeviceFixedOffline20x12C1Image",
                    "DeviceFixed20x10C1Image",
                    "DeviceFixedOffline20x12B1Image",
                    "DeviceFixed20x10B1Image"
                } 
            },
            { DeviceType.EgressPort, 
                new[]
                {
                    "DeviceServOffline20x14C1Image",
                    "DeviceServ20x12C1Image",
                    "DeviceServOffline20x14B1Image",
                    "DeviceServ20x12B1Image"
                } 
            },
            { DeviceType.Other, 
                new[]
                {
                    "DeviceServOffline20x14C1Image",
                    "DeviceServ20x12C1Image",
                    "DeviceServOffline20x14B1Image",
                    "DeviceServ20x12B1Image"
                } 
            },
            { DeviceType.VideoDecoderChannelGroup, 
                new[]
                {
                    "DeviceDecoderOffline16x18C1Image",
                    "DeviceDecoder16x18C1Image",
                    "DeviceDecoderOffline16x18B1Image",
                    "DeviceDecoder16x18B1Image"
                } 
            },
            { DeviceType.VideoEncoder, 
                new[]
                {
                    "DeviceEncoderOffline18x12C1Image",
                    "DeviceEncoder18x12C1Image",
                    "DeviceEncoderOffline18x12B1Image",
                    "DeviceEncoder18x12B1Image"
                } 
            },
            { DeviceType.IoDevice, 
                new[]
                {
                    "DeviceExternalOffline20x16C1Image",
                    "DeviceExternal16x16C1Image",
                    "DeviceExternalOffline20x16B1Image",
                    "DeviceExternal16x16B1Image"
                } 
            },
            { DeviceType.VideoSwitcher, 
                new[]
                {
                    "DeviceGenericOffline16x18C1Image",
                    "DeviceGeneric16x18C1Image",
                    "DeviceGenericOffline16x18B1Image",
                    "DeviceGeneric16x18B1Image"
                } 
            },
            { DeviceType.CctvKeyboard, 
                new[]
                {
                    "DeviceServOffline20x14C1Image",
                    "DeviceServ20x12C1Image",
                    "DeviceServOffline20x14B1Image",
                    "DeviceServ20x12B1Image"
                } 
            },
            { DeviceType.Decoder, 
                new[]
                {
                    "DeviceMonitorOffline20x16C1Image",
                    "DeviceMonitor20x16C1Image",
                    "DeviceMonitorOffline20x16B1Image",
                    "DeviceMonitor20x16B1Image"
                } 
            },
            { DeviceType.Recorder, 
                new[]
                {
                    "DeviceServOffline20x14C1Image",
                    "DeviceServ20x12C1Image",
                    "DeviceServOffline20x14B1Image",
                    "DeviceServ20x12B1Image"
                } 
            },
            { DeviceType.Cctv, 
                new[]
                {
                    "DeviceUiOffline18x18C1Image",
                    "DeviceUi18x16C1Image",
                    "DeviceUiOffline18x18B1Image",
                    "DeviceUi18x16B1Image"
                } 
            },
            { DeviceType.RemsNt, 
                new[]
                {
                    "DeviceServOffline20x14C1Image",
                    "DeviceServ20x12C1Image",
                    "DeviceServOffline20x14B1Image",
                    "DeviceServ20x12B1Image"
                } 
            },
            { DeviceType.AccessControl, 
                new[]
                {
                    "DeviceServOffline20x14C1Image",
                    "DeviceServ20x12C1Image",
                    "DeviceServOffline20x14B1Image",
                    "DeviceServ20x12B1Image"
                } 
            },
            // Unknown device types use the unknown icon
            { DeviceType.Unknown, 
                new[]
                {
                    "DeviceUnknownOffline20x16C1Image",
                    "DeviceUnknown16x16C1Image",
                    "DeviceUnknownOffline20x16B1Image",
                    "DeviceUnknown16x16B1Image"
                } 
            }
        };
        #endregion
    }

    /// <summary>
    /// Dranetia Tools recorder specific status to image source converter.
    /// </summary>
    public class DrareDorRecorderStatusToImageSourceConverter : StatusToImageSourceConverter
    {
        #region Image Source

        /// <summary>
        /// These fields cache each image after its first load through the base GetImage helper,
        /// using ref to fill them.
        /// </summary>
        private ImageSource _recorderOnline;
        private ImageSource _recorderOnlineLight;
        private ImageSource _recorderOffline;
        private ImageSource _recorderOfflineLight;
        private ImageSource _recorderFailoverOnline;
        private ImageSource _recorderFailoverOffline;

        public ImageSource RecorderOnline
        {
            get { return GetImage(ref _recorderOnline, "DeviceServ20x12C1Image"); }
        }

        public ImageSource RecorderOnlineLight
        {
            get { return GetImage(ref _recorderOnlineLight, "DeviceServ20x12B1Image"); }
        }

        public ImageSource RecorderOffline
        {
            get { return GetImage(ref _recorderOffline, "DeviceServOffline20x14C1Image"); }
        }

        public ImageSource RecorderOfflineLight
        {
            get { return GetImage(ref _recorderOfflineLight, "DeviceServOffline20x14B1Image"); }
        }

        /// <summary>
        /// Failover recorders have one online image and one offline image, with no hover-specific
        /// variant.
        /// </summary>
        public ImageSource RecorderFailoverOnline
        {
            get { return GetImage(ref _recorderFailoverOnline, "DeviceServ20x12AImage"); }
        }

        public ImageSource RecorderFailoverOffline
        {
            get { return GetImage(ref _recorderFailoverOffline, "DeviceServOffline20x12AImage"); }
        }
        #endregion

        #region IValueConverter Members

        /// <summary>
        /// Converts the values of the given array to recorder device status icon.
        /// </summary>
        /// <param name="values">Contains(in order) device state, Recorder Failover, and IsMouseOver to be converted</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>
        /// Image Source.
        /// </returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the state and the failover flag are required. Hover is optional and read
            // through UseLightImage.
            if (values == null ||
                values.Length < 2 ||
                values[0] == DependencyProperty.UnsetValue ||
                values[1] == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            DeviceState state = (DeviceState)values[0];
            // This is a direct unbox, so a null or non-bool failover value throws here.
            bool recorderFailover = (bool)values[1];
            ImageSource imageSource;

            // Index 2 holds the optional hover flag, which is read through the base UseLightImage.
            if (UseLightImage(values, 2))
            {
                if (recorderFailover)
                {
                    // Hover changes nothing for failover recorders, because both branches pick the
                    // same failover images.
                    imageSource = GetImage(state, RecorderFailoverOffline, RecorderFailoverOnline);
                }
                else
                {
                    imageSource = GetImage(state, RecorderOfflineLight, RecorderOnlineLight);
                }
                return imageSource;
            }

            if (recorderFailover)
            {
                imageSource = GetImage(state, RecorderFailoverOffline, RecorderFailoverOnline);
            }
            else
            {
                imageSource = GetImage(state, RecorderOffline, RecorderOnline);
            }

            return imageSource;
        }
        #endregion
    }
}
