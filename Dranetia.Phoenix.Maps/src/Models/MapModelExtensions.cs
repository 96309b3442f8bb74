/*
 * Converts SDK drawing and marker objects into the map's drawing and marker models, and translates
 * between SDK enums or strings and the map's own enums. ToMapMarkerModel copies a marker's
 * position and direction and clears its change status. Only when the marker carries both a
 * resource ref and an embedded resource does it hand off to ProcessRelatedResource. That helper
 * picks the icon type and state from the concrete resource interface, awaits device or PTZ lookups
 * whose failures are logged rather than thrown, and attaches a RelatedResourceModel. The remaining
 * helpers map door statuses and situation strings, convert resource type names both ways, and
 * compute the offset between two points.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Maps.Models
{
    /// <summary>
    /// Extensions for converting from serenity types to types for maps.
    /// </summary>
    public static class MapModelExtensions
    {
        /// <summary>
        /// Converts from an sdk <see cref="ISerDrawing"/> to a <see cref="MapDrawingModel"/>.
        /// </summary>
        /// <param name="drawing">The drawing</param>
        /// <param name="fileIo">The wrapper <see cref="IFileIO"/> for caching images</param>
        /// <param name="numberOfMarkers">The number of markers on the drawing</param>
        /// <returns>The <see cref="MapDrawingModel"/> instance</returns>
        public static MapDrawingModel ToMapDrawingModel(this ISerDrawing drawing, IFileIO fileIo, int numberOfMarkers = 0)
        {
            // The new model starts with IsDirty false: its constructor records the name as the
            // original name, and NewImageFilePath is null. numberOfMarkers becomes the model's
            // NumberOfCameras, and the drawing actions get a new FileCache over fileIo.
            return new MapDrawingModel(drawing.ID, drawing.Name,
                drawing.Provider, drawing.ImageType, new DrawingActions(drawing, new Common.Disk.FileCache(fileIo)), numberOfMarkers);
        }

        /// <summary>
        /// Converts from an sdk <see cref="ISerMarker"/> to a <see cref="MapMarkerModel"/>. The related resource of the
        /// marker (type <see cref="MapResourceType"/>) is taken from the embedded resource of the marker.
        /// </summary>
        /// <param name="serMarker">The marker instance</param>
        /// <returns>The <see cref="MapMarkerModel"/> instance</returns>
        internal static async Task<MapMarkerModel> ToMapMarkerModel(this ISerMarker serMarker)
        {
            // Location and Angle are set through their setters, which can OR
            // MapMarkerStatus.Updated into Status; a null Direction becomes 0.
            var model = new MapMarkerModel
            {
                Id = serMarker.Id,
                Location = new Point(serMarker.X, serMarker.Y),
                Angle = serMarker.Direction.GetValueOrDefault()
            };

            // This is an assignment, not an OR, so it drops any Updated flag added by the
            // initializer and a marker just loaded from the server is not reported as changed.
            model.Status = MapMarkerStatus.Unmodified;

            // Without a resource ref, the marker keeps a null RelatedResourceModel and shows the
            // Unknown icon, and no resource lookup happens.
            if (serMarker.ResourceRef == null)
            {
                model.TargetType = IconTargetType.Unknown;
                return model;
            }

            // This is the same fallback as a missing ref, but it is logged because the ref says a
            // resource should be present.
            if (serMarker.EmbeddedResource == null)
            {
                Log.Warn($"A resource ref exists, but there is no embedded resource for {serMarker.ResourceRef.Type}/{serMarker.ResourceRef.Id}");
                model.TargetType = IconTargetType.Unknown;
                return model;
            }

            // Failures are logged and the model is still returned. RelatedResourceModel is
            // assigned only as the last step of ProcessRelatedResource, so an exception leaves it
            // null, while any icon type or state already set stays.
            try
            {
                await ProcessRelatedResource(model, serMarker);

            }
            catch (Exception e)
            {
                Log.Error($"Failed to process embedded resource in marker {serMarker.Id} {serMarker.EmbeddedResource}", e);
            }

            return model;
        }

        // This method determines the IconTargetType, IconTargetState and the RelatedResourceModel based on the embedded resource
        // on the marker, which is set by the server.
        private static async Task ProcessRelatedResource(MapMarkerModel mapMarkerModel, ISerMarker serMarker)
        {
            // These defaults are kept when the ref type matches no case or the embedded resource
            // is not the expected interface. A RelatedResourceModel is still built from them at
            // the end.
            MapResourceType resourceType = MapResourceType.Unknown;
            string name = null;
            int? number = null;
            ISerResourceBase resource = serMarker.EmbeddedResource;

            // A C# string switch compares exactly, so a differently cased value such as
            // "accesspoint" falls to the default case here, even though GetMapResourceType would
            // accept it.
            switch (serMarker.ResourceRef.Type)
            {
                case "AccessPoint":
                    resourceType = MapResourceType.AccessPoint;
                    // If the resource is not an ISerAccessPoint, the resource type is still
                    // AccessPoint, but the icon type and state are left untouched and the name
                    // stays null.
                    if (resource is ISerAccessPoint accessPoint)
                    {
                        name = accessPoint.Name;
                        // Only DoorWithReader and Gate get their own icon; every other access type
                        // uses Door.
                        switch (accessPoint.AccessType)
                        {
                            case AccessPointType.DoorWithReader:
                                mapMarkerModel.TargetType = IconTargetType.DoorWithReader;
                                break;
                            case AccessPointType.Gate:
                                mapMarkerModel.TargetType = IconTargetType.Gate;
                                break;
                            default:
                                mapMarkerModel.TargetType = IconTargetType.Door;
                                break;
                        }

                        // An offline device overrides whatever the door reports. Otherwise only
                        // the first status entry is used, and an empty list yields
                        // default(AccessStatus), which ToIconTargetState converts like any other
                        // value.
                        if (accessPoint.State == DeviceState.Offline)
                        {
                            mapMarkerModel.TargetState = IconTargetState.Offline;
                        }
                        else
                        {
                            mapMarkerModel.TargetState = accessPoint.Status.FirstOrDefault().ToIconTargetState();
                        }
                    }

                    break;
                case "AlarmInput":
                    resourceType = MapResourceType.AlarmInput;
                    if (resource is ISerAlarmInput alarm)
                    {
                        name = alarm.Name;

                        ISerDevice device = null;
                        // A failed device fetch is only logged. The device stays null, and the
                        // check below then shows the alarm as Offline.
                        try
                        {
                            device = await alarm.GetDeviceAsync();
                        }
                        catch (Exception e)
                        {
                            Log.WarnException("Failed to fetch device associated with alarm " + name + ", marker icon may be incorrect", e);
                        }
                        
                        // The == true turns a null device or null state into false, so only an
                        // exact "online" value counts as online.
                        if (device?.State?.Equals("online") == true)
                        {
                            // An online device shows Alert while the alarm is On and Online
                            // otherwise; an offline device shows Offline whatever the alarm state.
                            mapMarkerModel.TargetState = alarm.State == AlarmState.On
                                ? IconTargetState.Alert
                                : IconTargetState.Online;
                        }
                        else
                        {
                            mapMarkerModel.TargetState = IconTargetState.Offline;
                        }

                        // The icon type is chosen independently of the state: fire alarms get
                        // FireAlarm, and every other alarm type gets AlarmInput.
                        if (alarm.AlarmType == AlarmInputType.FireAlarm)
                        {
                            mapMarkerModel.TargetType = IconTargetType.FireAlarm;
                        }
                        else
                        {
                            mapMarkerModel.TargetType = IconTargetType.AlarmInput;
                        }
                    }
                    break;
                case "DataSource":
                    resourceType = MapResourceType.DataSource;
                    // Fixed is set before the type check, so it remains the icon when the resource
                    // is not an ISerDataSource or the camera is neither immersive nor PTZ.
                    mapMarkerModel.TargetType = IconTargetType.Fixed;
                    if (resource is ISerDataSource dataSource)
                    {
                        name = dataSource.Name;
                        number = dataSource.Number;

                        try
                        {
                            // This is awaited before IsPTZ is read below. If it throws, the
                            // warning is logged and IsPTZ is read anyway.
                            await dataSource.EnsurePtzCapabilitiesAreAccurate();
                        }
                        catch (Exception e)
                        {
                            Log.WarnException("Failed to query PTZ controller, marker icon may be incorrect for " + dataSource.Name, e);
                        }

                        // Immersive takes precedence, so a camera that is both immersive and PTZ
                        // gets the Immersive icon.
                        if (dataSource.DeviceInfo.IsImmersive)
                        {
                            mapMarkerModel.TargetType = IconTargetType.Immersive;
                        }
                        else if (dataSource.IsPTZ)
                        {
                            mapMarkerModel.TargetType = IconTargetType.Ptz;
                        }

                        mapMarkerModel.TargetState = dataSource.IsOnline
                            ? IconTargetState.Online
                            : IconTargetState.Offline;
                    }
                    break;
                case "Drawing":
                    resourceType = MapResourceType.Drawing;
                    // Drawing markers always get the Drawing icon and the Online state, even when
                    // the embedded resource is not an ISerDrawing; in that case only the name
                    // stays null.
                    mapMarkerModel.TargetType = IconTargetType.Drawing;
                    mapMarkerModel.TargetState = IconTargetState.Online;
                    if (resource is ISerDrawing serDrawing)
                    {
                        name = serDrawing.Name;
                    }

                    break;
                default:
                    // Unrecognised ref types get the Unknown icon and an Unknown resource type,
                    // and the target state keeps whatever the marker already had.
                    mapMarkerModel.TargetType = IconTargetType.Unknown;
                    break;
            }

            // Every ref type, recognised or not, ends here. The ref id and the embedded resource
            // are kept, so later code can read the resource from the model without fetching it
            // again.
            mapMarkerModel.RelatedResourceModel = new RelatedResourceModel(serMarker.ResourceRef.Id, resourceType,
                number, name)
            {
                Resource = resource
            };
        }

        /// <summary>
        /// Converts the <see cref="AccessStatus"/> to an <see cref="IconTargetState"/> for use in updating
        /// the marker graphic for access control devices.
        /// </summary>
        /// <param name="accessStatus">The <see cref="AccessStatus"/> to convert</param>
        /// <returns>An <see cref="IconTargetState"/> that applies to the access control device</returns>
        [SuppressMessage("ReSharper", "CyclomaticComplexity", Justification = "This is a switch statement handling simple changes. Nothing to be done here.")]
        internal static IconTargetState ToIconTargetState(this AccessStatus accessStatus)
        {
            // Opened maps to Open, so AccessStatus.Opened gives IconTargetState.Open. Every status
            // not listed, including AccessStatus.Unknown, gives IconTargetState.Unknown.
            switch (accessStatus)
            {
                case AccessStatus.Closed:
                    return IconTargetState.Closed;
                case AccessStatus.Faulted:
                    return IconTargetState.Faulted;
                case AccessStatus.Forced:
                    return IconTargetState.Forced;
                case AccessStatus.Locked:
                    return IconTargetState.Locked;
                case AccessStatus.Opened:
                    return IconTargetState.Open;
                case AccessStatus.Propped:
                    return IconTargetState.Propped;
                case AccessStatus.Unlocked:
                    return IconTargetState.Unlocked;
                default:
                    return IconTargetState.Unknown;
            }
        }

        /// <summary>
        /// Converts an access control situation change to the <see cref="AccessStatus"/> enum
        /// </summary>
        /// <param name="situationType">The situation type in the format of subsystem/situation-type</param>
        /// <returns>The new access status</returns>
        public static AccessStatus ToNewAccessStatus(this string situationType)
        {
            // This matches seven of the door situation strings handled by
            // MapMarkerModel.UpdateFromSituation, exactly and with case sensitivity.
            // "system/access_door_unknown", any other string and null all give
            // AccessStatus.Unknown.
            switch (situationType)
            {
                case "system/access_door_closed":
                    return AccessStatus.Closed;
                case "system/access_door_faulted":
                    return AccessStatus.Faulted;
                case "system/access_door_forced":
                    return AccessStatus.Forced;
                case "system/access_door_locked":
                    return AccessStatus.Locked;
                case "system/access_door_opened":
                    return AccessStatus.Opened;
                case "system/access_door_propped":
                    return AccessStatus.Propped;
                case "system/access_door_unlocked":
                    return AccessStatus.Unlocked;
                default:
                    return AccessStatus.Unknown;
            }
        }

        /// <summary>
        /// Converts a <see cref="MapResourceType"/> to the string used in an <see cref="ISerResourceRef"/> instance
        /// </summary>
        /// <param name="resourceType">The <see cref="MapResourceType"/></param>
        /// <returns>The resource type string used by serenity</returns>
        [SuppressMessage("ReSharper", "CyclomaticComplexity", Justification = "This is a switch statement handling simple changes. Nothing to be done here.")]
        internal static string ToSerResourceTypeString(this MapResourceType resourceType)
        {
            // This is the inverse of GetMapResourceType for the four known types, so passing
            // ToSerResourceTypeString(MapResourceType.Drawing) back gives Drawing. Unknown and any
            // other value give an empty string, which GetMapResourceType maps back to Unknown.
            switch (resourceType)
            {
                case MapResourceType.DataSource:
                    return "DataSource";
                case MapResourceType.Drawing:
                    return "Drawing";
                case MapResourceType.AccessPoint:
                    return "AccessPoint";
                case MapResourceType.AlarmInput:
                    return "AlarmInput";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the <see cref="MapResourceType"/> for thhe passed resource type string
        /// </summary>
        /// <param name="resourceType">The resource type, such as "DataSource" or "Drawing" - is case insensitive</param>
        /// <returns>The <see cref="MapResourceType"/></returns>
        public static MapResourceType GetMapResourceType(string resourceType)
        {
            // Null, empty or whitespace input returns Unknown before any comparison. The
            // comparisons ignore case, so "datasource" and "DATASOURCE" both give DataSource,
            // while an unmatched string such as "Camera" gives Unknown.
            if (string.IsNullOrWhiteSpace(resourceType))
                return MapResourceType.Unknown;

            if (resourceType.Equals("DataSource", StringComparison.InvariantCultureIgnoreCase))
                return MapResourceType.DataSource;

            if (resourceType.Equals("AccessPoint", StringComparison.InvariantCultureIgnoreCase))
                return MapResourceType.AccessPoint;

            if (resourceType.Equals("Drawing", StringComparison.InvariantCultureIgnoreCase))
                return MapResourceType.Drawing;

            if (resourceType.Equals("AlarmInput", StringComparison.InvariantCultureIgnoreCase))
                return MapResourceType.AlarmInput;

            return MapResourceType.Unknown;
        }

        /// <summary>
        /// Computes the <see cref="Point"/> vector between 2 <see cref="Point"/> instances.
        /// </summary>
        /// <param name="first">The first <see cref="Point"/></param>
        /// <param name="second">The second <see cref="Point"/></param>
        /// <returns>The vector</returns>
        public static Vector VectorTo(this Point first, Point second)
        {
            // The result is second minus first: from (2,3) to (5,1) it is (3,-2). Passing it to
            // MapMarkerModel.Move on a marker at first moves the marker to second.
            return new Vector(second.X - first.X, second.Y - first.Y);
        }
    }
}
