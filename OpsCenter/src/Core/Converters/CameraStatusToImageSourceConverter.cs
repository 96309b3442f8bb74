using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Interfaces.Devices;

namespace Dranetia.Phoenix.UI.Core.Converters
{
    /// <summary>
    /// Picks a camera icon from at least six bound values in a fixed order: online, active,
    /// authorized, alarmed, device type, linked. Optional values may follow, and reordering the
    /// bindings breaks the casts below.
    /// </summary>
    public class CameraStatusToImageSourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// The first six values are cast directly, so fewer than six, or any of them unset, must
        /// stop the conversion.
        /// </summary>
        private const int MIN_EXPECTED_VALUES = 6;

        /// <summary>
        /// The key order must match the constructor's parameter order exactly, since the keys are
        /// positional. Every key is resolved once, when the class is first used, and a missing key
        /// throws at that point.
        /// </summary>
        private static readonly CameraStatusImages _normalImages = new CameraStatusImages(
            "DeviceFixed20x10C1Image",
            "DeviceFixedOffline20x12C1Image",
            "DeviceFixed20x10ActiveAImage",
            "DeviceFixedLocked20x10C1Image",
            "DeviceFixedLocked20x10ActiveAImage",
            "DevicePtz15x18C1Image",
            "DevicePtzOffline15x18C1Image",
            "DevicePtz15x18ActiveAImage",
            "DevicePtzLocked16x18C1Image",
            "DevicePtzLocked16x18ActiveAImage",
            "DevicePtzLink20x18C1Image",
            "DevicePtzLink20x18ActiveAImage",
            "DevicePano16x16C1Image",
            "DevicePanoOffline16x16C1Image",
            "DevicePano16x16ActiveAImage",
            "DevicePanoLocked16x16C1Image",
            "DevicePanoLocked16x16ActiveAImage",
            "DevicePanoLink20x16C1Image",
            "DevicePanoLink20x16ActiveAImage",
            "Alarm18x18AlertAImage"
        );

        /// <summary>
        /// The same layout as the normal set. Some entries, such as the alarm and the active locked
        /// and active linked images, share keys with the normal set.
        /// </summary>
        private static readonly CameraStatusImages _lightImages = new CameraStatusImages(
            "DeviceFixed20x10B1Image",
            "DeviceFixedOffline20x12B1Image",
            "DeviceFixed20x10ActiveC1Image",
            "DeviceFixedLocked20x10B1Image",
            "DeviceFixedLocked20x10ActiveAImage",
            "DevicePtz15x18B1Image",
            "DevicePtzOffline15x18B1Image",
            "DevicePtz15x18ActiveC1Image",
            "DevicePtzLocked16x18B1Image",
            "DevicePtzLocked16x18ActiveAImage",
            "DevicePtzLink20x18B1Image",
            "DevicePtzLink20x18ActiveAImage",
            "DevicePano16x16B1Image",
            "DevicePanoOffline16x16B1Image",
            "DevicePano16x16ActiveC1Image",
            "DevicePanoLocked16x16B1Image",
            "DevicePanoLocked16x16ActiveAImage",
            "DevicePanoLink20x16B1Image",
            "DevicePanoLink20x16ActiveAImage",
            "Alarm18x18AlertAImage"
        ); 

        /// <summary>
        /// The parameter selects the destination image type and defaults to Normal when it is
        /// absent or of another type.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            CameraStatusToImageSourceDestImageType destImageType = CameraStatusToImageSourceDestImageType.Normal;
            if( parameter is CameraStatusToImageSourceDestImageType )
                destImageType = (CameraStatusToImageSourceDestImageType)parameter;

            // Detect if we're waiting on the rest of the data binding values to come in;
            // this could happen if one of the data providers is not immediately available.
            if (values == null || values.Length < MIN_EXPECTED_VALUES || values.Take(MIN_EXPECTED_VALUES).Any(p => p == DependencyProperty.UnsetValue))
                return Binding.DoNothing;

