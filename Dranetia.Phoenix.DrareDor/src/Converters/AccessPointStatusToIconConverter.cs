/*
 * Builds the icon for an access point from a multi-binding of its AccessPointType and its
 * AccessStatus. The point type selects one of four eight-name arrays, and the status's integer
 * value indexes into that array, so each array's order has to follow the numeric order of
 * AccessStatus. Missing inputs, inputs of the wrong type and point types with no entry fall back
 * to a default name. The chosen name is turned into an image by the resource helper, which the
 * first constructor lets a caller supply.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>An access point status icon converter.</summary>
    /// <seealso cref="T:System.Windows.Data.IMultiValueConverter"/>
    internal class AccessPointStatusToIconConverter : IMultiValueConverter
    {
        private readonly IAppResourceHelper _iconHelper;

        /// <summary>
        /// Same name as every entry of UnknownIcons, so rejected input and an Unknown point type
        /// render alike.
        /// </summary>
        private static readonly string DEFAULT_ICON_NAME = "DeviceAccessUnknown34x48Mode3A";

        /// <summary>
        /// Positions in the multi-binding's values array: the binding must list the point type
        /// first and the status second.
        /// </summary>
        private const int ACCESS_POINT_TYPE = 0;
        private const int ACCESS_STATUS = 1;

        public AccessPointStatusToIconConverter(IAppResourceHelper iconHelper)
        {
            _iconHelper = iconHelper;
        }

        public AccessPointStatusToIconConverter()
        {
            _iconHelper = new AppResourceHelper();
        }

        /// <summary>
        /// Indexed by the status's integer value: the name at position n is shown for the
        /// AccessStatus whose value is n.
        /// </summary>
        private static readonly string[] DoorIcons = { "DeviceDoorUnknown34x48Mode3A", "DeviceDoorClosed34x48A", "DeviceDoorOpen34x48A", "DeviceDoorLocked34x48A", "DeviceDoorUnlocked34x48A", "DeviceDoorPropped34x48Mode3A", "DeviceDoorFault34x48AlertC1", "DeviceDoorForced34x48AlertC1" };
        private static readonly string[] DoorWithReaderIcons = { "DeviceDoorReaderUnknown38x48Mode3A", "DeviceDoorReaderClosed38x48A", "DeviceDoorReaderOpen38x48A", "DeviceDoorReaderLocked38x48A", "DeviceDoorReaderUnlocked38x48A", "DeviceDoorReaderPropped38x48Mode3A", "DeviceDoorReaderFault38x48AlertC1", "DeviceDoorReaderForced38x48AlertC1" };
        private static readonly string[] GateIcons = { "DeviceGateUnknown40x40Mode3A", "DeviceGateClosed40x40A", "DeviceGateOpen40x40A", "DeviceGateLocked40x40A", "DeviceGateUnlocked40x40A", "DeviceGatePropped40x40Mode3A", "DeviceGateFault40x40AlertC1", "DeviceGateForced40x40AlertC1" };
        private static readonly string[] UnknownIcons = { "DeviceAccessUnknown34x48Mode3A", "DeviceAccessUnknown34x48Mode3A", "DeviceAccessUnknown34x48Mode3A", "DeviceAccessUnknown34x48Mode3A", "DeviceAccessUnknown34x48Mode3A", "DeviceAccessUnknown34x48Mode3A", "DeviceAccessUnknown34x48Mode3A", "DeviceAccessUnknown34x48Mode3A" };

        private static readonly Dictionary<AccessPointType, string[]> Icons = new Dictionary<AccessPointType, string[]>
        {
            { AccessPointType.Door, DoorIcons },
            { AccessPointType.DoorWithReader, DoorWithReaderIcons },
            { AccessPointType.Gate, GateIcons },
            { AccessPointType.Unknown, UnknownIcons }
        };

        /// <summary>Converts.</summary>
        /// <param name="values">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>An object.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string icon = DEFAULT_ICON_NAME;
            // The is checks also reject null and DependencyProperty.UnsetValue, which a
            // multi-binding passes for unresolved sources, so those cases keep the default icon.
            if (values.Length >= 2 && values[ACCESS_POINT_TYPE] is AccessPointType && values[ACCESS_STATUS] is AccessStatus)
            {
                var type = (AccessPointType)values[ACCESS_POINT_TYPE];
                // System.Convert is written out in full because inside this class the simple name
                // Convert refers to the Convert method.
                var status = System.Convert.ToInt32(values[ACCESS_STATUS]);

                string[] icons;
                // A point type with no dictionary entry keeps the default icon. For a Gate whose
                // status has integer value 2, the name taken is GateIcons[2],
                // DeviceGateOpen40x40A.
                if (Icons.TryGetValue(type, out icons))
                {
                    icon = icons[status];
                }
            }
            return _iconHelper.GetImage(icon);
        }
        /// <summary>Converts the back.</summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">List of type of the targets.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>An object.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
