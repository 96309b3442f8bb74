/*
 * Picks the map marker image for a camera from a multi-binding of five values, in this order:
 * camera type, selected, on screen, online and motion. Convert casts each value and chooses an
 * icon family by camera type and by the MapViewModel singleton's UseAlternateIconFixed or
 * UseAlternateIconPTZ setting. It then walks a fixed priority chain to one key in the Images.xaml
 * dictionary held by the myDictionary field. A cast or index failure is logged and rethrown. A
 * lookup that produces nothing returns an empty DrawingImage, never null. Only the
 * source-to-target direction is implemented.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Mapping.Serenity;
using Mapping.Util;

namespace Mapping
{
    public class CameraIconConverter : IMultiValueConverter
    {
        /// <summary>
        /// values must hold at least five items in the order read below; a shorter array throws
        /// IndexOutOfRangeException inside the try, so it is logged and rethrown the same way as a
        /// bad cast.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts as null so that any path that assigns nothing falls through to the empty
            // image at the end, such as an unlisted CameraType or a setting other than 0 or 1.
            DrawingImage icon = null;
            try
            {
                // These are unboxing casts: a value of another type, such as
                // DependencyProperty.UnsetValue before a binding resolves, throws
                // InvalidCastException, and a null in a bool slot throws NullReferenceException;
                // both reach the catch below.
                var type = (CameraType)values[0];
                var isSelected = (bool)values[1];
                var isOnScreen = (bool)values[2];
                var isOnline = (bool)values[3];
                var isMotion = (bool)values[4];

                switch (type)
                {
                    case CameraType.Fixed:
                        // Only the values 0 and 1 are handled; any other value of
                        // UseAlternateIconFixed leaves icon null, so the empty image is returned.
                        if(MapViewModel.Instance.UseAlternateIconFixed == 0)
                        {
                            // The checks run in priority order: selected, then motion, then
                            // offline, then on screen, then the plain icon. For example, selected
                            // false, motion true and online false gives the alarm key, because
                            // motion is tested before offline.
                            if (isSelected)
                                icon = myDictionary["device-fixed-map-edit-60x60-status_a"] as DrawingImage;
                            else if(isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-fixed-map-offline-32x32-mode2_a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-fixed-map-onscreen-32x32-mode2_a"] as DrawingImage;
                            else
                                icon = myDictionary["device-fixed-map-32x32-mode2_a"] as DrawingImage;
                        }
                        else if (MapViewModel.Instance.UseAlternateIconFixed == 1)
                        {
                            // Same chain and same selected and motion keys as setting 0; only the
                            // offline, on-screen and plain keys change, using mode3 where setting
                            // 0 uses mode2.
                            if (isSelected)
                                icon = myDictionary["device-fixed-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-fixed-map-offline-32x32-mode3_a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-fixed-map-onscreen-32x32-mode3_a"] as DrawingImage;
                            else
                                icon = myDictionary["device-fixed-map-32x32-mode3_a"] as DrawingImage;
                        }
                        break;
                    case CameraType.PTZ:
                        // PTZ cameras read UseAlternateIconPTZ, not UseAlternateIconFixed, so the
                        // two camera kinds can be switched independently.
                        if (MapViewModel.Instance.UseAlternateIconPTZ == 0)
                        {
                            if (isSelected)
                                icon = myDictionary["device-ptz-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-ptz-map-offline-32x32-mode1_a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-ptz-map-onscreen-32x32-mode1_a"] as DrawingImage;
                            else
                                icon = myDictionary["device-ptz-map-32x32-mode1_a"] as DrawingImage;
                        }
                        else if(MapViewModel.Instance.UseAlternateIconPTZ == 1)
                        {
                            // Same chain as PTZ setting 0; only the offline, on-screen and plain
                            // keys change, using mode5 where setting 0 uses mode1.
                            if (isSelected)
                                icon = myDictionary["device-ptz-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-ptz-map-offline-32x32-mode5_a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-ptz-map-onscreen-32x32-mode5_a"] as DrawingImage;
                            else
                                icon = myDictionary["device-ptz-map-32x32-mode5_a"] as DrawingImage;
                        }
                        break;
                    case CameraType.Immersive_180:
                        // The immersive types also read UseAlternateIconPTZ. For 180 both settings
                        // map to identical keys, so the setting only matters in that a value other
                        // than 0 or 1 gives the empty image.
                        if(MapViewModel.Instance.UseAlternateIconPTZ == 0)
                        {
                            if (isSelected)
                                icon = myDictionary["device-pano180-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-pano180-map-offline-32x32-a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-pano180-map-32x32-active_c1"] as DrawingImage;
                            else
                                icon = myDictionary["device-pano180-map-32x32-a"] as DrawingImage;
                        }
                        else if(MapViewModel.Instance.UseAlternateIconPTZ == 1)
                        {
                            if (isSelected)
                                icon = myDictionary["device-pano180-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-pano180-map-offline-32x32-a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-pano180-map-32x32-active_c1"] as DrawingImage;
                            else
                                icon = myDictionary["device-pano180-map-32x32-a"] as DrawingImage;
                        }
                        break;
                    case CameraType.Immersive_270:
                        // As with 180, both UseAlternateIconPTZ settings select the same pano270
                        // keys for every state.
                        if (MapViewModel.Instance.UseAlternateIconPTZ == 0)
                        {
                            if (isSelected)
                                icon = myDictionary["device-pano270-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-pano270-map-offline-32x32-a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-pano270-map-32x32-active_c1"] as DrawingImage;
                            else
                                icon = myDictionary["device-pano270-map-32x32-a"] as DrawingImage;
                        }
                        else if(MapViewModel.Instance.UseAlternateIconPTZ == 1)
                        {
                            if (isSelected)
                                icon = myDictionary["device-pano270-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-pano270-map-offline-32x32-a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-pano270-map-32x32-active_c1"] as DrawingImage;
                            else
                                icon = myDictionary["device-pano270-map-32x32-a"] as DrawingImage;
                        }
                        break;
                    case CameraType.Immersive_360:
                        //Icons for 360 degree camera
                        if (MapViewModel.Instance.UseAlternateIconPTZ == 0)
                        {
                            // Priority chain is the same as for the other types: selected, motion,
                            // offline, on screen, plain.
                            if (isSelected)
                                icon = myDictionary["device-pano360-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-pano360-map-offline-32x32-a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-pano360-map-32x32-active_c1"] as DrawingImage;
                            else
                                icon = myDictionary["device-pano360-map-32x32-a"] as DrawingImage;
                        }
                        else if(MapViewModel.Instance.UseAlternateIconPTZ == 1)
                        {
                            if (isSelected)
                                icon = myDictionary["device-pano360-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-pano360-map-offline-32x32-a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-pano360-map-32x32-active_c1"] as DrawingImage;
                            else
                                icon = myDictionary["device-pano360-map-32x32-a"] as DrawingImage;
                        }
                        break;
                    case CameraType.EvolutionCamera:
                        // EvolutionCamera uses the pano360 keys of Immersive_360 for every state
                        // and both settings, so the two types look the same on the map.
                        if (MapViewModel.Instance.UseAlternateIconPTZ == 0)
                        {
                            if (isSelected)
                                icon = myDictionary["device-pano360-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-pano360-map-offline-32x32-a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-pano360-map-32x32-active_c1"] as DrawingImage;
                            else
                                icon = myDictionary["device-pano360-map-32x32-a"] as DrawingImage;
                        }
                        else if (MapViewModel.Instance.UseAlternateIconPTZ == 1)
                        {
                            if (isSelected)
                                icon = myDictionary["device-pano360-map-edit-60x60-status_a"] as DrawingImage;
                            else if (isMotion)
                                icon = myDictionary["DevicePTZandFixedAlarmEdit"] as DrawingImage;
                            else if (!isOnline)
                                icon = myDictionary["device-pano360-map-offline-32x32-a"] as DrawingImage;
                            else if (isOnScreen)
                                icon = myDictionary["device-pano360-map-32x32-active_c1"] as DrawingImage;
                            else
                                icon = myDictionary["device-pano360-map-32x32-a"] as DrawingImage;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and then rethrown with a bare throw, which keeps the
                // original exception and stack trace for the caller instead of swallowing it.
                Logger.Log("Exception occured in icon conversion", e);
                throw;
            }

            // The as casts yield null when a resource is not a DrawingImage, and no branch runs
            // for unlisted cases. In those cases the binding target gets an empty image rather
            // than null.
            if (icon == null)
                icon = new DrawingImage();
            

            return icon;
        }

        /// <summary>
        /// A binding that writes back to its sources would get NotImplementedException, so this
        /// converter suits one-way bindings only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// The field initializer creates one dictionary per converter instance, so it is loaded
        /// before any Convert call. Setting Source loads Images.xaml from this assembly through the
        /// pack URI.
        /// </summary>
        ResourceDictionary myDictionary = new ResourceDictionary() { Source = new System.Uri("/Mapping;component/Resources/Images.xaml", UriKind.RelativeOrAbsolute) };
    }
}
