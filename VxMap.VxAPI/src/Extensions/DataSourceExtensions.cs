/*
 * Classifies video data sources for the map and picks their marker icon names.
 * GetDataSourceMarkerIcon builds on isOffline and IsImmersive, and calls IsPtzLocked only when
 * asked to. IsPtzLocked looks for a PTZ controller in the cache first and asks the server only on
 * a miss.
 */
namespace VxMap.VxAPI.Extensions
{
    using System.Linq;
    using System.Threading.Tasks;
    using System.Text.RegularExpressions;

    using VxMap.API.Models.DataSource;

    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Serenity.Enums;
    using Dranetia.Phoenix.Interfaces.Devices;
    using Dranetia.Serenity.Interfaces;
    using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

    using DataTypes.Constants;

    public static class DataSourceExtensions
    {
        private static readonly Regex OPTERA_360_MODEL_NAME_REGEX = new Regex(@"(?:DigitalSENTRY-)?IMM[0-9]{3}36", RegexOptions.Compiled);

        private static readonly Regex OPTERA_270_MODEL_NAME_REGEX = new Regex(@"(?:DigitalSENTRY-)?IMM[0-9]{3}27", RegexOptions.Compiled);

        private static readonly Regex OPTERA_180_MODEL_NAME_REGEX = new Regex(@"(?:DigitalSENTRY-)?IMM[0-9]{3}18", RegexOptions.Compiled);

        private static readonly Regex EVO_REGEX = new Regex(@"(?:DigitalSENTRY-)?EVO-[0-9a-z]+.*", RegexOptions.Compiled);

        public static DataSourceType GetDeviceType(this ISerDataSource dataSource)
        {
            // Non-PTZ sources and PTZ sources with an unlisted device type stay FIXED; a PTZ
            // source reporting plain Video also ends up FIXED.
            var dataSourceType = DataSourceType.FIXED;

            if (dataSource.IsPTZ)
            {
                switch (dataSource.DeviceInfo.DeviceType)
                {
                    case StreamingDeviceType.BoxVideo:
                    case StreamingDeviceType.FisheyeVideo:
                        dataSourceType = DataSourceType.PTZ_OPTERA; 
                        break;
                    case StreamingDeviceType.Video:
                        dataSourceType = DataSourceType.FIXED;
                        break;
                    case StreamingDeviceType.VideoWithS2AnalyticsReporting:
                        dataSourceType = DataSourceType.PTZ;
                        break;
                }
            }

            return dataSourceType;
        }

        public static bool IsImmersive(this ISerDataSource dataSource)
        {
            // True if at least one data interface renders full-screen or panoramic, in either
            // plain or 360 form; an empty interface list gives false.
            return dataSource.DataInterfaces.Any(di =>
                di.RenderType == RenderType.FullScreen ||
                di.RenderType == RenderType.FullScreen360 ||
                di.RenderType == RenderType.Panoramic ||
                di.RenderType == RenderType.Panoramic360);
        }

        public static bool isOffline(this ISerDataSource dataSource)
        {
            // Lower-casing makes the check case-insensitive, so "Offline" and "OFFLINE" both
            // match; any other state, including an empty one, counts as not offline.
            return dataSource.State.ToLower() == "offline";
        }

        public static async Task<string> GetDataSourceMarkerIcon(this ISerDataSource dataSource, bool checkPtzLock = false)
        {
            var isOffline = dataSource.isOffline();
            string iconToReturn = null;

            if (dataSource.IsImmersive())
            {
                // Immersive takes precedence over PTZ, and PTZ over fixed; in each branch the
                // offline icon replaces the type name.
                iconToReturn = isOffline ? CameraIconNames.CAMERA_TYPE_IMMERSIVE_OFFLINE : "IMMERSIVE";
            }
            else if (dataSource.IsPTZ)
            {
                // The && short-circuits, so when checkPtzLock is false no cache or server lookup
                // is made.
                var isLocked = checkPtzLock && await dataSource.IsPtzLocked();
                iconToReturn = isLocked ? CameraIconNames.CAMERA_TYPE_PTZ_LOCKED : "PTZ";
                // Offline overrides the lock, so a locked PTZ that is offline gets the PTZ offline
                // icon, not the locked one.
                iconToReturn = isOffline ? CameraIconNames.CAMERA_TYPE_PTZ_OFFLINE : iconToReturn;
            }
            else
            {
                iconToReturn = isOffline ? CameraIconNames.CAMERA_TYPE_FIXED_OFFLINE : "FIXED";
            }
            return iconToReturn;
        }

        public static async Task<bool> IsPtzLocked(this ISerDataSource dataSource)
        {
            var isLocked = false;
            // This tests IsOnline rather than the state string used by isOffline; a source that is
            // not PTZ or not online reports unlocked with no lookup.
            if (dataSource.IsPTZ && dataSource.IsOnline)
            {
                try
                {
                    var ptzController = await dataSource.GetPtzControllerFromCache();
                    // The server is queried only when the cache returns null; if both return null,
                    // the source counts as unlocked.
                    ptzController = ptzController ?? await dataSource.GetPtzControllerFromServer();
                    isLocked = ptzController != null ? ptzController.Locked : false;
                }
                catch (System.Exception ex)
                {
                    // The error is logged with the data source ID and swallowed, so the caller
                    // gets false instead of an exception.
                    Log.Error(string.Format("Could not get PTZ controller for datasource {0}", dataSource.ID), ex);
                }
            }
            return isLocked;
        }
    }
}
