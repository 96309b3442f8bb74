using System;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// A span of one source's recording, marked on an investigation timeline for export: the
    /// source, the storage and encoding it is read from, and its start and end (UTC).
    /// </summary>
    [DataContract]
    public class TrimmedClipModel : SeObservableObject, ICloneable
    {
        private ISerDataSource _dataSource;
        private string _dataSourceID;
        private DateTime _start;
        private DateTime _end;
        private StorageSource _dataStorageSource = StorageSource.Current;
        private string _dataEncodingID;
        private bool _isSelectedInTimeline;
        private bool _isLocked;
        private string _validationErrorMessage;

        public TrimmedClipModel()
        {
        }

        public TrimmedClipModel(ISerDataSource dataSource, StorageSource dataStorageSource, string dataEncodingID)
        {
            DataSource = dataSource;
            DataStorageSource = dataStorageSource;
            DataEncodingID = dataEncodingID;
        }

        /// <summary>The source; setting it takes over its ID.</summary>
        public ISerDataSource DataSource
        {
            get { return _dataSource; }
            set
            {
                if (!ReferenceEquals(_dataSource, value))
                {
                    _dataSource = value;
                    NotifyPropertyChanged(nameof(DataSource));
                    UpdateDataSourceProperties(value);
                }
            }
        }

        [DataMember]
        public string DataSourceID
        {
            get { return _dataSourceID; }
            set { Set(ref _dataSourceID, value); }
        }

        [DataMember]
        public DateTime Start
        {
            get { return _start; }
            set
            {
                if (Set(ref _start, FixDateTimeKind(value)))
                {
                    NotifyPropertyChanged(nameof(MinStart));
                    Validate();
                }
            }
        }

        [DataMember]
        public DateTime End
        {
            get { return _end; }
            set
            {
                if (Set(ref _end, FixDateTimeKind(value)))
                {
                    NotifyPropertyChanged(nameof(MaxEnd));
                    Validate();
                }
            }
        }

        /// <summary>Where the timeline's span of this clip begins.</summary>
        public virtual DateTime MinStart => Start;

        /// <summary>Where the timeline's span of this clip ends.</summary>
        public virtual DateTime MaxEnd => End;

        [DataMember]
        public StorageSource DataStorageSource
        {
            get { return _dataStorageSource; }
            set { Set(ref _dataStorageSource, value); }
        }

        [DataMember]
        public string DataEncodingID
        {
            get { return _dataEncodingID; }
            set { Set(ref _dataEncodingID, value); }
        }

        public bool IsSelectedInTimeline
        {
            get { return _isSelectedInTimeline; }
            set { Set(ref _isSelectedInTimeline, value); }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set { Set(ref _isLocked, value); }
        }

        /// <summary>Why the clip's times are invalid, or null.</summary>
        public string ValidationErrorMessage
        {
            get { return _validationErrorMessage; }
            protected set { Set(ref _validationErrorMessage, value); }
        }

        public virtual bool CheckIsDirty() => false;

        public virtual void SendUpdateExportClipSerDataMessage()
        {
        }

        internal virtual void UpdateDataSourceProperties(ISerDataSource dataSource)
        {
            if (dataSource != null)
                DataSourceID = dataSource.ID;
        }

        protected virtual void Validate()
        {
            ValidationErrorMessage = Start > End ? Common.Resources.PhoenixStrings.InvalidStartEndTimes : null;
        }

        /// <summary>Clip times are UTC: local times are converted, unspecified ones taken as UTC.</summary>
        protected static DateTime FixDateTimeKind(DateTime time)
        {
            switch (time.Kind)
            {
                case DateTimeKind.Local: return time.ToUniversalTime();
                case DateTimeKind.Unspecified: return DateTime.SpecifyKind(time, DateTimeKind.Utc);
                default: return time;
            }
        }

        /// <summary>The clip as the server's export takes it.</summary>
        public ISerExportClip ToSerExportClip()
        {
            return new SerExportClip
            {
                DataSourceId = DataSourceID ?? DataSource?.ID,
                DataSourceName = DataSource?.Name,
                DataSourceNumber = DataSource?.Number,
                StartTime = Start,
                EndTime = End,
                DataStorageSource = DataStorageSource,
                DataEncodingID = DataEncodingID,
            };
        }

        public virtual object Clone()
        {
            return new TrimmedClipModel(DataSource, DataStorageSource, DataEncodingID)
            {
                DataSourceID = DataSourceID,
                Start = Start,
                End = End,
                IsSelectedInTimeline = IsSelectedInTimeline,
                IsLocked = IsLocked,
            };
        }

        public override string ToString() => $"{DataSource?.Name ?? DataSourceID} {Start:u} - {End:u}";
    }
}
