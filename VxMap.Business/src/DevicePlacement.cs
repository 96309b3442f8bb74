/*
 * Holds the map position, identity, icon and alarm or selection state of one marker placed on a
 * drawing. The static Create reads the type of the marker's resource reference and awaits one of
 * the per-type builders. Each builder fetches the linked resource and its icon name, then calls
 * the constructor with the marker's X/Y point, id and direction. Icon, visibility, alarm,
 * selection and blink state go through the base Set helper and can change after construction. The
 * other values are either set once or are plain auto-properties.
 */
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common;
using Dranetia.Serenity.Interfaces;
using VxMap.VxAPI.Extensions;
using DataTypes.Constants;

namespace VxMap.Business
{
    public class DevicePlacement : NotifyPropertyChangedBase
    {
        private bool _isSelected;
        private bool _isAlarmed;
        private bool _blinkAlarm;
        private string _iconName;
        /// <summary>
        /// Markers start visible, and every other flag starts false.
        /// </summary>
        private bool _isVisible = true;

        /// <summary>
        /// Constructor. Creates an object to hold data about a device.
        /// </summary>
        public DevicePlacement(Point coordinate, string markerId, string resourceId, string iconName,
            string resourceName, double rotation, string markerType, string vxCameraNumber = null)
        {
            // vxCameraNumber is optional and only the data source builder supplies it, so every
            // other marker type keeps a null camera number.
            Coordinate = coordinate;
            Id = markerId;
            VxResourceId = resourceId;
            IconName = iconName;
            ResourceName = resourceName;
            VxCameraNumber = vxCameraNumber;
            Rotation = rotation;
            MarkerType = markerType;
        }

        public string ResourceName { get; set; }
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                Set(ref _isVisible, value);
            }
        }
        public bool IsFiltered { get; set; }

        /// <summary>
        /// The marker ID
        /// </summary>
        public string Id { get; set; }

        ///<inheritdoc />
        public Point Coordinate { get; set; }

        /// <summary>
        /// The VxResource associated with the marker (i.e. DataSource ID)
        /// </summary>
        public string VxResourceId { get; set; }

        /// <summary>
        /// Camera number assigned in the Vx. Specifically used for our K12 customers (who rely on the VxCameraNumbers in their map tabs)
        /// </summary>
        public string VxCameraNumber { get; }

        /// <summary>
        /// The non-image icon name for the references <see cref="VxMarker"/>
        /// </summary>
        public string IconName
        {
            get { return _iconName; }
            set
            {
                Set(ref _iconName, value);
            }
        }

        /// <summary>
        /// Holds one of the four type strings the builders pass ("DataSource", "Drawing",
        /// "AccessPoint" or "AlarmInput") and is read-only after construction.
        /// </summary>
        public string MarkerType { get; }

        /// <inheritdoc />
        public double Rotation { get; }

        /// <summary>
        /// Whether or not the pin has an alarm associated with it
        /// </summary>
        public bool IsAlarmed
        {
            get { return _isAlarmed; }
            set
            {
                Set(ref _isAlarmed, value);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(ref _isSelected, value);
            }
        }

        public bool BlinkAlarm
        {
            get { return _blinkAlarm; }
            set
            {
                Set(ref _blinkAlarm, value);
            }
        }

        public static async Task<DevicePlacement> Create(ISerMarker marker)
        {
            DevicePlacement placement = null;

            // A null ResourceRef, or a type outside the four cases, matches no branch, so Create
            // returns null and callers must check for it.
            switch (marker.ResourceRef?.Type)
            {
                case "DataSource":
                    placement = await CreateFromDataSource(marker);
                    break;
                case "Drawing":
                    placement = await CreateFromDrawing(marker);
                    break;
                case "AccessPoint":
                    placement = await CreateFromAccessPoint(marker);
                    break;
                case "AlarmInput":
                    placement = await CreateFromAlarmInput(marker);
                    break;
            }

            return placement;
        }

        private static async Task<DevicePlacement> CreateFromDataSource(ISerMarker marker)
        {
            var dataSource = await marker.GetLinkedDataSource();
            var iconName = await dataSource.GetDataSourceMarkerIcon();
            // As in every builder, rotation falls back to 0 when the marker has no direction. The
            // data source's number, when present, becomes the camera number text.
            return new DevicePlacement(new Point(marker.X, marker.Y), marker.Id,dataSource.ID, iconName, dataSource.Name, marker.Direction ?? 0, "DataSource", dataSource.Number?.ToString());
        }

        private static async Task<DevicePlacement> CreateFromDrawing(ISerMarker marker)
        {
            var drawing = await marker.GetLinkedDrawing();
            // Drawings get the fixed icon name "DRAWING" instead of a looked-up icon.
            return new DevicePlacement(new Point(marker.X, marker.Y), marker.Id,drawing.ID, "DRAWING", drawing.Name, marker.Direction ?? 0, "Drawing");
        }

        private static async Task<DevicePlacement> CreateFromAccessPoint(ISerMarker marker)
        {
            var ap = await marker.GetLinkedAccessPoint();
            // When the access point yields no icon name, the door-unknown constant is used, so
            // IconName is not null for this type.
            var iconName = ap.GetAccessPointMarkerIcon() ?? DoorIconNames.DOOR_UNKNOWN;
            return new DevicePlacement(new Point(marker.X, marker.Y), marker.Id,ap.ID, iconName, ap.Name, marker.Direction ?? 0, "AccessPoint");
        }

        private static async Task<DevicePlacement> CreateFromAlarmInput(ISerMarker marker)
        {
            var alarmInput = await marker.GetLinkedAlarmInput();
            // The owning device is fetched only so its offline state can steer which alarm input
            // icon is chosen.
            var device = await alarmInput.GetDeviceAsync();
            var iconName = alarmInput.GetAlarmInputMarkerIcon(device.IsOffline());
            return new DevicePlacement(new Point(marker.X, marker.Y), marker.Id, alarmInput.Id, iconName, alarmInput.Name, marker.Direction ?? 0, "AlarmInput");
        }

        private static DevicePlacement CreateFromUnknown(ISerMarker marker)
        {
            // Builds a placement with an empty resource id, the "FIXED" icon and the marker's own
            // name, and gives it the "DataSource" type.
            return new DevicePlacement(new Point(marker.X, marker.Y), marker.Id, string.Empty, "FIXED", marker.Name, marker.Direction ?? 0, "DataSource");
        }
    }
}
