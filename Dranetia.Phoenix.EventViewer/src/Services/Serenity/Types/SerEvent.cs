// ReSharper disable once CheckNamespace
namespace Dranetia.Phoenix.EventViewer.Services.Serenity.Types
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.EventViewer.Utilities;
    using Dranetia.Serenity.Interfaces;

    /// <summary>
    /// Serenity event wrapper
    /// </summary>
    internal class SerEvent : ISerEvent
    {
        /// <summary>
        /// Serenity event
        /// </summary>
        private Dranetia.Serenity.Interfaces.ISerEvent _event;

        /// <summary>
        /// Data source id
        /// </summary>
        private string _dataSourceId = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SerEvent"/> class.
        /// </summary>
        /// <param name="serEvent">Serenity event</param>
        public SerEvent(Dranetia.Serenity.Interfaces.ISerEvent serEvent)
        {
            // Every property reads through this field; SilenceAsync and Acknowledge replace it
            // with the server's updated event, so later reads show the new state.
            this._event = serEvent;
        }

        /// <inheritdoc/>
        public string AckState => this._event.Ack_State;

        /// <inheritdoc/>
        public string AckTime => this._event.Ack_Time;

        /// <inheritdoc/>
        public string AckUser => this._event.Ack_User;

        /// <inheritdoc/>
        public string GeneratorDeviceId => this._event.Generator_Device_ID;

        /// <inheritdoc/>
        public string Id => this._event.ID;

        /// <inheritdoc/>
        public string SituationType => this._event.Situation_Type;

        /// <inheritdoc/>
        public string SourceDeviceId => this._event.Source_Device_ID;

        /// <inheritdoc/>
        public string SourceUsername => this._event.Source_User_Name;

        /// <inheritdoc/>
        public string Time => this._event.Time;

        /// <inheritdoc/>
        public bool AudibleNotify => this._event.Audible_Notify;

        /// <inheritdoc/>
        public Dictionary<string, object> Properties => new Dictionary<string, object>(this._event.Properties);

        /// <inheritdoc/>
        public int Severity => this._event.Severity;

        /// <inheritdoc/>
        public int Wakeup => this._event.Wakeup;

        /// <inheritdoc/>
        public bool EmbeddedDeviceIsCamera => this._event.EmbeddedDevice?.DeviceType == DeviceType.CAMERA;

        /// <inheritdoc/>
        public bool EmbeddedDeviceIsEnabled => this._event.EmbeddedDevice?.Enabled ?? false;

        /// <inheritdoc/>
        public string EmbeddedId => this._event.EmbeddedDevice?.Id;

        /// <inheritdoc/>
        public string EmbeddedIp => this._event.EmbeddedDevice?.Ip;

        /// <inheritdoc/>
        public string EmbeddedModel => this._event.EmbeddedDevice?.Model;

        /// <inheritdoc/>
        public string EmbeddedName => this._event.EmbeddedDevice?.Name;

        /// <inheritdoc/>
        public string EmbeddedSerial => this._event.EmbeddedDevice?.Serial;

        /// <inheritdoc/>
        public string EmbeddedState => this._event.EmbeddedDevice?.State;

        /// <inheritdoc/>
        public string EmbeddedVersion => this._event.EmbeddedDevice?.Version;

        /// <inheritdoc/>
        public string EmbeddedDeviceType => this._event.EmbeddedDevice?.DeviceType.ToString();

        /// <inheritdoc/>
        public DateTime UtcTime
        {
            get
            {
                // The parse result is ignored, and SpecifyKind only relabels the value as UTC
                // without shifting its ticks, so later local-time conversions treat it as UTC.
                Utils.UtcStringToDateTime(this.Time, out DateTime utcTime);
                utcTime = DateTime.SpecifyKind(utcTime, DateTimeKind.Utc);
                return utcTime;
            }
        }

        /// <inheritdoc/>
        public async Task<string> GetDataSourceId()
        {
            string dataSourceId = string.Empty;

            // A non-blank cached id is returned without asking the server again.
            if (!string.IsNullOrWhiteSpace(this._dataSourceId))
            {
                dataSourceId = this._dataSourceId;
            }
            else
            {
                // Tries three sources in turn: the event's own properties, then the first VIDEO
                // data source among the event's resources, then the first VIDEO data source of the
                // embedded device, if there is one.
                dataSourceId = this._event.GetDataSourceIdFromProperties();
                if (string.IsNullOrWhiteSpace(dataSourceId))
                {
                    var dataSources = await this._event.GetDataSourcesFromResources();
                    var sds = dataSources?.FirstOrDefault(ds => ds.DataSourceType == DataSourceType.VIDEO);
                    if (sds != null)
                    {
                        dataSourceId = sds.ID;
                    }
                }

                // Reached when neither the properties nor the resources produced an id.
                if (string.IsNullOrWhiteSpace(dataSourceId) && this._event.EmbeddedDevice != null)
                {
                    var dataSources = await this._event.EmbeddedDevice.GetDataSourcesAsync();
                    var sds = dataSources?.FirstOrDefault(ds => ds.DataSourceType == DataSourceType.VIDEO);
                    if (sds != null)
                    {
                        dataSourceId = sds.ID;
                    }
                }
            }

            // The result is cached even when it is empty, but the blank check above then repeats
            // the whole lookup on the next call.
            this._dataSourceId = dataSourceId;
            return dataSourceId;
        }

        /// <inheritdoc/>
        public async Task<bool> SilenceAsync(int seconds)
        {
            var result = await this._event.SilenceAsync(seconds);
            // A null result from the server counts as failure.
            bool success = result?.Success ?? false;

            // The wrapped event is replaced only when the server sends an updated one; a success
            // without it keeps the previous data, such as AckState.
            if (success && result?.UpdatedEvent != null)
            {
                this._event = result.UpdatedEvent;
            }

            return success;
        }

        /// <inheritdoc/>
        public async Task<bool> Acknowledge()
        {
            var result = await this._event.AcknowledgeAsync();
            bool success = result?.Success ?? false;

            // Follows the same pattern as SilenceAsync: success is false on a null result, and the
            // event is swapped only when an updated one comes back.
            if (success && result?.UpdatedEvent != null)
            {
                this._event = result.UpdatedEvent;
            }

            return success;
        }
    }
}
