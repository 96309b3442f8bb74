/*
 * Runs a pixel search over a cell's recorded video. The user selects zones of a square grid, a
 * time range ending at the scrubber position is kept in the date range picker, and a
 * PixelSearchOperation searches the selected zones, delivering pages of clips to
 * OnClipPageReceived. Turning the mode on or off starts Reset, which cancels and deletes any
 * search, clears clips and zones, and subscribes to playback events only while enabled. While no
 * search exists, the range follows the scrubber; once one exists, the zone grid is hidden.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Cell.PixelSearch;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell
{
    public class PixelSearchViewModel : SeObservableObject, ICleanup
    {
        #region Constants and Fields

        /// <summary>
        /// Key under which the workspace manager records that the pixel search instructions should
        /// no longer be shown.
        /// </summary>
        private const string SHOW_INSTRUCTION_KEY = "ShowPixelSearchInstruction";
        /// <summary>
        /// Used for DefaultResolution when the data source has no interfaces or its RTSP interface
        /// reports a zero width or height.
        /// </summary>
        private static readonly Size FALLBACK_RESOLUTION = new Size(1920, 1080);
        /// <summary>
        /// Shared empty list assigned to Clips whenever results are cleared, so clearing does not
        /// allocate a new list.
        /// </summary>
        private readonly IReadOnlyCollection<PixelSearchClipModel> _emptyClips;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ICanDoPlayback _cell;
        private readonly IGlobalWindowManager _globalWindowManager;
        private ObservableCollection<Zone> _zones;
        private bool _isEnabled;
        private bool _isInstructionVisible;
        private bool _dontShowInstruction;
        /// <summary>
        /// Set when a search starts and cleared by the first received page, so only that first page
        /// triggers PlayFirstClip.
        /// </summary>
        private bool _playFirst;
        private bool _isEventMenuOpen;
        private ISerDataSource _dataSource;
        private Size _defaultResolution;
        private PixelSearchOperation _currentSearch;
        /// <summary>
        /// Rows and columns of the zone grid; the constructor builds Zones from it, but the setter
        /// does not rebuild Zones.
        /// </summary>
        private int _squareGridSize = 10;
        private IReadOnlyCollection<PixelSearchClipModel> _clips;
        private VideoAspectRatioMode _videoAspectRatio;

        #endregion

        #region Events

        public event EventHandler<EventArgs<bool>> IsEnabledChanged;

        #endregion

        #region Constructors and Destructors

        public PixelSearchViewModel(IWorkspaceManager workspaceManager, ICanDoPlayback cell, IGlobalWindowManager globalWindowManager)
        {
            // Zones are built once here, from the grid size of 10.
            _zones = new ObservableCollection<Zone>(Zone.BuildForSquareGrid(SquareGridSize).ToList());
            _cell = cell;
            _workspaceManager = workspaceManager;
            _globalWindowManager = globalWindowManager;
            _emptyClips = new ReadOnlyCollection<PixelSearchClipModel>(new List<PixelSearchClipModel>());
            Clips = new ReadOnlyCollection<PixelSearchClipModel>(new List<PixelSearchClipModel>());
            // Assigning through the property also runs SetDefaultResolution, so DefaultResolution
            // is set from construction onwards.
            DataSource = new NullDataSource(null);
            DateTimeRangeViewModel = new DateTimeRangePickerViewModel();
            InstructionOkCommand = new RelayCommand(ExecuteInstructionOkCommand);
            // The instructions start visible unless the user has already disabled them under
            // SHOW_INSTRUCTION_KEY.
            IsInstructionVisible = !_workspaceManager.IsWarningMessageDisabled(SHOW_INSTRUCTION_KEY);
            CancelCommand = new RelayCommand(ExecuteCancel);
            ClearZonesCommand = new RelayCommand(ExecuteClearZonesCommand);
            InvertZonesCommand = new RelayCommand(ExecuteInvertZonesCommand);
            // Searching is possible only while the set range is valid and at least one zone is
            // selected.
            SearchCommand = new AsyncDelegateCommand(ExecuteSearchCommand, CanExecuteSearchCommand);
            StopSearchCommand = new AsyncDelegateCommand(ExecuteStopSearchCommand);
            ResetCommand = new AsyncDelegateCommand(ExecuteResetCommand);
            ClipSelectedCommand = new AsyncDelegateCommand<PixelSearchClip>(ExecuteClipSelected);
            EditRangeCommand = new RelayCommand(ExecuteEditRangeCommand);
        }

        #endregion

        #region Properties

        public AsyncDelegateCommand ResetCommand { get; set; }

        public RelayCommand InstructionOkCommand { get; }

        public RelayCommand CancelCommand { get; }

        public RelayCommand ClearZonesCommand { get; }

        public RelayCommand InvertZonesCommand { get; }

        public AsyncDelegateCommand SearchCommand { get; }

        public AsyncDelegateCommand StopSearchCommand { get; }

        public AsyncDelegateCommand<PixelSearchClip> ClipSelectedCommand { get; }

        public RelayCommand EditRangeCommand { get; }

        public IPlaybackManager PlaybackManager => _cell.PlaybackManager;

        public ISerDataSource DataSource
        {
            get => _dataSource;
            set
            {
                // Set returns true only on a real change, so the resolution is recomputed only for
                // a different source.
                if (Set(ref _dataSource, value))
                {
                    SetDefaultResolution();
                }
            }
        }

        public PixelSearchOperation CurrentSearch
        {
            get => _currentSearch;
            set
            {
                // IsGridVisible depends on CurrentSearch, so its change is announced here too.
                if (Set(ref _currentSearch, value))
                {
                    NotifyPropertyChanged(nameof(IsGridVisible));
                }
            }
        }

        public IReadOnlyCollection<PixelSearchClipModel> Clips
        {
            get => _clips;
            set => Set(ref _clips, value);
        }

        public Size DefaultResolution
        {
            get => _defaultResolution;
            set => Set(ref _defaultResolution, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                // OnIsEnabledChanged runs only on an actual change, so assigning the same value
                // again does not reset the search.
                if (Set(ref _isEnabled, value))
                {
                    OnIsEnabledChanged();
                }
            }
        }

        public bool IsEventMenuOpen
        {
            get => _isEventMenuOpen;
            set => Set(ref _isEventMenuOpen, value);
        }

        public bool IsInstructionVisible
        {
            get => _isInstructionVisible;
            set => Set(ref _isInstructionVisible, value);
        }

        /// <summary>
        /// Zones can be picked only while enabled and no search exists; after a search the grid
        /// stays hidden until Reset clears CurrentSearch.
        /// </summary>
        public bool IsGridVisible => IsEnabled && CurrentSearch == null;

        public bool DoNotShowInstruction
        {
            get => _dontShowInstruction;
            set => Set(ref _dontShowInstruction, value);
        }

        public int SquareGridSize
        {
            get => _squareGridSize;
            set => Set(ref _squareGridSize, value);
        }

        public ObservableCollection<Zone> Zones
        {
            get => _zones;
            set => Set(ref _zones, value);
        }

        public DateTimeRangePickerViewModel DateTimeRangeViewModel { get; }

        public Window ParentWindow { get; set; }

        public VideoAspectRatioMode VideoAspectRatio
        {
            get => _videoAspectRatio;
            set => Set(ref _videoAspectRatio, value);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The date range and event subscriptions are reset first. A failure while cancelling or
        /// deleting the search is only logged, so CurrentSearch, Clips and zone selection are still
        /// cleared afterwards.
        /// </summary>
        public async Task Reset()
        {
            ResetDateRange();
            try
            {
                await CancelCurrentSearch();
            }
            catch (Exception e)
            {
                Log.Error("Exception cancelling current search.", e);
            }
            CurrentSearch = null;
            Clips = _emptyClips;
            ExecuteClearZonesCommand();
        }

        /// <summary>
        /// Appends a page to the clips already shown, wrapping each in a PixelSearchClipModel for
        /// the current DataSource; Union drops duplicates as PixelSearchClipModel equality defines
        /// them. Three shown clips plus a page of two new ones gives five.
        /// </summary>
        public void OnClipPageReceived(IEnumerable<ISerClip> pageOfClips)
        {
            var allClips = new List<PixelSearchClipModel>(Clips.Union(pageOfClips.Select(c => new PixelSearchClipModel(c, DataSource))));
            Clips = allClips;
            if (_playFirst)
            {
                _playFirst = false;
                // Started without awaiting, so page handling does not wait for the seek and pause.
                PlayFirstClip().RunAsync();
            }
        }

        /// <summary>
        /// Returns the current search's clip whose span, inclusive at both ends, contains the
        /// playback position in local time, or null when there is no search or no match.
        /// </summary>
        public PixelSearchClip GetCurrentClip()
        {
            var playbackPositionLocalTime = PlaybackManager.Position.ToLocalTime();
            // Copied to a local so the null check and the lookup use the same search even if
            // CurrentSearch is replaced meanwhile.
            var currentSearch = CurrentSearch;
            if (currentSearch == null)
            {
                return null;
            }
            return currentSearch.Clips.FirstOrDefault(c => c.StartTime <= playbackPositionLocalTime && c.EndTime >= playbackPositionLocalTime);
        }

        #endregion

        #region Explicit Interfaces

        /// <summary>
        /// Starts deleting any held search without waiting for it. The continuation clears
        /// CurrentSearch whether or not the delete succeeded, and the catch sees only exceptions
        /// thrown while starting the delete.
        /// </summary>
        public void Cleanup()
        {
            if (CurrentSearch != null)
            {
                try
                {
                    CurrentSearch.Delete().ContinueWith(t =>
                    {
                        CurrentSearch = null;
                        return null as PixelSearchOperation;
                    }).RunAsync();
                }
                catch (Exception ex)
                {
                    Log.Error("Error deleting search.", ex);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides the instructions and, if the user ticked the option, stores that they should not
        /// be shown again.
        /// </summary>
        private void ExecuteInstructionOkCommand()
        {
            IsInstructionVisible = false;
            if (DoNotShowInstruction)
            {
                _workspaceManager.DisableWarningMessage(SHOW_INSTRUCTION_KEY);
            }
        }

        /// <summary>
        /// When IsEnabled was true, the change also triggers OnIsEnabledChanged and so Reset.
        /// </summary>
        private void ExecuteCancel()
        {
            IsEnabled = false;
            Clips = _emptyClips;
        }

        private void ExecuteClearZonesCommand()
        {
            foreach (var zone in Zones)
            {
                zone.IsSelected = false;
            }
        }

        /// <summary>
        /// Flips every zone; if the grid holds 100 zones and 3 are selected, 97 are selected
        /// afterwards.
        /// </summary>
        private void ExecuteInvertZonesCommand()
        {
            foreach (var zone in Zones)
            {
                zone.IsSelected = !zone.IsSelected;
            }
        }

        /// <summary>
        /// Clears results and cancels the previous search first; a failure there is logged and does
        /// not stop the new search.
        /// </summary>
        private async Task ExecuteSearchCommand()
        {
            try
            {
                Clips = _emptyClips;
                await CancelCurrentSearch();
            }
            catch (Exception e)
            {
                Log.Error("Error when deleting pixel search.", e);
            }

            try
            {
                // Set before the operation is created so the first page delivered to
                // OnClipPageReceived starts playback.
                _playFirst = true;
                // Each selected zone becomes a one-by-one rectangle at its column and row in a
                // SquareGridSize by SquareGridSize grid. Start and End are read with Value;
                // CanExecuteSearchCommand requires a valid range before this command can run.
                CurrentSearch = new PixelSearchOperation(DataSource, SquareGridSize, SquareGridSize, DateTimeRangeViewModel.SetRange.Start.Value, DateTimeRangeViewModel.SetRange.End.Value, Zones.Where(z => z.IsSelected).Select(z => new Int32Rect(z.Column, z.Row, 1, 1)), OnClipPageReceived);
                await CurrentSearch.Search();
                // Raised again after Search completes so bindings on CurrentSearch refresh.
                RaisePropertyChanged("CurrentSearch");
            }
            catch (Exception e)
            {
                Log.Error("Error when searching the pixels.", e);
            }
        }

        /// <summary>
        /// Reads the search's own clip list, not the Clips property. It does nothing when that list
        /// is empty; otherwise it seeks to the first clip's start in UTC and then pauses.
        /// </summary>
        private async Task PlayFirstClip()
        {
        	if (!CurrentSearch.Clips.Any())
        	{
        	    return;
        	}
            await PlaybackManager.Seek(CurrentSearch.Clips.First().StartTime.ToUniversalTime(), true);
            await PlaybackManager.Pause(false);
        }

        /// <summary>
        /// Cancels, then deletes, but leaves CurrentSearch assigned; Reset and a new search replace
        /// it. Exceptions propagate, and each caller logs them.
        /// </summary>
        private async Task CancelCurrentSearch()
        {
            if (CurrentSearch == null)
            {
                return;
            }
            CurrentSearch.Cancel();
            await CurrentSearch.Delete();
        }

        private bool CanExecuteSearchCommand()
        {
            return DateTimeRangeViewModel.SetRange.IsValid && Zones.Any(z => z.IsSelected);
        }

        /// <summary>
        /// Stopping keeps CurrentSearch and the received clips, so the grid stays hidden until
        /// Reset.
        /// </summary>
        private async Task ExecuteStopSearchCommand()
        {
            if (CurrentSearch == null)
            {
                return;
            }
            try
            {
                await CancelCurrentSearch();
            }
            catch (Exception e)
            {
                Log.Error("Could not delete pixel search on stopping.", e);
            }
        }

        private Task ExecuteResetCommand()
        {
            return Reset();
        }

        /// <summary>
        /// Clears clips and announces grid visibility, copies the cell's aspect ratio, and starts
        /// Reset without awaiting it. It then tells listeners the new state and shows the
        /// instructions only when enabling.
        /// </summary>
        private void OnIsEnabledChanged()
        {
            Clips = _emptyClips;
            NotifyPropertyChanged(nameof(IsGridVisible));
            VideoAspectRatio = _cell.VideoAspectRatio;
            Reset().RunAsync();
            IsEnabledChanged?.Invoke(this, new EventArgs<bool>(IsEnabled));
            if (IsEnabled)
            {
                ShowInstructions();
            }
        }

        /// <summary>
        /// Handlers are removed before being added so repeated calls never attach them twice, and
        /// they stay detached while disabled; the range is then rebuilt from the full scrubber
        /// scope.
        /// </summary>
        private void ResetDateRange()
        {
            PlaybackManager.DateTimeRangeChangedEvent -= PlaybackManager_DateTimeRangeChangedEvent;
            PlaybackManager.PositionChangedEvent -= PlaybackManager_PositionChangedEvent;
            if (IsEnabled)
            {
                PlaybackManager.DateTimeRangeChangedEvent += PlaybackManager_DateTimeRangeChangedEvent;
                PlaybackManager.PositionChangedEvent += PlaybackManager_PositionChangedEvent;
            }
            UpdateDateRange(forceScopeUpdate: true);
        }

        /// <summary>
        /// Sets both edit and set ranges to end at the scrubber position, spanning the scrubber
        /// scope unless the update is not forced and the current span differs from that scope. With
        /// a 60-minute scope, position 10:00 and a current 15-minute span, an unforced update gives
        /// 09:45 to 10:00; a forced one gives 09:00 to 10:00.
        /// </summary>
        private void UpdateDateRange(bool forceScopeUpdate = false)
        {
            var currentRange = DateTimeRangeViewModel.SetRange.Range;
            var playbackScope = TimeSpan.FromMinutes(PlaybackManager.ScrubberViewModel.ScopeInMinutes);
            var end = PlaybackManager.ScrubberViewModel.Position;
            var start = end.Subtract(playbackScope);
            if (!forceScopeUpdate && currentRange.HasValue && currentRange.Value != playbackScope)
            {
                start = end.Subtract(currentRange.Value);
            }
            DateTimeRangeViewModel.EditRange = new DateTimeRangeNullable(start, end);
            DateTimeRangeViewModel.SetRange = new DateTimeRangeNullable(start, end);
        }

        /// <summary>
        /// Position changes keep the range following the scrubber and keep a user-chosen span, but
        /// only while no search exists.
        /// </summary>
        private void PlaybackManager_PositionChangedEvent(DateTime position)
        {
            if (IsEnabled && CurrentSearch == null)
            {
                UpdateDateRange();
            }
        }

        /// <summary>
        /// A playback range change forces the span back to the scrubber scope.
        /// </summary>
        private void PlaybackManager_DateTimeRangeChangedEvent(DateTimeRange range)
        {
            if (IsEnabled && CurrentSearch == null)
            {
                UpdateDateRange(forceScopeUpdate: true);
            }
        }

        /// <summary>
        /// Pauses playback without waiting for the pause to complete.
        /// </summary>
        private void ExecuteEditRangeCommand()
        {
            PlaybackManager.Pause(false).RunAsync();
        }

        private void SetDefaultResolution()
        {
            // A null source or a null interface list counts as 0, so it uses the fallback
            // resolution.
            if ((DataSource?.DataInterfaces?.Count ?? 0) == 0)
            {
                DefaultResolution = FALLBACK_RESOLUTION;
            }
            else
            {
                // Only the first RTSP interface is used. With none, or with a zero width or
                // height, the fallback applies; for example, 1280 by 0 yields 1920 by 1080.
                var di = DataSource.DataInterfaces.FirstOrDefault(i => i.Protocol == StreamProtocol.RTSP);
                var x = di?.XResolution ?? 0;
                var y = di?.YResolution ?? 0;
                DefaultResolution = x == 0 || y == 0 ? FALLBACK_RESOLUTION : new Size(x, y);
            }
        }

        /// <summary>
        /// Seeks to the clip's start converted to UTC, as PlayFirstClip does.
        /// </summary>
        private async Task ExecuteClipSelected(PixelSearchClip clip)
        {
            Log.Debug($"{clip} selected.");
            await PlaybackManager.Seek(clip.StartTime.ToUniversalTime(), true);
        }

        /// <summary>
        /// Skips the dialog if the option is already ticked. Otherwise, after
        /// ShowConfirmationDialog returns, it reads the dialog's do-not-show choice and persists it
        /// when set.
        /// </summary>
        private void ShowInstructions()
        {
            if (DoNotShowInstruction)
            {
                return;
            }

            var viewModel = new ConfirmationDialogViewModel(
                PhoenixStrings.PixelSearchInstructionsTitle,
                PhoenixStrings.PixelSearchInstructions,
                doNotShowKey: SHOW_INSTRUCTION_KEY,
                buttons: new[]
                    {
                        new DialogButtonModel(PhoenixStrings.OkButton)
                    });

            _globalWindowManager.ShowConfirmationDialog(viewModel, ParentWindow);
            DoNotShowInstruction = viewModel.DoNotShowThisWarning;
            if (DoNotShowInstruction)
            {
                _workspaceManager.DisableWarningMessage(SHOW_INSTRUCTION_KEY);
            }
        }

        /// <summary>
        /// Copies the cell's aspect ratio again so the overlay matches a changed video cell.
        /// </summary>
        internal void OnVideoCellChanged()
        {
            VideoAspectRatio = _cell.VideoAspectRatio;
        }

        #endregion
    }
}
