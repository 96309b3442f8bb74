// Stand-in for the video server's client SDK (Dranetia.Serenity): the user's preferences that a client keeps in its
// client data object on the server.
namespace Dranetia.Serenity.Resources.Custom
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Resources.Custom.Messages;
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// The operator's preferences. Each change is told to the bindings (PropertyChanged) and to the whole client
    /// (a UserPreferenceChangedMessage with the preference's name and new value); values read from the saved JSON are not.
    /// </summary>
    public class SerPhxUserPreferences : ISerPhxUserPreferences
    {
        private bool _loading;
        private ActiveTabIsFullOptions _activeTabIsFullOption;
        private AlertSortType _alertSortType;
        private AutoPlayAudioOptions _autoPlayAudioOption;
        private bool _autoSaveSnapshots;
        private bool _autoStartAudio;
        private bool _collapseSpaceBetweenCells;
        private List<string> _disabledWarningMessageKeys = new List<string>();
        private string _initialImmersiveCellLayout;
        private bool _isAutomaticPTZModeEnabled;
        private bool _isFeedbackOverlayEnabled;
        private bool _isHighlightSelectedCameraEnabled;
        private bool _isMissionControlDockable = true;
        private bool _isScrollToSelectedCameraEnabled;
        private bool _keepOpenWindows;
        private PlacingMultipleCamerasOptions _placingMultipleCamerasOption;
        private Dranetia.Phoenix.Common.Constants.PrimeDockPosition _primeDockPosition;
        private bool _showImmersivePositionIndicator;
        private bool _showOverlayOnSnapshots;
        private bool _showSourceNames = true;
        private bool _showThumbnailsInInfoPanels = true;
        private bool _showTimeInWindow;
        private bool _showTimelineTimestamp;
        private bool _showTopOverlayBar;
        private Dranetia.Phoenix.Interfaces.Overlays.SnapshotFileFormat _snapshotFileFormat;
        private string _snapshotFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        private Dranetia.Phoenix.DataTypes.Enum.SourceDoubleClickOptions _sourceDoubleClickOption;
        private bool _useLiveLabelForTimestamp;
        private Dranetia.Phoenix.DataTypes.Video.VideoAspectRatioMode _videoAspectRatioOption;
        private WANStreamingOptions _wANStreamingOption;
        private bool _isDetailsExpanded = true;
        private bool _isLinkedDataSourcesExpanded;
        private bool _isTagsExpanded;
        private bool _isWatchedExpanded;

        public event PropertyChangedEventHandler PropertyChanged;

        public ActiveTabIsFullOptions ActiveTabIsFullOption
        {
            get => _activeTabIsFullOption;
            set => Set(ref _activeTabIsFullOption, value);
        }

        public AlertSortType AlertSortType
        {
            get => _alertSortType;
            set => Set(ref _alertSortType, value);
        }

        public AutoPlayAudioOptions AutoPlayAudioOption
        {
            get => _autoPlayAudioOption;
            set => Set(ref _autoPlayAudioOption, value);
        }

        public bool AutoSaveSnapshots
        {
            get => _autoSaveSnapshots;
            set => Set(ref _autoSaveSnapshots, value);
        }

        public bool AutoStartAudio
        {
            get => _autoStartAudio;
            set => Set(ref _autoStartAudio, value);
        }

        public bool CollapseSpaceBetweenCells
        {
            get => _collapseSpaceBetweenCells;
            set => Set(ref _collapseSpaceBetweenCells, value);
        }

        public List<string> DisabledWarningMessageKeys
        {
            get => _disabledWarningMessageKeys;
            set => Set(ref _disabledWarningMessageKeys, value);
        }

        public string InitialImmersiveCellLayout
        {
            get => _initialImmersiveCellLayout;
            set => Set(ref _initialImmersiveCellLayout, value);
        }

        public bool IsAutomaticPTZModeEnabled
        {
            get => _isAutomaticPTZModeEnabled;
            set => Set(ref _isAutomaticPTZModeEnabled, value);
        }

        public bool IsFeedbackOverlayEnabled
        {
            get => _isFeedbackOverlayEnabled;
            set => Set(ref _isFeedbackOverlayEnabled, value);
        }

        public bool IsHighlightSelectedCameraEnabled
        {
            get => _isHighlightSelectedCameraEnabled;
            set => Set(ref _isHighlightSelectedCameraEnabled, value);
        }

        public bool IsMissionControlDockable
        {
            get => _isMissionControlDockable;
            set => Set(ref _isMissionControlDockable, value);
        }

        public bool IsScrollToSelectedCameraEnabled
        {
            get => _isScrollToSelectedCameraEnabled;
            set => Set(ref _isScrollToSelectedCameraEnabled, value);
        }

        public bool KeepOpenWindows
        {
            get => _keepOpenWindows;
            set => Set(ref _keepOpenWindows, value);
        }

        public PlacingMultipleCamerasOptions PlacingMultipleCamerasOption
        {
            get => _placingMultipleCamerasOption;
            set => Set(ref _placingMultipleCamerasOption, value);
        }

        public Dranetia.Phoenix.Common.Constants.PrimeDockPosition PrimeDockPosition
        {
            get => _primeDockPosition;
            set => Set(ref _primeDockPosition, value);
        }

        public bool ShowImmersivePositionIndicator
        {
            get => _showImmersivePositionIndicator;
            set => Set(ref _showImmersivePositionIndicator, value);
        }

        public bool ShowOverlayOnSnapshots
        {
            get => _showOverlayOnSnapshots;
            set => Set(ref _showOverlayOnSnapshots, value);
        }

        public bool ShowSourceNames
        {
            get => _showSourceNames;
            set => Set(ref _showSourceNames, value);
        }

        public bool ShowThumbnailsInInfoPanels
        {
            get => _showThumbnailsInInfoPanels;
            set => Set(ref _showThumbnailsInInfoPanels, value);
        }

        public bool ShowTimeInWindow
        {
            get => _showTimeInWindow;
            set => Set(ref _showTimeInWindow, value);
        }

        public bool ShowTimelineTimestamp
        {
            get => _showTimelineTimestamp;
            set => Set(ref _showTimelineTimestamp, value);
        }

        public bool ShowTopOverlayBar
        {
            get => _showTopOverlayBar;
            set => Set(ref _showTopOverlayBar, value);
        }

        public Dranetia.Phoenix.Interfaces.Overlays.SnapshotFileFormat SnapshotFileFormat
        {
            get => _snapshotFileFormat;
            set => Set(ref _snapshotFileFormat, value);
        }

        public string SnapshotFolderPath
        {
            get => _snapshotFolderPath;
            set => Set(ref _snapshotFolderPath, value);
        }

        public Dranetia.Phoenix.DataTypes.Enum.SourceDoubleClickOptions SourceDoubleClickOption
        {
            get => _sourceDoubleClickOption;
            set => Set(ref _sourceDoubleClickOption, value);
        }

        public bool UseLiveLabelForTimestamp
        {
            get => _useLiveLabelForTimestamp;
            set => Set(ref _useLiveLabelForTimestamp, value);
        }

        public Dranetia.Phoenix.DataTypes.Video.VideoAspectRatioMode VideoAspectRatioOption
        {
            get => _videoAspectRatioOption;
            set => Set(ref _videoAspectRatioOption, value);
        }

        public WANStreamingOptions WANStreamingOption
        {
            get => _wANStreamingOption;
            set => Set(ref _wANStreamingOption, value);
        }

        public bool IsDetailsExpanded
        {
            get => _isDetailsExpanded;
            set => Set(ref _isDetailsExpanded, value);
        }

        public bool IsLinkedDataSourcesExpanded
        {
            get => _isLinkedDataSourcesExpanded;
            set => Set(ref _isLinkedDataSourcesExpanded, value);
        }

        public bool IsTagsExpanded
        {
            get => _isTagsExpanded;
            set => Set(ref _isTagsExpanded, value);
        }

        public bool IsWatchedExpanded
        {
            get => _isWatchedExpanded;
            set => Set(ref _isWatchedExpanded, value);
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) => _loading = true;

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context) => _loading = false;

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            if (_loading)
            {
                return;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            Messenger.Default.Send(new UserPreferenceChangedMessage { UserPreferenceName = name, UserPreferenceValue = value });
        }
    }
}
