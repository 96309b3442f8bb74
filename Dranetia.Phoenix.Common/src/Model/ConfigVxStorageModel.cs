using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The recording settings of a storage (recorder); an edit of a setting marks it modified.</summary>
    public class ConfigVxStorageModel : SeObservableObject
    {
        private string _dataStorageId;
        private string _deviceId;
        private string _recorderName;
        private bool _isRecorderNameEditable;
        private bool _isConfigVxStorageEditable;
        private bool _isModified;
        private bool _isFailoverEnabled;
        private bool _isGapFillerEnabled;
        private int _gapFillerAttempts;
        private int _gapFillerDownloads;
        private int? _gapFillerInterval;
        private int _maxOutboundBitrate;
        private int? _pruningThreshold;
        private int _retentionLimit;
        private VideoStreamSourceType _videoStreamSource;
        private VideoStreamSourceType _videoStreamSource2;
        private List<VideoStreamSourceType> _videoStreamSourceSupportedTypes;
        private XCastType _xCast;

        public virtual string DataStorageId
        {
            get => _dataStorageId;
            set => Set(ref _dataStorageId, value);
        }

        public virtual string DeviceId
        {
            get => _deviceId;
            set => Set(ref _deviceId, value);
        }

        public virtual string RecorderName
        {
            get => _recorderName;
            set => IsModified |= Set(ref _recorderName, value);
        }

        public virtual bool IsRecorderNameEditable
        {
            get => _isRecorderNameEditable;
            set => Set(ref _isRecorderNameEditable, value);
        }

        public virtual bool IsConfigVxStorageEditable
        {
            get => _isConfigVxStorageEditable;
            set => Set(ref _isConfigVxStorageEditable, value);
        }

        public virtual bool IsModified
        {
            get => _isModified;
            set => Set(ref _isModified, value);
        }

        public virtual bool IsFailoverEnabled
        {
            get => _isFailoverEnabled;
            set => IsModified |= Set(ref _isFailoverEnabled, value);
        }

        public virtual bool IsGapFillerEnabled
        {
            get => _isGapFillerEnabled;
            set => IsModified |= Set(ref _isGapFillerEnabled, value);
        }

        public virtual int GapFillerAttempts
        {
            get => _gapFillerAttempts;
            set => IsModified |= Set(ref _gapFillerAttempts, value);
        }

        public virtual int GapFillerDownloads
        {
            get => _gapFillerDownloads;
            set => IsModified |= Set(ref _gapFillerDownloads, value);
        }

        public virtual int? GapFillerInterval
        {
            get => _gapFillerInterval;
            set => IsModified |= Set(ref _gapFillerInterval, value);
        }

        public virtual int MaxOutboundBitrate
        {
            get => _maxOutboundBitrate;
            set => IsModified |= Set(ref _maxOutboundBitrate, value);
        }

        public virtual int? PruningThreshold
        {
            get => _pruningThreshold;
            set => IsModified |= Set(ref _pruningThreshold, value);
        }

        public virtual int RetentionLimit
        {
            get => _retentionLimit;
            set => IsModified |= Set(ref _retentionLimit, value);
        }

        public virtual VideoStreamSourceType VideoStreamSource
        {
            get => _videoStreamSource;
            set => IsModified |= Set(ref _videoStreamSource, value);
        }

        public virtual VideoStreamSourceType VideoStreamSource2
        {
            get => _videoStreamSource2;
            set => IsModified |= Set(ref _videoStreamSource2, value);
        }

        public virtual List<VideoStreamSourceType> VideoStreamSourceSupportedTypes
        {
            get => _videoStreamSourceSupportedTypes;
            set => Set(ref _videoStreamSourceSupportedTypes, value);
        }

        public virtual XCastType XCast
        {
            get => _xCast;
            set => IsModified |= Set(ref _xCast, value);
        }
    }
}
