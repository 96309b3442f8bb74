/*
 * Wraps one event and, once the owner attaches them, the data source, access point or alarm input
 * it concerns. The related objects arrive through internal setters after construction, so every
 * derived property tolerates their absence with a null, an empty value or a default. Icon choice
 * checks the access point first, then the alarm input, then the data source, and adds a red-border
 * suffix while the event still needs acknowledgement. The acknowledgement and situation checks are
 * plain string comparisons on the wrapped event.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using VxMap.API.Models.DataSource;
using VxMap.VxAPI.Extensions;
using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace VxMap.VxAPI.Models
{
    public class EventInfo
    {
        private const string PropertyDataSourceId = "data_source_id";
        /// <summary>
        /// Situation type strings compared against the event's Situation_Type by the online,
        /// offline and PTZ checks below.
        /// </summary>
        private const string SituationDataSourceOnline = "system/data_source_online";
        private const string SituationDataSourceOffline = "system/data_source_offline";
        private const string SituationPTZLock = "system/ptz_lock";
        private const string SituationPTZUnlock = "system/ptz_unlock";

        private readonly ISerEvent _evt;

        /// <summary>
        /// These stay null until the matching Set method is called, and each one is read on every
        /// property access.
        /// </summary>
        private ISerDataSource _dataSource;
        private ISerAccessPoint _accessPoint;
        private ISerAlarmInput _alarmInput;

        internal EventInfo(ISerEvent evt)
        {
            _evt = evt;
        }

        public bool IsAccessPoint => _accessPoint != null;
        public bool IsAlarmInput => _alarmInput != null;

        /// <summary>
        /// Returns the enum default when no access point is set. Any library state other than
        /// Offline is reported as Online.
        /// </summary>
        public DeviceState AccessPointState => _accessPoint == null ? default(DeviceState)
            : _accessPoint.State == Dranetia.Phoenix.Common.Model.DeviceState.Offline ? DeviceState.Offline : DeviceState.Online;
        /// <summary>
        /// A new empty list is returned on each call when there is no access point.
        /// </summary>
        public List<AccessStatus> AccessPointStatus => _accessPoint?.Status ?? new List<AccessStatus>();
        public string AccessPointId => _accessPoint?.ID ?? "";
        public AlarmState AlarmInputState => _alarmInput?.State ?? default(AlarmState);
        public string AlarmInputId => _alarmInput?.Id ?? "";

        /// <summary>
        /// Returns an empty string when none of the three related objects is set.
        /// </summary>
        public async Task<string> GetIconName()
        {
            var iconName = "";
            if (_accessPoint != null)
            {
                iconName = _accessPoint.GetAccessPointMarkerIcon();
                if (IsAlarmed)
                    iconName = GetIconWithRedBorder(iconName);
            }
            else if (_alarmInput != null)
            {
                // The device lookup is awaited before choosing the icon, so the returned name
                // reflects whether the device is offline.
                var device = await _alarmInput.GetDeviceAsync();
                // The device's offline flag is passed through to the alarm input icon choice.
                iconName = _alarmInput.GetAlarmInputMarkerIcon(device.IsOffline());
                if (IsAlarmed)
                    iconName = GetIconWithRedBorder(iconName);
            }
            else if (_dataSource != null)
            {
                iconName = await _dataSource.GetDataSourceMarkerIcon(true);
                
            }
            return iconName;
        }

        private string GetIconWithRedBorder(string iconName)
        {
            // Appends a fixed suffix, so "abc" becomes "abc_red_border".
            return iconName + "_red_border";
        }

        public bool IsAcknowledged
        {
            get
            {
                // Three ack states count as acknowledged and "ack_needed" counts as alarmed. Any
                // other value is neither, so both properties can be false at once.
                return ((_evt.Ack_State == "acked") || (_evt.Ack_State == "silenced") || (_evt.Ack_State == "auto_acked"));
            }
        }

        public bool IsAlarmed
        {
            get
            {
                return _evt.Ack_State == "ack_needed";
            }
        }
        public bool IsAssociatedDevicePtz()
        {
            return _dataSource?.IsPTZ == true;
        }
        /// <summary>
        /// Returns false when there is no data source, no cached PTZ controller, or no lock state.
        /// </summary>
        public async Task<bool> IsAssociatedDeviceLocked()
        {
            if (_dataSource == null)
                return false;
            var controller = await _dataSource.GetPtzControllerFromCache();
            if (controller != null)
            {
                var lockState = await controller.GetPtzLock();
                return lockState?.Lock == true;
            }
            return false;
        }

        public bool IsPTZSituation()
        {
            return (_evt.Situation_Type == SituationPTZLock || _evt.Situation_Type == SituationPTZUnlock);
        }
        public string DataSourceId
        {
            get { return _dataSource?.ID; }
        }
        public string DataSourceName
        {
            get { return _dataSource?.Name; }
        }

        public bool HasStateChanged
        {
            get {
                // True for data source online and offline situations only. PTZ lock situations do
                // not count.
                return IsComingOnline || IsGoingOffline;
            }
        }

        public bool IsComingOnline
        {
            get
            {
                return _evt.Situation_Type == SituationDataSourceOnline;
            }
        }

        public bool IsGoingOffline
        {
            get
            {
                return _evt.Situation_Type == SituationDataSourceOffline;
            }
        }

        public DataSourceType DataSourceDeviceType => _dataSource?.GetDeviceType() ?? default(DataSourceType);
        public int DataSourceNumber => _dataSource?.Number ?? 0;

        internal void SetDataSource(ISerDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        internal void SetAccessPoint(ISerAccessPoint accessPoint)
        {
            _accessPoint = accessPoint;
        }
        internal void SetAlarmInput(ISerAlarmInput alarmInput)
        {
            _alarmInput = alarmInput;
        }

        /// <summary>
        /// A missing, empty or whitespace-only id counts as no property.
        /// </summary>
        public bool HasDataSourceIdProperty => !string.IsNullOrWhiteSpace(DataSourceIdProperty);
        public string DataSourceIdProperty
        {
            get
            {
                return _evt.GetDataSourceIdFromProperties();
            }
        }

        /// <summary>
        /// Builds the full id list only to count it.
        /// </summary>
        public async Task<bool> HasLinkedDataSources()
        {
            return (await LinkedDataSourceIds()).Count > 0;
        }

        public async Task<List<string>> LinkedDataSourceIds()
        {
            var result = new List<string>();
            var linkedDataSources = await _evt.GetAllAssociatedDataSources();
            // A null lookup result leaves the list empty instead of failing.
            if (linkedDataSources != null)
                result.AddRange(linkedDataSources.Select(d => d.ID));

            return result;
        }

        /// <summary>
        /// Produces one line for the situation, one for the time, and one "key:value" line per
        /// event property.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Situation: {_evt.Situation_Type}");
            sb.AppendLine($"Time {_evt.Time}");
            foreach (var keyValue in _evt.Properties)
            {
                sb.AppendLine($"{keyValue.Key}:{keyValue.Value}");
            }
            return sb.ToString();
        }
    }
}