            // The index is advanced after every read so the optional values that follow land at
            // the right position.
            int valNum = 0;
            bool isOnline = (bool)values[valNum++];
            bool isActive = (bool)values[valNum++];
            bool isAuthorized = (bool)values[valNum++];
            bool isAlarmed = (bool)values[valNum++];
            StreamingDeviceType deviceType = (StreamingDeviceType)values[valNum++];
            bool isLinked = (bool)values[valNum++];
            bool addApplyButton = values.ExtractValue(valNum++, false);
            bool useLightIcon = false;
            // For the light icon destination, the helper reads from the values and moves valNum
            // itself, so it may consume more than one slot. Otherwise a single optional bool at
            // the next index chooses the light set, defaulting to false when it is absent.
            if (destImageType == CameraStatusToImageSourceDestImageType.LightIcon)
                useLightIcon = DataSourceIconUseLightImageMultiConverter.Convert(values, ref valNum);
            else
                useLightIcon = GetOptionalBoolValue(values, valNum++, false);

            CameraStatusImageType convertType = CameraStatusImageType.Default;

            // The order of checks sets precedence: an alarm wins over everything except for light
            // icons, then panoramic or immersive devices, then optical (PTZ) devices, then a plain
            // camera. Anything else falls back to the default icon. Active only picks the image
            // within the family.
            if (isAlarmed && destImageType != CameraStatusToImageSourceDestImageType.LightIcon)
                convertType = CameraStatusImageType.Alarm;
            else if (deviceType == StreamingDeviceType.IrisImmersive || deviceType == StreamingDeviceType.Panoramic)
                convertType = CameraStatusImageType.Immersive;
            else if (deviceType == StreamingDeviceType.Optical)
                convertType = CameraStatusImageType.Ptz;
            else if (deviceType == StreamingDeviceType.DeviceTypeCamera)
                convertType = CameraStatusImageType.Fixed;
            else
                convertType = CameraStatusImageType.Default;

