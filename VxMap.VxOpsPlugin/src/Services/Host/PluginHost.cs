/*
 * Adapts the host object to the plugin's IPluginHost and IHostEntry by pulling optional service
 * interfaces from it when constructed. Any service field may be null, and the null-conditional
 * calls on it then do nothing or return null. Camera numbers are turned into data-source IDs
 * through the lookup service, and those IDs are used both to launch content and to check the
 * on-screen table that host notifications update through SetCameraOnScreen.
 */
using DataTypes.Constants;
using Dranetia.Phoenix.PluginHostInterfaces;
using VxMap.UI.Infrastructure;

namespace VxMap.VxOpsPlugin.Services.Host
{
    using System.Collections.Generic;
    using System.Linq;

    internal class PluginHost : IPluginHost, IHostEntry
    {
        public PluginHost(IHost host)
        {
            _host = host;
            _host1 = host?.GetService<IOCCHost1>();
            _hostGeneral = host?.GetService<IOCCHostGeneral>();
            _hostSerenity = host?.GetService<IOCCHostSerenity>();
            _hostOverlay = host?.GetService<IOCCHostOverlay>();
            _hostLookup = host?.GetService<IOCCHostLookupDatasourceIDs>();
            _camerasOnScreen = new Dictionary<string, bool>();

            _host1?.RegisterForOnScreenNotifications(true);

            var hostJoy = host?.GetService<IOCCHostJoystick>();
            hostJoy?.RegisterForJoystickNotifications(true);
            // All four joystick axes get the same JoystickData Min to Max range, passed as four
            // min and max pairs.
            hostJoy?.SetJoystickLimits(JoystickData.Min, JoystickData.Max, JoystickData.Min, JoystickData.Max, JoystickData.Min, JoystickData.Max, JoystickData.Min, JoystickData.Max);
        }

        public void RequestClose()
        {
            _host.RequestClose();
        }

        public string GetAuthToken()
        {
            return _hostSerenity?.GetAuthToken();
        }

        public string GetBaseUri()
        {
            return _hostSerenity?.GetBaseURI();
        }

        public void StoreCredentials(string credentials)
        {
            _hostGeneral?.StoreCredentials(credentials);
        }

        public string GetDataSourceIdFromNumber(int number)
        {
            var dsId = string.Empty;
            // Zero is treated as no camera and returns an empty string without a lookup.
            if (number != 0)
            {
                // The lookup takes the decimal text of the number. If it returns two IDs, only the
                // first is used; a null or empty result leaves the empty string.
                var dataSources = _hostLookup?.LookupDatasourceIDs(number.ToString());
                if (dataSources?.Count > 0)
                {
                    dsId = dataSources.First();
                }
            }

            return dsId;
        }

        public void LaunchCameraById(string dataSourceId)
        {
            LaunchContent(dataSourceId);
        }

        public void LaunchCameraByNumber(int number)
        {
            if (number != 0)
            {
                var dsId = GetDataSourceIdFromNumber(number);
                // A number that does not resolve gives an empty ID, which LaunchContent then
                // ignores.
                LaunchContent(dsId);
            }
        }

        private void LaunchContent(string dataSourceId)
        {
            if (!string.IsNullOrWhiteSpace(dataSourceId))
            {
                // Content is launched already playing.
                var lc = new LaunchDataSource
                {
                    DataSourceId = dataSourceId,
                    IsPlaying = true
                };
                _hostGeneral?.LaunchContent(lc);
            }
        }

        public bool IsCameraOnScreen(int number)
        {
            var result = false;
            var dsId = GetDataSourceIdFromNumber(number);
            // A blank ID, or an ID with no entry in the table, counts as off-screen.
            var hasEntry = !string.IsNullOrWhiteSpace(dsId) && _camerasOnScreen.ContainsKey(dsId);
            if (hasEntry)
            {
                result = _camerasOnScreen[dsId];
            }

            return result;
        }

        public void SetCameraOnScreen(string dataSourceId, bool isOnScreen)
        {
            if (!string.IsNullOrWhiteSpace(dataSourceId))
            {
                if (isOnScreen)
                {
                    // The table only ever holds true. Going off-screen removes the key, so a
                    // missing key means off-screen and repeated calls do no harm.
                    _camerasOnScreen[dataSourceId] = true;
                }
                else
                {
                    _camerasOnScreen.Remove(dataSourceId);
                }
            }
        }

        public void LaunchContent(List<LaunchContent> launchContents)
        {
            _hostGeneral?.LaunchContentList(launchContents);
        }
        /// <summary>
        /// Keyed by data-source ID; only cameras that are on screen are present.
        /// </summary>
        private readonly Dictionary<string,bool> _camerasOnScreen;
        private readonly IHost _host;
        private readonly IOCCHostGeneral _hostGeneral;
        private readonly IOCCHost1 _host1;
        private readonly IOCCHostSerenity _hostSerenity;
        private readonly IOCCHostOverlay _hostOverlay;
        private readonly IOCCHostLookupDatasourceIDs _hostLookup;

    }
}
