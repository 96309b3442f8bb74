using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A data source (camera stream, audio, I/O) of a device.</summary>
    [System.Runtime.Serialization.DataContract]
    public class DataSourceModel : SeObservableObject
    {
        private string _iD;
        private string _dataSourceID;
        private string _name;
        private int? _number;
        private string _iPAddress;
        private string _systemID;
        private bool _enabled;
        private bool _commissioned;
        private bool _capturing;
        private bool _isOnline;
        private bool _isAlarmActive;
        private bool _isActiveInSequence;
        private DeviceModel _device;
        private bool _live;
        private bool _recorded;
        private bool _recording;
        private Uri _deviceEndpoint;
        private double? _pruningThreshold;
        private double? _retentionLimit;

        public virtual string ID
        {
            get => _iD;
            set => Set(ref _iD, value);
        }

        public virtual string DataSourceID
        {
            get => _dataSourceID;
            set => Set(ref _dataSourceID, value);
        }

        public virtual string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public virtual int? Number
        {
            get => _number;
            set => Set(ref _number, value);
        }

        public virtual string IPAddress
        {
            get => _iPAddress;
            set => Set(ref _iPAddress, value);
        }

        public virtual string SystemID
        {
            get => _systemID;
            set => Set(ref _systemID, value);
        }

        public virtual bool Enabled
        {
            get => _enabled;
            set => Set(ref _enabled, value);
        }

        public virtual bool Commissioned
        {
            get => _commissioned;
            set => Set(ref _commissioned, value);
        }

        public virtual bool Capturing
        {
            get => _capturing;
            set => Set(ref _capturing, value);
        }

        public virtual bool IsOnline
        {
            get => _isOnline;
            set => Set(ref _isOnline, value);
        }

        public virtual bool IsAlarmActive
        {
            get => _isAlarmActive;
            set => Set(ref _isAlarmActive, value);
        }

        public virtual bool IsActiveInSequence
        {
            get => _isActiveInSequence;
            set => Set(ref _isActiveInSequence, value);
        }

        public virtual DeviceModel Device
        {
            get => _device;
            set => Set(ref _device, value);
        }

        public virtual bool Live
        {
            get => _live;
            set => Set(ref _live, value);
        }

        public virtual bool Recorded
        {
            get => _recorded;
            set => Set(ref _recorded, value);
        }

        public virtual bool Recording
        {
            get => _recording;
            set => Set(ref _recording, value);
        }

        public virtual Uri DeviceEndpoint
        {
            get => _deviceEndpoint;
            set => Set(ref _deviceEndpoint, value);
        }

        public virtual double? PruningThreshold
        {
            get => _pruningThreshold;
            set => Set(ref _pruningThreshold, value);
        }

        public virtual double? RetentionLimit
        {
            get => _retentionLimit;
            set => Set(ref _retentionLimit, value);
        }

        protected override void RaisePropertyChanged(string propertyName = null)
        {
            base.RaisePropertyChanged(propertyName);
            OnPropertyChanged(propertyName);
        }

        /// <summary>Called after each property change of this model; derived models react to it here.</summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
        }

        private DataSourceType _type;

        /// <summary>The kind of stream the source carries.</summary>
        public virtual DataSourceType Type { get => _type; set => Set(ref _type, value); }

        private bool _isStreaming;

        /// <summary>Whether the source is on screen (streaming) in this client.</summary>
        public virtual bool IsStreaming { get => _isStreaming; set => Set(ref _isStreaming, value); }

        /// <summary>One line on the source for diagnostics output.</summary>
        public virtual string DiagnosticsString => $"{Name?.PadRight(40)} IsActiveInSequence: {IsActiveInSequence}";
    }
}