            // This selects the light image set when useLightIcon is true and the normal set
            // otherwise.
            return GetCameraImage(destImageType, isOnline, isActive, isAuthorized, isLinked, useLightIcon ? _lightImages : _normalImages, convertType);
        }

        /// <summary>
        /// Returns a bool value for the binding value at the specified array index.  The value
        /// is returned only if it exists at the index and is a bool type object.  Otherwise
        /// the default value is returned.
        /// </summary>
        /// <param name="values">Binding values</param>
        /// <param name="arrayIndex">Binding value index in the array that is expected to be a bool value</param>
        /// <param name="defaultValue">Default value to be used if the specific index does not 
        /// exist in the array or if the value is not a bool type</param>
        /// <returns>A bool value</returns>
        private bool GetOptionalBoolValue(object[] values, int arrayIndex, bool defaultValue)
        {
            // A missing index or a value that is not a bool, such as an unset value, yields the
            // default instead of throwing.
            return values.Length > arrayIndex && values[arrayIndex] is bool ? (bool) values[arrayIndex] : defaultValue;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns an image based on the combined states of this camera
        /// </summary>
        /// <param name="destImageType">Destination Image type</param>
        /// <param name="isOnline">Flag indicating whether camera is online</param>
        /// <param name="isActive">Flag indicating whether camera is active</param>
        /// <param name="isAuth">Flag indicating whether user is authorized</param>
        /// <param name="isLinked">Flag indicating whether camera is linked to another camera(s)</param>
        /// <param name="images">Set of images used to create converted image</param>
        /// <param name="imageType">Type of image to be created</param>
        /// <returns>Image based on camera state combinations</returns>
        private ImageSource GetCameraImage(CameraStatusToImageSourceDestImageType destImageType, bool isOnline, bool isActive, bool isAuth, bool isLinked, CameraStatusImages images, CameraStatusImageType imageType)
        {
            // Alarm and Default ignore online, authorization and linked state entirely. Default
            // reuses the fixed online image.
            switch (imageType)
            {
                case CameraStatusImageType.Alarm:
                    return images.AlarmImage;
                case CameraStatusImageType.Default:
                    return images.FixedOnlineImage;
            }

            // When authorized, active is checked before offline, so an active camera shows its
            // active image even if it is reported offline.
            if (isAuth)
            {
                if (isActive)
                    return images.GetActiveImage(imageType, isLinked);

                if (!isOnline)
                    return images.GetOfflineImage(imageType);

                return images.GetOnlineImage(imageType, isLinked);
            }

            // When not authorized, only active versus idle matters, and the online state is not
            // consulted.
            if (isActive)
            {
                return images.GetActiveLockedImage(imageType);
            }

            return images.GetLockedImage(imageType);
        }

        /// <summary>
        /// Fixed, Ptz and Immersive select a family of images. Alarm and Default are handled before
        /// the family lookups.
        /// </summary>
        public enum CameraStatusImageType
        {
            Fixed = 0,
            Ptz,
            Immersive,
            Alarm,
            Default
        }

        /// <summary>
        /// Holds one resolved image per camera state. Fixed cameras have no linked variants, so the
        /// fixed family ignores isLinked.
        /// </summary>
        public class CameraStatusImages
        {
            public ImageSource FixedOnlineImage { get; set; }
            public ImageSource FixedOfflineImage { get; set; }
            public ImageSource FixedActiveImage { get; set; }
            public ImageSource FixedLockedImage { get; set; }
            public ImageSource FixedActiveLockedImage { get; set; }
            public ImageSource PtzOnlineImage { get; set; }
            public ImageSource PtzOfflineImage { get; set; }
            public ImageSource PtzActiveImage { get; set; }
            public ImageSource PtzLockedImage { get; set; }
            public ImageSource PtzActiveLockedImage { get; set; }
            public ImageSource PtzLinkedImage { get; set; }
            public ImageSource PtzLinkedActiveImage { get; set; }
            public ImageSource ImmersiveOnlineImage { get; set; }
            public ImageSource ImmersiveOfflineImage { get; set; }
            public ImageSource ImmersiveActiveImage { get; set; }
            public ImageSource ImmersiveLockedImage { get; set; }
            public ImageSource ImmersiveActiveLockedImage { get; set; }
            public ImageSource ImmersiveLinkedImage { get; set; }
            public ImageSource ImmersiveLinkedActiveImage { get; set; }
            public ImageSource AlarmImage { get; set; }

            public CameraStatusImages(
                string fixedOnlineImageKey,
                string fixedOfflineImageKey,
                string fixedActiveImageKey,
                string fixedLockedImageKey,
                string fixedActiveLockedImageKey,
                string ptzOnlineImageKey,
                string ptzOfflineImageKey,
                string ptzActiveImageKey,
                string ptzLockedImageKey,
                string ptzActiveLockedImageKey,
                string ptzLinkedImageKey,
                string ptzLinkedActiveImageKey,
                string immersiveOnlineImageKey,
                string immersiveOfflineImageKey,
                string immersiveActiveImageKey,
                string immersiveLockedImageKey,
                string immersiveActiveLockedImageKey,
                string immersiveLinkedImageKey,
                string immersiveLinkedActiveImageKey,
                string alarmImageKey)
            {
                FixedOnlineImage = GetImage(fixedOnlineImageKey) as ImageSource;
                FixedOfflineImage = GetImage(fixedOfflineImageKey) as ImageSource;
                FixedActiveImage = GetImage(fixedActiveImageKey) as ImageSource;
                FixedLockedImage = GetImage(fixedLockedImageKey) as ImageSource;
                FixedActiveLockedImage = GetImage(fixedActiveLockedImageKey) as ImageSource;
                PtzOnlineImage = GetImage(ptzOnlineImageKey) as ImageSource;
                PtzOfflineImage = GetImage(ptzOfflineImageKey) as ImageSource;
                PtzActiveImage = GetImage(ptzActiveImageKey) as ImageSource;
                PtzLockedImage = GetImage(ptzLockedImageKey) as ImageSource;
                PtzActiveLockedImage = GetImage(ptzActiveLockedImageKey) as ImageSource;
                PtzLinkedImage = GetImage(ptzLinkedImageKey) as ImageSource;
                PtzLinkedActiveImage = GetImage(ptzLinkedActiveImageKey) as ImageSource;
                ImmersiveOnlineImage = GetImage(immersiveOnlineImageKey) as ImageSource;
                ImmersiveOfflineImage = GetImage(immersiveOfflineImageKey) as ImageSource;
                ImmersiveActiveImage = GetImage(immersiveActiveImageKey) as ImageSource;
                ImmersiveLockedImage = GetImage(immersiveLockedImageKey) as ImageSource;
                ImmersiveActiveLockedImage = GetImage(immersiveActiveLockedImageKey) as ImageSource;
                ImmersiveLinkedImage = GetImage(immersiveLinkedImageKey) as ImageSource;
                ImmersiveLinkedActiveImage = GetImage(immersiveLinkedActiveImageKey) as ImageSource;
                AlarmImage = GetImage(alarmImageKey) as ImageSource;
            }

            private ImageSource GetImage(string key)
            {
                // An empty or null key leaves that slot null instead of throwing.
                if (key.IsNullOrEmpty())
                    return null;

                // WPF silently ignores resource key not found exceptions.  Since we are using
                // a dictionary, an exception will not be thrown if the key isn't found.  Ref:
                // http://msdn.microsoft.com/en-us/library/ms750613(v=VS.100).aspx#wpf_requirements
                // To workaround this, we can't use the RESX file for these images, since it will
                // will only find the first part of the key before the basename file name, example:
                // For "PtzActiveImage", it will only find the "Image" file in PTZ.resx and 
                // won't find the digitalptz.resx resource

                if (!(Application.Current.TryFindResource(key) is ImageSource))
                    throw new ResourceReferenceKeyNotFoundException(string.Format("{0} not found.", key), key);

                // This second lookup only runs after TryFindResource has confirmed an ImageSource
                // exists under the key.
                return Application.Current.FindResource(key) as ImageSource;
            }

            public ImageSource GetActiveImage(CameraStatusImageType imageType, bool isLinked)
            {
                switch (imageType)
                {
                    case CameraStatusImageType.Immersive:
                        // The linked image is used only when it is linked and the linked image is
                        // non-null; otherwise the plain active image is returned.
                        return GetImage(ImmersiveActiveImage, ImmersiveLinkedActiveImage, isLinked);
                    case CameraStatusImageType.Ptz:
                        return GetImage(PtzActiveImage, PtzLinkedActiveImage, isLinked);
                    case CameraStatusImageType.Fixed:
                    // Any family other than Immersive or Ptz falls back to the fixed image.
                    default:
                        return FixedActiveImage;
                }
            }

            private ImageSource GetImage(ImageSource nonLinkedimage, ImageSource linkedImage, bool isLinked)
            {
                // A null linked image falls back to the non-linked one, so a set may omit linked
                // images.
                return isLinked && linkedImage != null ? linkedImage : nonLinkedimage;
            }

            public ImageSource GetOfflineImage(CameraStatusImageType imageType)
            {
                switch (imageType)
                {
                    case CameraStatusImageType.Immersive:
                        return ImmersiveOfflineImage;
                    case CameraStatusImageType.Ptz:
                        return PtzOfflineImage;
                    case CameraStatusImageType.Fixed:
                    default:
                        return FixedOfflineImage;
                }
            }

            public ImageSource GetOnlineImage(CameraStatusImageType imageType, bool isLinked)
            {
                switch (imageType)
                {
                    case CameraStatusImageType.Immersive:
                        return GetImage(ImmersiveOnlineImage, ImmersiveLinkedImage, isLinked);
                    case CameraStatusImageType.Ptz:
                        return GetImage(PtzOnlineImage, PtzLinkedImage, isLinked);
                    case CameraStatusImageType.Fixed:
                    default:
                        return FixedOnlineImage;
                }
            }

            public ImageSource GetActiveLockedImage(CameraStatusImageType imageType)
            {
                switch (imageType)
                {
                    case CameraStatusImageType.Immersive:
                        return ImmersiveActiveLockedImage;
                    case CameraStatusImageType.Ptz:
                        return PtzActiveLockedImage;
                    case CameraStatusImageType.Fixed:
                    default:
                        return FixedActiveLockedImage;
                }
            }

            public ImageSource GetLockedImage(CameraStatusImageType imageType)
            {
                switch (imageType)
                {
                    case CameraStatusImageType.Immersive:
                        return ImmersiveLockedImage;
                    case CameraStatusImageType.Ptz:
                        return PtzLockedImage;
                    case CameraStatusImageType.Fixed:
                    default:
                        return FixedLockedImage;
                }
            }
        }
    }
}
