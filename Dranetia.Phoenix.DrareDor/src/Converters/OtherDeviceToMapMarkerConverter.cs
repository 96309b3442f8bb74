/*
 * Selects the map marker image for a non-camera map resource. Alarm inputs are chosen by alarm
 * type and access points by access point type. The images are loaded through a resource helper
 * that the converter creates itself.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class OtherDeviceToMapMarkerConverter : IValueConverter
    {
        private readonly IAppResourceHelper _iconHelper;

        /// <summary>
        /// Only a parameterless constructor exists, so the converter can be declared in XAML.
        /// </summary>
        public OtherDeviceToMapMarkerConverter()
        {
            _iconHelper = new AppResourceHelper();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and values that are not an IMapResource leave the image unchanged.
            if (!(value is IMapResource otherDeviceModel))
            {
                // Don't change the Image source for a null model.
                return Binding.DoNothing;
            }

            // Alarm inputs are tested before access points, and the first matching type decides
            // the icon.
            if (otherDeviceModel is DrareDorAlarmInputModel alarmInputModel)
            {
                return GetAlarmInputIcon(alarmInputModel.AlarmType);
            }

            if (otherDeviceModel is DrareDorAccessPointModel accessPointModel)
            {
                return GetAccessPointIcon(accessPointModel.Type);
            }

            // Map resources that are neither alarm inputs nor access points keep their current
            // image.
            return Binding.DoNothing;
        }

        /// <summary>
        /// ALARM and FIRE have their own images. Every other AlarmInputType value falls back to the
        /// unknown alarm image.
        /// </summary>
        private System.Windows.Media.ImageSource GetAlarmInputIcon(AlarmInputType alarmType)
        {
            switch (alarmType)
            {
                case AlarmInputType.ALARM:
                    return _iconHelper.GetImage("DeviceAlarm34x34B2");
                case AlarmInputType.FIRE:
                    return _iconHelper.GetImage("DeviceFireAlarm34x42B2");
                default:
                    return _iconHelper.GetImage("DeviceAlarmUnknown34x34ModeB2");
            }
        }

        /// <summary>
        /// DOOR, DOOR_WITH_READER and GATE have their own closed images. Any other AccessPointType
        /// value gets the unknown door image.
        /// </summary>
        private System.Windows.Media.ImageSource GetAccessPointIcon(AccessPointType accessControlType)
        {
            switch (accessControlType)
            {
                case AccessPointType.DOOR:
                    return _iconHelper.GetImage("DeviceDoorClosed34x48A");
                case AccessPointType.DOOR_WITH_READER:
                    return _iconHelper.GetImage("DeviceDoorReaderClosed38x48A");
                case AccessPointType.GATE:
                    return _iconHelper.GetImage("DeviceGateClosed40x40A");
                default:
                    return _iconHelper.GetImage("DeviceDoorUnknown34x48A");
            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
