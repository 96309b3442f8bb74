/*
 * Holds one playback bookmark for editing: either a new, unsaved bookmark built from a data source
 * and a time, or a saved one whose server fields are copied into local state. Local name,
 * description, group id, time and lock are compared with the server copy to report IsDirty. The
 * BookmarkLockModel in Lock is watched through a PropertyObserver, so lock edits revalidate the
 * model and refresh the lock-related properties. A locked bookmark on a source with audio can
 * produce a matching locked bookmark on its audio source, and it reports when such a companion is
 * expected but absent. Validate gathers the validation errors into one result for the UI.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    public class BookmarkModel : SeObservableObject, IEquatable<BookmarkModel>, ICloneable, IBookmark 
    {
        /// <summary>
        /// Starts true so a new bookmark is editable; attaching a server bookmark overwrites it.
        /// </summary>
        private bool _canEdit = true;
        private ISerBookmark _serBookmark;
        private ISerDataSource _serDataSource;
        private string _dataSourceId;
        private string _dataSourceName;
        private int? _dataSourceNumber;
        private bool _isDeleting;
        private bool _isEditing;
        private bool _canDelete;
        private bool _hasLockPermission;

        // audio
        private bool _hasAudio;
        private string _audioDataSourceName;
        private BookmarkModel _audioBookmark;
        private string _groupId;
        /// <summary>
        /// Exists exactly while _lock is non-null; only the Lock setter creates and drops it.
        /// </summary>
        private PropertyObserver<BookmarkLockModel> _lockObserver;

        /// <summary>
        /// Builds an unsaved bookmark. With no server bookmark, Id stays null, so IsTemporary and
        /// IsDirty are true. The time goes through the Time setter and its ThrowIfNotUtc call. The
        /// lock starts empty at that time, and a fresh GUID becomes the group id.
        /// </summary>
        public BookmarkModel(ISerDataSource dataSource, DateTime time, bool hasLockPermission)
        {
            SerDataSource = dataSource;
            Time = time;
            HasLockPermission = hasLockPermission;
            Lock = new BookmarkLockModel(Time, null);
            GroupId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The id is stored before SerBookmark is assigned because that setter replaces it with the
        /// embedded data source's ID when that source is non-null.
        /// </summary>
        public BookmarkModel(ISerBookmark serBookmark, string dataSourceId)
        {
            _dataSourceId = dataSourceId;
            SerBookmark = serBookmark;
        }

        /// <summary>
        /// True when nothing is saved yet, when name, description or group id differ from the
        /// server copy, or when the lock reports changes. Otherwise the server's time string is
        /// parsed and converted to UTC, as the SerBookmark setter does, and compared with _time. A
        /// string that fails to parse counts as dirty instead of throwing.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (_serBookmark == null || !string.Equals(_name, _serBookmark.Name) ||
                    !string.Equals(_description, _serBookmark.Description) ||
                    !string.Equals(_groupId, _serBookmark.GroupID) || (Lock?.IsDirty ?? false))
                {
                    return true;
                }

                try
                {
                    var time = DateTime.Parse(_serBookmark.Time).ToUniversalTime();
                    if (!DateTime.Equals(_time, time))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Each change is checked against the 64 character limit but stored whether or not it
        /// passes, and it also refreshes IsDirty and DisplayName.
        /// </summary>
        [StringLength(64)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (!string.Equals(_name, value))
                {
                    ValidateProperty("Name", value);
                    _name = value;
                    NotifyPropertyChanged("Name");
                    RaisePropertyChanged("IsDirty");
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Falls back to the data source name when Name is null or empty, e.g. Name "" and
        /// DataSourceName "Lobby" gives "Lobby".
        /// </summary>
        public string DisplayName
        {
            get
            {
                return !string.IsNullOrEmpty(Name) ? Name : DataSourceName;
            }
        }

        /// <summary>
        /// Checked against the 255 character limit, stored either way, and refreshes IsDirty.
        /// </summary>
        [StringLength(255)]
        public string Description
        {
            get { return _description; }
            set
            {
                if (!string.Equals(_description, value))
                {
                    ValidateProperty("Description", value);
                    _description = value;
                    NotifyPropertyChanged("Description");
                    RaisePropertyChanged("IsDirty");
                }
            }
        }

        /// <summary>
        /// Null until a server bookmark is attached; IsTemporary, Equals and GetHashCode depend on
        /// it.
        /// </summary>
        public string Id
        {
            get { return _serBookmark?.Id; }
        }

        /// <summary>
        /// The setter is private, so only the constructors, SerBookmark and Clone change the time,
        /// and each new value passes ThrowIfNotUtc before it is stored.
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            private set
            {
                if (!DateTime.Equals(_time, value))
                {
                    value.ThrowIfNotUtc();
                    _time = value;
                    NotifyPropertyChanged("Time");
                    RaisePropertyChanged("IsDirty");
                }
            }
        }

        public string DataSourceName
        {
            get { return _dataSourceName; }
            set { Set(ref _dataSourceName, value, "DataSourceName"); }
        }

        public int? DataSourceNumber
        {
            get { return _dataSourceNumber; }
            set { Set(ref _dataSourceNumber, value, "DataSourceNumber"); }
        }

        public string DataSourceId
        {
            get { return _dataSourceId; }
            set { Set(ref _dataSourceId, value, "DataSourceId"); }
        }

        /// <summary>
        /// The order of copies matters: Time is set before the lock is built because
        /// BookmarkLockModel takes _time, and GroupId falls back to the bookmark Id when the server
        /// gives none. Clearing the bookmark keeps name, description and time but resets the
        /// permissions and starts an empty lock.
        /// </summary>
        public ISerBookmark SerBookmark
        {
            get { return _serBookmark; }
            set
            {
                if (_serBookmark != value)
                {
                    _serBookmark = value;

                    if (_serBookmark != null)
                    {
                        Description = _serBookmark.Description;
                        Name = _serBookmark.Name;
                        Time = DateTime.Parse(_serBookmark.Time).ToUniversalTime();
                        CanDelete = _serBookmark.CanDelete;
                        CanEdit = _serBookmark.CanEdit;
                        Lock = new BookmarkLockModel(_time, _serBookmark.Lock);
                        SystemId = _serBookmark.SystemId;
                        GroupId = _serBookmark.GroupID;
                        if (string.IsNullOrEmpty(GroupId))
                        {
                            GroupId = _serBookmark.Id;
                        }
                        // When the embedded source is non-null, this overwrites DataSourceId and
                        // the other source fields.
                        SerDataSource = _serBookmark.EmbeddedDataSource;
                    }
                    else
                    {
                        CanDelete = false;
                        CanEdit = true;
                        Lock = new BookmarkLockModel(_time, null);
                    }

                    NotifyPropertyChanged("SerBookmark");
                    RaisePropertyChanged(null);
                }
            }
        }

        /// <summary>
        /// A non-null source copies its id, name, number, audio details and system id; setting null
        /// keeps the values copied earlier.
        /// </summary>
        public ISerDataSource SerDataSource
        {
            get { return _serDataSource; }
            set
            {
                if (_serDataSource != value)
                {
                    _serDataSource = value;
                    if (_serDataSource != null)
                    {
                        DataSourceId = _serDataSource.ID;
                        DataSourceName = _serDataSource.Name;
                        DataSourceNumber = _serDataSource.Number;
                        HasAudio = _serDataSource.HasAudio;
                        AudioDataSourceName = _serDataSource.AudioDataSource?.Name;
                        SystemId = _serDataSource.SystemId;
                    }
                    NotifyPropertyChanged("SerDataSource");
                }
            }
        }

        /// <summary>
        /// A bookmark stays temporary until it has a non-empty server id.
        /// </summary>
        public bool IsTemporary
        {
            get { return String.IsNullOrEmpty(Id); }
        }

        public bool IsEditing
        {
            get { return _isEditing; }
            set { Set(ref _isEditing, value, "IsEditing"); }
        }

        public bool IsDeleting
        {
            get { return _isDeleting; }
            set { Set(ref _isDeleting, value, "IsDeleting"); }
        }

        public bool CanDelete
        {
            get { return _canDelete; }
            set { Set(ref _canDelete, value, "CanDelete"); }
        }

        public bool CanEdit
        {
            get { return _canEdit; }
            set { Set(ref _canEdit, value, "CanEdit"); }
        }
        
        public bool IsLoadingThumbnail
        {
            get { return _isLoadingThumbnail; }
            set { Set(ref _isLoadingThumbnail, value, "IsLoadingThumbnail"); }
        }

        public System.Windows.Media.Imaging.BitmapSource Thumbnail
        {
            get { return _thumbnail; }
            set { Set(ref _thumbnail, value, "Thumbnail"); }
        }

        public DateTime? ThumbnailTimestamp
        {
            get { return _thumbnailTimestamp; }
            set { Set(ref _thumbnailTimestamp, value, "ThumbnailTimestamp"); }
        }

        public string EditErrorMessage
        {
            get { return _editErrorMessage; }
            set { Set(ref _editErrorMessage, value, "EditErrorMessage"); }
        }

        public SaveBookmarkResultType SaveResult
        {
            get { return _saveResult; }
            set { Set(ref _saveResult, value, "SaveResult"); }
        }

        /// <summary>
        /// Written by both the SerBookmark and the SerDataSource setters, so whichever runs last
        /// wins.
        /// </summary>
        public string SystemId { get; private set; }

        #region Lock

        [CustomValidation(typeof(BookmarkValidation), "ValidateLock")]
        public BookmarkLockModel Lock
        {
            get
            {
                return _lock;
            }
            set
            {
                // The old lock is captured before Set replaces it so that its observer handlers
                // can be unregistered.
                var oldLock = _lock;
                if (Set(ref _lock, value, "Lock"))
                {
                    // Relies on _lockObserver existing whenever the previous lock was non-null.
                    if (oldLock != null)
                    {
                        _lockObserver.UnregisterHandler(x => x.TimeRange);
                        _lockObserver.UnregisterHandler(x => x.IsLocked);
                        _lockObserver = null;
                    }

                    ValidateProperty("Lock", value);

                    // Only TimeRange and IsLocked changes on the lock trigger OnLockChanged.
                    if (_lock != null)
                    {
                        _lockObserver = new PropertyObserver<BookmarkLockModel>(_lock);
                        _lockObserver.RegisterHandler(x => x.TimeRange, OnLockChanged);
                        _lockObserver.RegisterHandler(x => x.IsLocked, OnLockChanged);
                    }

                    RaiseLockDependentPropertyChanges();
                }
            }
        }

        private void RaiseLockDependentPropertyChanges()
        {
            RaisePropertyChanged("IsLockable");
            RaisePropertyChanged("IsLocked");
            RaisePropertyChanged("IsDirty");
            RaisePropertyChanged("AudioLockIsMissing");
        }

        public bool IsLocked
        {
            get { return Lock?.IsLocked ?? false; }
        }

        public bool IsLockable
        {
            get
            {
                // no bookmark set means this is a new lock
                if (SerBookmark == null)
                {
                    return HasLockPermission;
                }

                // A saved bookmark defers to its lock, and having no lock means it cannot be
                // locked.
                return Lock?.IsLockable ?? false;
            }
        }

        #endregion Lock

        #region Audio

        public bool HasAudio
        {
            get { return _hasAudio; }
            set { Set(ref _hasAudio, value, "HasAudio"); }
        }

        public string AudioDataSourceName
        {
            get { return _audioDataSourceName; }
            set { Set(ref _audioDataSourceName, value, "AudioDataSourceName"); }
        }

        public bool IsAudio
        {
            // False when there is no data source.
            get { return SerDataSource?.DataSourceType == DataSourceType.AudioInput; }
        }

        public BookmarkModel AudioBookmark
        {
            get { return _audioBookmark; }
            set
            {
                // A changed companion refreshes AudioLockIsMissing, which depends on it.
                if (Set(ref _audioBookmark, value, "AudioBookmark"))
                {
                    RaisePropertyChanged("AudioLockIsMissing");
                }
            }
        }

        // used to track when the user has declined to automatically lock the video
        public bool IgnoreAudioLock
        {
            get { return _ignoreAudioLock; }
            set { Set(ref _ignoreAudioLock, value, "IgnoreAudioLock"); }
        }

        #endregion Audio

        public string GroupId
        {
            get { return _groupId; }
            set { Set(ref _groupId, value, "GroupId"); }
        }

        public bool AudioLockIsMissing
        {
            get
            {
                // Only a saved bookmark on a source with audio and no companion audio bookmark
                // qualifies, so new bookmarks never report a missing audio lock.
                if (!IsTemporary && HasAudio && AudioBookmark == null)
                {
                    // if this bookmark was locked then expect a lock
                    if (Lock?.WasLocked ?? false)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Returns null unless this bookmark is locked, has audio and its source names an audio
        /// source. The companion shares this bookmark's time and group id, and IsLockable is passed
        /// as its lock permission. The nested Lock initializer sets properties on the lock its
        /// constructor created instead of replacing it, so the companion is locked over the same
        /// time range and its observer sees those changes.
        /// </summary>
        public BookmarkModel NewAudioLock()
        {
            if (IsLocked && HasAudio && SerDataSource.AudioDataSource != null)
            {
                var bookmarkModel = new BookmarkModel(SerDataSource.AudioDataSource, Time, IsLockable)
                {
                    GroupId = GroupId,
                    Lock =
                    {
                        IsLocked = true,
                        TimeRange = Lock.TimeRange
                    }
                };
                return bookmarkModel;
            }

            return null;
        }

        /// <summary>
        /// No reload while a load is in progress. Otherwise a reload is needed when there is no
        /// image or timestamp, or the timestamp differs from Time, e.g. a thumbnail stamped
        /// 10:00:00 is stale once Time is 10:00:05.
        /// </summary>
        public bool ThumbnailNeedsReload()
        {
            if (IsLoadingThumbnail)
            {
                return false;
            }    
                
            return Thumbnail == null || !ThumbnailTimestamp.HasValue || ThumbnailTimestamp.Value != Time;
        }
        
        /// <summary>
        /// Any lock edit clears IgnoreAudioLock, so an earlier decline no longer applies. It then
        /// revalidates the whole object so lock errors reach HasErrors, and refreshes the
        /// lock-dependent properties.
        /// </summary>
        private void OnLockChanged(BookmarkLockModel lockModel)
        {
            IgnoreAudioLock = false;

            ValidateObject();
            Log.Debug($"{lockModel}: HasErrors={HasErrors}");
            RaiseLockDependentPropertyChanges();
        }

        /// <summary>
        /// Name and Description errors are replaced by localized messages, one per error, while
        /// Lock errors keep their own text. Each failing member is listed once, the messages are
        /// joined with new lines, and with no messages the result is Success.
        /// </summary>
        public ValidationResult Validate()
        {
            var errorMessages = new System.Collections.Generic.List<string>();
            var memberNames = new System.Collections.Generic.List<string>();
            if (!ValidateObject() && HasErrors)
            {
                var errorAdded = false;
                foreach (string error in GetErrors("Name"))
                {
                    Log.Debug(error);
                    errorMessages.Add(PhoenixStrings.AddBookmarkInvalidNameMessage); // this is more specific then the validation message
                    if (!errorAdded)
                    {
                        memberNames.Add("Name");
                        errorAdded = true;
                    }
                }

                errorAdded = false;
                foreach (string error in GetErrors("Description"))
                {
                    Log.Debug(error);
                    errorMessages.Add(PhoenixStrings.AddBookmarkInvalidDescriptionMessage); // this is more specific then the validation message
                    if (!errorAdded)
                    {
                        memberNames.Add("Description");
                        errorAdded = true;
                    }
                }

                errorAdded = false;
                foreach (string error in GetErrors("Lock"))
                {
                    Log.Debug(error);
                    errorMessages.Add(error);
                    if (!errorAdded)
                    {
                        memberNames.Add("Lock");
                        errorAdded = true;
                    }
                }
            }

            if (errorMessages.Count > 0)
            {
                return new ValidationResult(errorMessages.ToDelimitedString(Environment.NewLine), memberNames);
            }

            return ValidationResult.Success;
        }

        public override string ToString()
        {
            return $"[BookmarkModel {Time}: \"{Name}\" \"{Description}\", Source=\"{DataSourceName}\", Id=\"{Id}\"]";
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BookmarkModel);
        }

        /// <summary>
        /// Ids are compared only when this side has a server bookmark, so two unsaved bookmarks can
        /// be equal by content alone. Time, description, name and lock must match in every case
        /// that reaches them.
        /// </summary>
        public bool Equals(BookmarkModel that)
        {
            if (that == null)
            {
                return false;
            }

            if (SerBookmark != null && !string.Equals(Id, that.Id))
            {
                return false;
            }

            if (Time != that.Time || !string.Equals(Description, that.Description) ||
                !string.Equals(Name, that.Name) || !Lock.Equals(that.Lock))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saved bookmarks hash by Id; unsaved ones fall back to the base hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Id?.GetHashCode() ?? base.GetHashCode();
        }

        /// <summary>
        /// Passing SerBookmark to the constructor makes a saved bookmark reload name, description,
        /// time and lock from the server copy, so local edits on a saved bookmark are not carried
        /// over. The initializer then sets the source, replacing values taken from the embedded
        /// source, and copies UI state and the group id.
        /// </summary>
        public object Clone()
        {
            var clone = new BookmarkModel(SerBookmark, DataSourceId)
            {
                Thumbnail = Thumbnail,
                IsEditing = IsEditing,
                IsDeleting = IsDeleting,
                SerDataSource = SerDataSource,
                HasLockPermission = HasLockPermission,
                AudioBookmark = AudioBookmark,
                IgnoreAudioLock = IgnoreAudioLock,
                GroupId = GroupId
            };

            // if bookmark is new, copy these values
            if (SerBookmark == null)
            {
                // With a null SerBookmark, the constructor's setter sees no change and builds no
                // lock, so the edits are copied here and the clone shares this same
                // BookmarkLockModel instance.
                clone.Description = Description;
                clone.Name = Name;
                clone.Time = Time;
                clone.Lock = Lock;
            }
            return clone;
        }

        public bool HasLockPermission
        {
            get { return _hasLockPermission; }
            set
            {
                // A change refreshes IsLockable, which uses this permission for new bookmarks.
                if (Set(ref _hasLockPermission, value, "HasLockPermission"))
                {
                    RaisePropertyChanged("IsLockable");
                }
            }
        }

        private string _name;
        private string _description;
        private DateTime _time;
        private bool _isLoadingThumbnail;
        private System.Windows.Media.Imaging.BitmapSource _thumbnail;
        private DateTime? _thumbnailTimestamp;
        private string _editErrorMessage;
        private SaveBookmarkResultType _saveResult;
        private BookmarkLockModel _lock;
        private bool _ignoreAudioLock;
    }
}
