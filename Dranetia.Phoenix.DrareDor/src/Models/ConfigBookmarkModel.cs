using System;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Enums;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Model for bookmarks in shared media configuration
    /// </summary>
    public class ConfigBookmarkModel : SeObservableObject, ICloneable
    {
        /// <summary>
        /// Zero means disabled for both day counts. The defaults are 30 days.
        /// </summary>
        public const int AUTO_UNLOCK_DEFAULT = 30;
        public const int AUTO_UNLOCK_DISABLED = 0;
        public const int RETENTION_DEFAULT = 30;
        public const int RETENTION_DISABLED = 0;

        private int _autoUnlockDays;
        private int _retentionDays;
        private bool _isAutoUnlockEnabled;
        private bool _isRetentionEnabled;
        private bool _isConfigurable;
        private BookmarkRetentionPolicy _retentionPolicy;

        /// <summary>
        /// Initialize new instance of <see cref="ConfigBookmarkModel"/>
        /// </summary>
        public ConfigBookmarkModel()
        {
            // Going through the setters raises change notifications during construction.
            AutoUnlockDays = AUTO_UNLOCK_DEFAULT;
            RetentionDays = RETENTION_DEFAULT;
        }

        /// <summary>
        /// How long before bookmarks are auto-unlocked.
        /// </summary>
        public int AutoUnlockDays
        {
            get { return _autoUnlockDays; }
            set { Set(ref _autoUnlockDays, value); }
        }

        /// <summary>
        /// Flag to indicate that Bookmarks should be locked upon creation
        /// </summary>
        public bool IsAutoUnlockEnabled
        {
            get { return _isAutoUnlockEnabled; }
            set { Set(ref _isAutoUnlockEnabled, value); }
        }
        
        /// <summary>
        /// How long the bookmarks will be kept
        /// </summary>
        public int RetentionDays
        {
            get { return _retentionDays; }
            set { Set(ref _retentionDays, value); }
        }

        /// <summary>
        /// Determines what should the system do with unprotected bookmarks when recordings are deleted.
        /// </summary>
        public BookmarkRetentionPolicy RetentionPolicy
        {
            get { return _retentionPolicy; }
            set
            {
                // Switching to the override policy while retention is 0 (disabled) restores the
                // 30-day default, so an override never holds zero days. The day count is left as
                // it is if the policy does not change.
                if (Set(ref _retentionPolicy, value) && 
                    _retentionPolicy == BookmarkRetentionPolicy.OverrideRecordingRetentionPeriod &&
                    RetentionDays == 0)
                {
                    RetentionDays = RETENTION_DEFAULT;
                }
            }
        }

        /// <summary>
        /// Flag to enable bookmarks to the specified <see cref="RetentionDays"/>.
        /// </summary>
        public bool IsRetentionEnabled
        {
            get { return _isRetentionEnabled; }
            set { Set(ref _isRetentionEnabled, value); }
        }

        /// <summary>
        /// Flag to indicate if the "DeleteBookmarksAfterDeletingRecordings" setting is available. Used <see cref="ConfigStorageRetentionViewModel.GetCanRetentionSettingsChanged"/>
        /// </summary>
        public bool IsDeleteAfterRecordingAvailable { get; set; }
        
        /// <summary>
        /// Flag to indicate the bookmark feature is licensed and configurable
        /// </summary>
        public bool IsConfigurable
        {
            get { return _isConfigurable; }
            set { Set(ref _isConfigurable, value); }
        }

        public object Clone()
        {
            // Assigning the fields directly skips the setters, so cloning raises no notifications
            // and the policy setter's retention adjustment is bypassed.
            // IsDeleteAfterRecordingAvailable is not copied.
            return new ConfigBookmarkModel
            {
                _autoUnlockDays = _autoUnlockDays,
                _isAutoUnlockEnabled = _isAutoUnlockEnabled,
                _retentionDays = _retentionDays,
                _isRetentionEnabled = _isRetentionEnabled,
                _isConfigurable = _isConfigurable,
                _retentionPolicy = _retentionPolicy
            };
        }

        /// <summary>
        /// Check if the settings currently match this model's settings. If the settings are different then they have been modified.
        /// </summary>
        /// <param name="obj">The object to compare to</param>
        public bool IsSettingModified(object obj)
        {
            // Null, the same instance and a different type all count as not modified.
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return false;

            var other = obj as ConfigBookmarkModel;
            if (other == null)
                return false;

            return !other.Equals(this);   
        }

        /// <summary>
        /// IsDeleteAfterRecordingAvailable is left out of equality, so it never marks the settings
        /// as modified.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as ConfigBookmarkModel;
            return other != null &&
                   this.IsConfigurable == other.IsConfigurable &&
                   this.AutoUnlockDays == other.AutoUnlockDays &&
                   this.IsAutoUnlockEnabled == other.IsAutoUnlockEnabled &&
                   this.RetentionDays == other.RetentionDays &&
                   this.IsRetentionEnabled == other.IsRetentionEnabled &&
                   this.RetentionPolicy == other.RetentionPolicy;
        }

        /// <summary>
        /// This hashes the same fields as Equals, using mutable properties, so the hash changes if
        /// the model is edited while it is stored in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply-add chain wrap on overflow instead of throwing.
                return ((((((13 * 7) + IsConfigurable.GetHashCode()) * 7 +
                       AutoUnlockDays.GetHashCode()) * 7 +
                       IsAutoUnlockEnabled.GetHashCode()) * 7 +
                       RetentionDays.GetHashCode()) * 7 +
                       IsRetentionEnabled.GetHashCode()) * 7 +
                       RetentionPolicy.GetHashCode();
            }
        }
    }
}
