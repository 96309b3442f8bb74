/*
 * Runs the editor window for one device's DNN analytic session. The constructor starts a
 * background load that fetches a default severity, takes the session from a supplied setting group
 * or from the client service router, merges the device's PTZ presets with stored minimum
 * confidences, auto-selects a preset, clones a baseline and starts video. Picking a preset moves
 * the camera and filters the behavior list to the behaviors tied to that preset. IsLoadingPresets
 * and IsSelectingPreset are shared flags that gate the refresh and save commands while presets
 * load or the camera moves. Saving checks zone names and polygon shapes first, then reports router
 * errors as one dialog or a bulleted list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN
{
    /// <summary>
    /// Specialises the generic object editor for DNNAnalyticSessionModel and overrides its hooks.
    /// The base class supplies AnalyticSession, SelectedAnalyticBehavior, designer scaling,
    /// GetIsDirty and SaveSettingsCommand.
    /// </summary>
    public class DNNAnalyticsEditorWindowViewModel : ObjectEditorViewModelBase<DNNAnalyticSessionModel>
    {
        private string _sourceDisplayName;
        /// <summary>
        /// Stays null until CacheDefaultSeverity gets a situation back; CachedDefaultSeverity then
        /// reads 6 in its place.
        /// </summary>
        private int? _cachedDefaultSeverity;
        /// <summary>
        /// Backing field that SetSelectedPresetInternal writes directly, bypassing the setter's
        /// IsLoadingPresets guard.
        /// </summary>
        private AnalyticPresetModel _selectedPreset;
        private ListCollectionView _analyticBehaviorsView;
        private bool _isPtzPresetsEnabled;
        /// <summary>
        /// True while a preset trigger is running; the list filter hides every behavior during that
        /// time.
        /// </summary>
        private bool _isSelectingPreset;
        /// <summary>
        /// Set only after a successful save and reported as the window's dialog result when it
        /// closes.
        /// </summary>
        private bool _changesSaved;
        /// <summary>
        /// Stops LoadPresets from running twice at once and keeps the SelectedPreset setter from
        /// moving the camera while presets are rebuilt.
        /// </summary>
        private bool _isLoadingPresets;
        private bool _isZoneDetailsExpanded = true;
        /// <summary>
        /// Placeholder with no validator or callback; OnSelectedAnalyticBehaviorChanged replaces
        /// both label models each time the selection changes.
        /// </summary>
        private InputValidationModel<string> _selectedDirectionInLabel = new InputValidationModel<string>(null, null, null);
        private InputValidationModel<string> _selectedDirectionOutLabel = new InputValidationModel<string>(null, null, null);

        /// <summary>
        /// Fixed option lists bound by the view; each array's order is the order the user sees.
        /// </summary>
        public IReadOnlyCollection<CounterAnalyticType> CounterTypes { get; } = new[]
        {
            CounterAnalyticType.None,
            CounterAnalyticType.LineAcross,
            CounterAnalyticType.LineAlongOrTurn
        };

        public IReadOnlyCollection<TimeUnit> TimeUnits { get; } = new[]
        {
            TimeUnit.Seconds,
            TimeUnit.Minutes,
            TimeUnit.Hours
        };

        public IReadOnlyCollection<RecurrenceType> Recurrences { get; } = new[]
        {
            RecurrenceType.Weekly,
            RecurrenceType.Monthly,
            RecurrenceType.None
        };

        /// <summary>
        /// Week starts on Sunday in the picker.
        /// </summary>
        public IReadOnlyCollection<DayOfWeek> DaysOfWeek { get; } = new[]
        {
            DayOfWeek.Sunday,
            DayOfWeek.Monday,
            DayOfWeek.Tuesday,
            DayOfWeek.Wednesday,
            DayOfWeek.Thursday,
            DayOfWeek.Friday,
            DayOfWeek.Saturday
        };

        public DNNAnalyticsEditorWindowViewModel(IGlobalWindowManager windowMgr,
            IClientServiceRouter clientServiceRouter,
            DeviceSettingGroupModel settingGroup,
            JumpToPopupViewModel jumpToPopupViewModel,
            IVideoHelper videoHelper, ICanConfig device)
            : base(windowMgr, clientServiceRouter, settingGroup, jumpToPopupViewModel, videoHelper, device)
        {
            // Starts false so a window closed without saving reports a false dialog result.
            _changesSaved = false;
            // Creating a preset needs PTZ mode and nothing else; managing presets also needs a
            // device web URL, and refreshing also needs no load or preset move in progress.
            CreatePresetCommand = new AsyncDelegateCommand(ExecuteCreatePresetCommand, GetIsPtzPresetsEnabled);
            ManagePresetsOnCameraCommand = new AsyncDelegateCommand(ExecuteManagePresetsOnCameraCommand, CanExecuteManagePresetsOnCameraCommand);
            RefreshPresetsCommand = new AsyncDelegateCommand(ExecuteRefreshPresetsCommand, CanExecuteRefreshPresetsCommand);

            // The six new-item commands differ only in shape and detection type, and all share
            // CanExecuteNewItemCommand, so none runs in PTZ mode while the preset list is empty.
            NewPersonInZoneCommand =
                new RelayCommand<Point?>(
                    pt => NewAnalyticBehavior(pt, ObjectShapeType.Zone, ObjectDetectionType.Human),
                    CanExecuteNewItemCommand);
            NewVehicleInZoneCommand =
                new RelayCommand<Point?>(
                    pt => NewAnalyticBehavior(pt, ObjectShapeType.Zone, ObjectDetectionType.Vehicle),
                    CanExecuteNewItemCommand);

            NewPersonWrongWayCommand =
                new RelayCommand<Point?>(
                    pt => NewAnalyticBehavior(pt, ObjectShapeType.WrongWay, ObjectDetectionType.Human),
                    CanExecuteNewItemCommand);
            NewVehicleWrongWayCommand =
                new RelayCommand<Point?>(
                    pt => NewAnalyticBehavior(pt, ObjectShapeType.WrongWay, ObjectDetectionType.Vehicle),
                    CanExecuteNewItemCommand);

            NewPersonCounterCommand =
                new RelayCommand<Point?>(pt => NewAnalyticBehavior(pt, ObjectShapeType.Counter, ObjectDetectionType.Human),
                    CanExecuteNewItemCommand);
            NewVehicleCounterCommand =
                new RelayCommand<Point?>(pt => NewAnalyticBehavior(pt, ObjectShapeType.Counter, ObjectDetectionType.Vehicle),
                    CanExecuteNewItemCommand);

            IsUnActivatedTrialLicense = false;

            // Fire-and-forget load: the constructor returns before the session exists, and the
            // bound properties fill in later through change notifications.
            Dranetia.Phoenix.Common.Extensions.TaskExtensions.RunAsync(LoadAnalyticBehaviorsInternalAsync());
        }

        public bool IsUnActivatedTrialLicense { get; set; }
        public IAsyncCommand CreatePresetCommand { get; }
        public IAsyncCommand ManagePresetsOnCameraCommand { get; }
        public IAsyncCommand RefreshPresetsCommand { get; }
        public ICommand NewPersonInZoneCommand { get; }
        public ICommand NewVehicleInZoneCommand { get; }
        public ICommand NewPersonWrongWayCommand { get; }
        public ICommand NewVehicleWrongWayCommand { get; }
        public ICommand NewPersonCounterCommand { get; }
        public ICommand NewVehicleCounterCommand { get; }

        /// <summary>
        /// Severity range for the UI is fixed at 1 to 10; sensitivity limits come from
        /// AnalyticBehaviorModel.
        /// </summary>
        public int MaxSeverity
        {
            get
            {
                return 10;
            }
        }

        public int MinSeverity
        {
            get
            {
                return 1;
            }
        }
        public int MaxSensitivity
        {
            get
            {
                return AnalyticBehaviorModel.MAX_SENSITIVITY;
            }
        }

        public int MinSensitivity
        {
            get
            {
                return AnalyticBehaviorModel.MIN_SENSITIVITY;
            }
        }

        /// <summary>
        /// Severity given to new behaviors: the cached situation severity if one was found,
        /// otherwise 6.
        /// </summary>
        private int CachedDefaultSeverity
        {
            get
            {
                return _cachedDefaultSeverity.GetValueOrDefault(6);
            }
        }

        /// <summary>
        /// Text for the base class's jump, video and delete dialogs.
        /// </summary>
        protected override string JumpFailedTitle
        {
            get
            {
                return PhoenixStrings.EditObjectInZoneJumpFailedTitle;
            }
        }

        protected override string JumpFailedMessage
        {
            get
            {
                return PhoenixStrings.EditObjectInZoneJumpFailedMessage;
            }
        }

        public override string VideoNotAvailableMessage
        {
            get
            {
                return PhoenixStrings.EditObjectInZoneVideoNotAvailable;
            }
        }

        protected override string DeleteObjectSingleMessage
        {
            get
            {
                return PhoenixStrings.DNNAnalyticsDeleteBehaviorMessage;
            }
        }

        protected override string DeleteObjectPluralMessage
        {
            get
            {
                return PhoenixStrings.DNNAnalyticsDeleteBehaviorsMessage;
            }
        }

        protected override string DeleteObjectTitle
        {
            get
            {
                return PhoenixStrings.DNNAnalyticsDeleteBehaviorsTitle;
            }
        }

        public string SourceDisplayName
        {
            get
            {
                return _sourceDisplayName;
            }
            set
            {
                Set(ref _sourceDisplayName, value);
            }
        }

        public bool IsZoneDetailsExpanded
        {
            get
            {
                return _isZoneDetailsExpanded;
            }
            set
            {
                Set(ref _isZoneDetailsExpanded, value);
            }
        }

        public AnalyticPresetModel SelectedPreset
        {
            get
            {
                return _selectedPreset;
            }
            set
            {
                // Set returns true only on an actual change. While presets are loading the camera
                // move is skipped here, because AutoSelectPreset applies its own choice through
                // SetSelectedPresetInternal.
                if (Set(ref _selectedPreset, value) && !IsLoadingPresets)
                {
                    Dranetia.Phoenix.Common.Extensions.TaskExtensions.RunAsync(OnSelectedPresetChangedAsync());
                }
            }
        }

        public ListCollectionView AnalyticBehaviorsView
        {
            get
            {
                return _analyticBehaviorsView;
            }
            set
            {
                Set(ref _analyticBehaviorsView, value);
            }
        }

        public bool IsPtzPresetsEnabled
        {
            get
            {
                return _isPtzPresetsEnabled;
            }
            set
            {
                // The list filter reads this flag, so the view is refiltered, and the refresh
                // command's availability depends on it too.
                if (Set(ref _isPtzPresetsEnabled, value))
                {
                    RefreshAnalyticBehaviorsView();
                    RefreshPresetsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public override bool AllowPlayback
        {
            get
            {
                // Playback is offered only when the device is not in PTZ preset mode.
                return !IsPtzPresetsEnabled;
            }
        }

        public bool IsSelectingPreset
        {
            get
            {
                return _isSelectingPreset;
            }
            set
            {
                // Both this flag and IsLoadingPresets feed CanExecuteRefreshPresetsCommand and
                // CanExecuteSaveSettingsCommand, so each change re-evaluates both commands.
                if (Set(ref _isSelectingPreset, value))
                {
                    RefreshPresetsCommand.RaiseCanExecuteChanged();
                    SaveSettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsLoadingPresets
        {
            get
            {
                return _isLoadingPresets;
            }
            set
            {
                if (Set(ref _isLoadingPresets, value))
                {
                    RefreshPresetsCommand.RaiseCanExecuteChanged();
                    SaveSettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public InputValidationModel<string> SelectedDirectionInLabel
        {
            get
            {
                return _selectedDirectionInLabel;
            }
            set
            {
                Set(ref _selectedDirectionInLabel, value);
            }
        }

        public InputValidationModel<string> SelectedDirectionOutLabel
        {
            get
            {
                return _selectedDirectionOutLabel;
            }
            set
            {
                Set(ref _selectedDirectionOutLabel, value);
            }
        }

        /// <summary>
        /// Load order matters: severity first because the router needs it to build the session,
        /// then the session, designer size, data source and presets, and only then the baseline
        /// clone and video.
        /// </summary>
        protected override async Task LoadAnalyticBehaviorsAsync()
        {
            try
            {
                // Drops the cached dirty result so the next check is computed against the new
                // session.
                _cachedIsDirty = null;

                int defaultSeverity = await CacheDefaultSeverity();

                // The Device View Settings Tab sets up a DNNAnalyticsSettingGroupModel that
                // we use to get the analytics config instead of retrieving it from the device.
                if (_settingGroup is DNNAnalyticsSettingGroupModel deviceViewGroup)
                {
                    // Takes the first session of the group and clones it, so edits do not touch
                    // the group's copy; the result is null if the group holds no sessions or the
                    // clone is not a DNNAnalyticSessionModel.
                    AnalyticSession = (deviceViewGroup.AnalyticSessions?.FirstOrDefault())?.Clone() as DNNAnalyticSessionModel;
                }
                else
                {
                    // Device path: the returned session is stamped with the device's id, display
                    // name and snapshot id before it becomes the current session.
                    DNNAnalyticSessionModel analyticSession = await _clientServiceRouter.GetDNNAnalyticSessionAsync(_device.ID, defaultSeverity);
                    analyticSession.DeviceId = _device.ID;
                    analyticSession.DeviceName = _device.DisplayName;
                    analyticSession.DataSourceId = _device.IDForSnapshot;
                    AnalyticSession = analyticSession;
                }

                // With no session there is nothing to edit: the baseline is cleared and presets,
                // video and selection are never set up.
                if (AnalyticSession == null)
                {
                    _originalAnalyticSession = null;
                    Log.Warn("Error retrieving AnalyticSession", "D:\\a\\1\\s\\VSA_vx_phoenix\\DrareDor\\Tabs\\ManageDevices\\DeviceSettings\\Analytics\\DNN\\DNNAnalyticsEditorWindowViewModel.cs", "LoadAnalyticBehaviorsAsync", 306);
                    return;
                }
                // Designer resolution comes from the session and is applied before video starts at
                // the same size.
                SetDesignerProperties(AnalyticSession.DesignerXResolution, AnalyticSession.DesignerYResolution);

                DataSource = await _clientServiceRouter.GetDataSource(DataSourceId);
                // Falls back to the device name when the data source is missing.
                SourceDisplayName = DataSource?.DisplayName ?? _device.DisplayName;

                // Passing true lets a successful load switch PTZ mode on, and lets a not-supported
                // reply switch the editor to single-preset mode quietly.
                await LoadPresets(true);

                // Cloned after the preset merge, so the merged preset list counts as the unchanged
                // starting state.
                _originalAnalyticSession = AnalyticSession.Clone() as DNNAnalyticSessionModel;
                UpdateSelectedItems();
                StartVideo(new Size(AnalyticSession.DesignerXResolution, AnalyticSession.DesignerYResolution));
            }
            catch (Exception ex)
            {
                // Any failure in the load logs the exception, shows the device name and an error
                // dialog, and leaves video unstarted.
                Log.WarnException(ex, "D:\\a\\1\\s\\VSA_vx_phoenix\\DrareDor\\Tabs\\ManageDevices\\DeviceSettings\\Analytics\\DNN\\DNNAnalyticsEditorWindowViewModel.cs", "LoadAnalyticBehaviorsAsync", 323);
                SourceDisplayName = _device.DisplayName;
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.DNNAnalyticsErrorLoadingTitle, PhoenixStrings.DNNAnalyticsErrorLoadingMessage);
            }
        }

        /// <summary>
        /// Rebuilds AnalyticSession.PtzPresets from the device's current presets and reselects one.
        /// The flag stays true for the whole run, including AutoSelectPreset, and the finally block
        /// always clears it.
        /// </summary>
        private async Task LoadPresets(bool setPtzPresetsEnabled = false)
        {
            // A second call while one is running simply returns, so a refresh clicked mid-load is
            // dropped.
            if (IsLoadingPresets)
            {
                return;
            }

            IsLoadingPresets = true;
            try
            {
                IList<Interfaces.Ptz.IPreset> presets = await _clientServiceRouter.GetPtzPresets(_device.ID);
                if (setPtzPresetsEnabled)
                {
                    // Only the initial load turns PTZ mode on; later refreshes leave the flag as
                    // it is.
                    IsPtzPresetsEnabled = true;
                }

                IList<AnalyticPresetModel> minimumConfidenceJunction = AnalyticSession.PtzPresets;
                // Minimum confidences already stored on the session, keyed by preset id; a
                // repeated id makes ToDictionary throw, which ends in the general catch.
                Dictionary<string, int> minimumConfidencesLookup = minimumConfidenceJunction.ToDictionary(p => p.Id, p => p.MinimumConfidence);

                AnalyticPresetModel restoreSelectedPreset = SelectedPreset;
                // Each device preset keeps its stored confidence or gets 50. Example: device has A
                // and B, session stored A=70 and C=30, giving A=70, B=50; C is dropped because the
                // device no longer has it.
                AnalyticSession.PtzPresets = presets.Select(
                    p => new AnalyticPresetModel(p.Id, p.Name, minimumConfidencesLookup.ValueOrDefault(p.Id, 50))).ToList();

                // The previous selection is captured before the list is replaced, because the
                // replacement creates new preset objects.
                await AutoSelectPreset(restoreSelectedPreset);
            }
            catch (ActionNotSupportedException exc)
            {
                // A not-supported reply on the initial load means the camera has no PTZ, which is
                // normal; on a later refresh it is shown as an error.
                if (setPtzPresetsEnabled)
                {
                    OnPresetsNotSupported();
                    Log.Debug("PTZ not supported on device " + _device.DisplayName, "D:\\a\\1\\s\\VSA_vx_phoenix\\DrareDor\\Tabs\\ManageDevices\\DeviceSettings\\Analytics\\DNN\\DNNAnalyticsEditorWindowViewModel.cs", "LoadPresets", 367);
                }
                else
                {
                    HandleLoadPresetsException(exc);
                }
            }
            catch (Exception ex)
            {
                HandleLoadPresetsException(ex);
            }
            finally
            {
                // Cleared in finally so the save and refresh commands come back even after a
                // failure.
                IsLoadingPresets = false;
            }
        }

        /// <summary>
        /// Switches to non-PTZ mode with one preset whose id is empty. Its confidence is taken from
        /// an existing empty-id entry if there is one, else 50. Selecting it does not move the
        /// camera, since OnSelectedPresetChangedAsync ignores empty ids.
        /// </summary>
        private void OnPresetsNotSupported()
        {
            IsPtzPresetsEnabled = false;

            var minimumConfidence = AnalyticSession.PtzPresets?.FirstOrDefault(p => p.Id.IsNullOrEmpty())?.MinimumConfidence;
            AnalyticSession.PtzPresets = new List<AnalyticPresetModel>{new AnalyticPresetModel("", null, minimumConfidence ?? 50)};
            SelectedPreset = AnalyticSession.PtzPresets.FirstOrDefault();
        }

        private void HandleLoadPresetsException(Exception exception)
        {
            Log.WarnException(exception, "D:\\a\\1\\s\\VSA_vx_phoenix\\DrareDor\\Tabs\\ManageDevices\\DeviceSettings\\Analytics\\DNN\\DNNAnalyticsEditorWindowViewModel.cs", "HandleLoadPresetsException", 406);
            _globalWindowManager.ShowErrorDialog(
                PhoenixStrings.AdvancedAnalyticsErrorLoadingPresetsTitle,
                PhoenixStrings.AdvancedAnalyticsErrorLoadingPresetsMessage);
        }

        /// <summary>
        /// Reads the severity of the object-in-zone situation and converts it with
        /// SerToModelSeverity. On a null result or an exception it returns 6 and leaves the cache
        /// empty, so CachedDefaultSeverity also gives 6.
        /// </summary>
        private async Task<int> CacheDefaultSeverity()
        {
            int defaultSeverity = 6;
            try
            {
                DrareDorSituationModel object_in_zone = new DrareDorSituationModel("Object In Zone", "analytic/object_in_zone", "");
                DrareDorSituationModel situationModel = await _clientServiceRouter.GetSituationAsync(object_in_zone, false);
                if (situationModel != null)
                {
                    defaultSeverity = situationModel.Severity.SerToModelSeverity();
                    _cachedDefaultSeverity = defaultSeverity;
                }
            }
            catch (Exception e)
            {
                Log.WarnException(e, "D:\\a\\1\\s\\VSA_vx_phoenix\\DrareDor\\Tabs\\ManageDevices\\DeviceSettings\\Analytics\\DNN\\DNNAnalyticsEditorWindowViewModel.cs", "CacheDefaultSeverity", 430);
            }

            return defaultSeverity;
        }

        /// <summary>
        /// Save-button handler: validates the selected zone name, closes without saving when
        /// nothing changed, and otherwise saves. It then closes the window or, with no window,
        /// resets the baseline.
        /// </summary>
        protected override async Task ExecuteSaveSettingsCommand(ICloseable window)
        {
            if (IsSaveInProgress)
            {
                return;
            }

            // Only the selected behavior's name is checked here; with nothing selected the save
            // goes straight to the dirty check.
            if (SelectedAnalyticBehavior != null)
            {
                var validationResult = IsSelectedZoneNameValid;
                if (validationResult != ZoneNameValidationResult.Valid)
                {
                    // switch to detail panel (if not there already)
                    IsZoneDetailsExpanded = true;

                    string message = null;
                    switch (validationResult)
                    {
                        case ZoneNameValidationResult.Duplicate:
                            message = string.Format(PhoenixStrings.ZoneNameValidationDuplicateFormat, SelectedZoneName?.Trim());
                            break;
                        case ZoneNameValidationResult.Required:
                            message = PhoenixStrings.ZoneNameValidationRequired;
                            break;
                        case ZoneNameValidationResult.ContainsInvalidCharacters:
                            message = PhoenixStrings.ZoneNameValidationContainsInvalidCharacters;
                            break;
                    }

                    // A result outside the three listed cases leaves message null, so no dialog
                    // appears but the save is still abandoned.
                    if (message.HasValue())
                    {
                        ConfirmationDialogViewModel dialogModel = new ConfirmationDialogViewModel(
                            title: PhoenixStrings.ValidationWarningDialogTitle,
                            message: message);

                        _globalWindowManager.ShowConfirmationDialog(dialogModel);
                    }

                    return;
                }
            }

            if (!GetIsDirty())
            {
                // DialogResult true keeps OnWindowClosing from asking about unsaved changes, while
                // the window itself gets false because nothing was saved.
                DialogResult = true;
                SetDialogResult(window, false);
                window?.Close();
                return;
            }

            if (await SaveAsync(window as IHaveDesigner))
            {
                _changesSaved = true;
                if (window != null)
                {
                    DialogResult = true;
                    SetDialogResult(window, true);
                    window.Close();
                }
                else
                {
                    _originalAnalyticSession = AnalyticSession?.Clone() as DNNAnalyticSessionModel;
                    _cachedIsDirty = null;
                    SaveSettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Sends the session to the router and shows any failure dialog itself, returning true only
        /// when the router reports no errors. A save already in progress makes it return false at
        /// once.
        /// </summary>
        public async Task<bool> SaveAsync(IHaveDesigner designer = null)
        {
            bool isSuccess = false;
            if (IsSaveInProgress)
            {
                return isSuccess;
            }

            IList<AnalyticsErrorMessage> errors = new List<AnalyticsErrorMessage>();

            IsSaveInProgress = true;
            try
            {
                if (AnalyticSession.AnalyticBehaviors != null)
                {
                    // Behaviors with invalid shapes block the save. Those behaviors become the
                    // only selected ones and the designer gets focus so the user can see them.
                    var invalidPolygons = AnalyticSession.AnalyticBehaviors.OfType<ObjectDetectionItemModel>().Where(ab => !ab.IsValidShape).ToList();
                    if (invalidPolygons?.Count > 0)
                    {
                        _globalWindowManager.ShowErrorDialog(PhoenixStrings.DNNAnalyticsConfigSaveFailedTitle, PhoenixStrings.ObjectInZoneCannotSaveInvalidPolygons);
                        AnalyticSession.AnalyticBehaviors.ForEach(ab => ab.IsSelected = invalidPolygons.Contains(ab));
                        designer?.FocusDesigner();
                        // Returning here still runs the finally block, so IsSaveInProgress is
                        // cleared.
                        return false;
                    }
                }

                // The session stores the designer resolution in effect at save time, next to the
                // behavior coordinates.
                AnalyticSession.DesignerXResolution = DesignerXResolution;
                AnalyticSession.DesignerYResolution = DesignerYResolution;
                errors = await _clientServiceRouter.SaveDNNAnalyticSessionAsync(AnalyticSession);
                isSuccess = !errors.Any();
            }
            catch (Exception e)
            {
                // An exception is only logged, and the save counts as failed because isSuccess
                // stays false.
                Log.DebugException(e, "D:\\a\\1\\s\\VSA_vx_phoenix\\DrareDor\\Tabs\\ManageDevices\\DeviceSettings\\Analytics\\DNN\\DNNAnalyticsEditorWindowViewModel.cs", "SaveAsync", 533);
            }
            finally
            {
                IsSaveInProgress = false;
            }

            if (isSuccess)
            {
                DialogResult = true;
            }
            else if (errors.Any(e => e.Type == AnalyticErrorMessageType.Unknown))
            {
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.DNNAnalyticsConfigSaveFailedTitle, PhoenixStrings.DNNAnalyticsSavingConfigFailed);
            }
            else
            {
                BulletedListConfirmationDialogViewModel dialogModel =
                    new BulletedListConfirmationDialogViewModel(
                        PhoenixStrings.DNNAnalyticsConfigSaveFailedTitle,
                        PhoenixStrings.DNNAnalyticsConfigSaveFailedMessage,
                        ConvertToErrorStrings(errors),
                        new DialogButtonDefault())
                    {
                        FooterText = PhoenixStrings.DNNAnalyticsConfigFailedFooter
                    };
                _globalWindowManager.ShowBulletedListConfirmationDialog(dialogModel, null);
            }

            return isSuccess;
        }

        /// <summary>
        /// Turns each router error into one display line, in order, with the named item wrapped in
        /// bold tags for the dialog. A blank Name picks the non-PTZ wording where that variant
        /// exists. Any type without a case here throws ArgumentOutOfRangeException.
        /// </summary>
        private static string[] ConvertToErrorStrings(IEnumerable<AnalyticsErrorMessage> errors)
        {
            IList<string> exceptionMessages = new List<string>();
            foreach (AnalyticsErrorMessage error in errors)
            {
                switch (error.Type)
                {
                    case AnalyticErrorMessageType.SaveFailed:
                        exceptionMessages.Add(PhoenixStrings.DNNAnalyticsSavingConfigFailed);
                        break;
                    case AnalyticErrorMessageType.Forbidden:
                        {
                            string finalMessage = error.Name.IsNullOrWhitespace() ?
                                PhoenixStrings.DNNAnalyticsNonPtzCameraCreateConfigPermissionFailed :
                                string.Format(PhoenixStrings.DNNAnalyticsCreatePermissionFailed, $"<b>{error.Name}</b>");
                            exceptionMessages.Add(finalMessage);
                            break;
                        }
                    case AnalyticErrorMessageType.DeleteForbidden:
                        {
                            string finalMessage = error.Name.IsNullOrWhitespace() ?
                                PhoenixStrings.DNNAnalyticsNonPtzCameraDeletingConfigFailed :
                                string.Format(PhoenixStrings.DNNAnalyticsDeletingConfigFailedWithName, $"<b>{error.Name}</b>");
                            exceptionMessages.Add(finalMessage);
                            break;
                        }
                    // NotEnoughProfiles reuses the create-permission text, and NotFound or
                    // InvalidRequest reuse the delete text, always with the name and no blank-name
                    // variant.
                    case AnalyticErrorMessageType.NotEnoughProfiles:
                        exceptionMessages.Add(string.Format(PhoenixStrings.DNNAnalyticsCreatePermissionFailed, $"<b>{error.Name}</b>"));
                        break;
                    case AnalyticErrorMessageType.NotFound:
                    case AnalyticErrorMessageType.InvalidRequest:
                        exceptionMessages.Add(string.Format(PhoenixStrings.DNNAnalyticsDeletingConfigFailedWithName, $"<b>{error.Name}</b>"));
                        break;
                    case AnalyticErrorMessageType.WriteProfileFailed:
                        {
                            string finalMessage = error.Name.IsNullOrWhitespace() ?
                                PhoenixStrings.DNNAnalyticsNonPtzCameraPatchingConfigFailed :
                                string.Format(PhoenixStrings.DNNAnalyticsSavingConfigFailedWithName, $"<b>{error.Name}</b>");

                            exceptionMessages.Add(finalMessage);
                        }
                        break;
                    // Preset association conflicts are shown with the named save-failure text.
                    case AnalyticErrorMessageType.ConflictingAssociatedPresetIds:
                    case AnalyticErrorMessageType.UnknownAssociatedPresetId:
                        exceptionMessages.Add(string.Format(PhoenixStrings.DNNAnalyticsSavingConfigFailedWithName, $"<b>{error.Name}</b>"));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return exceptionMessages.ToArray();
        }

        /// <summary>
        /// Rebuilds the list view each time a session is set: grouped by AnalyticGroupType, sorted
        /// by group then by name, and filtered by the current preset.
        /// </summary>
        protected override void OnAnalyticSessionSet()
        {
            base.OnAnalyticSessionSet();

            if (AnalyticBehaviors != null)
            {
                AnalyticBehaviorsView = new ListCollectionView(AnalyticBehaviors as System.Collections.IList);
                AnalyticBehaviorsView.GroupDescriptions.Add(new PropertyGroupDescription("AnalyticGroupType"));
                // The group sort key comes first so groups appear in a stable order, with names
                // sorted inside each group.
                AnalyticBehaviorsView.SortDescriptions.Add(new SortDescription("AnalyticGroupType", ListSortDirection.Ascending));
                AnalyticBehaviorsView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                AnalyticBehaviorsView.Filter = AnalyticBehaviorsViewFilter;
            }
            else
            {
                AnalyticBehaviorsView = null;
            }
        }

        /// <summary>
        /// Hides everything while the camera moves to a preset. In PTZ mode it shows only behaviors
        /// whose AssociatedPresetId matches the selected preset's id, and none when no preset id is
        /// selected. Outside PTZ mode every behavior model passes. Example: preset "2" selected,
        /// behaviors tied to "1" and "2", only the second is shown.
        /// </summary>
        private bool AnalyticBehaviorsViewFilter(object obj)
        {
            if (IsSelectingPreset)
            {
                return false;  // Hide everything when selecting a preset
            }

            string selectedPresetId = SelectedPreset?.Id;
            if (obj is AnalyticBehaviorModel ab)
            {
                if (IsPtzPresetsEnabled)
                {
                    if (selectedPresetId.IsNullOrEmpty())
                    {
                        return false;
                    }
                    if (selectedPresetId.IsDifferent(ab.AssociatedPresetId))
                    {
                        return false;
                    }
                }
                return true;
            }
           
            return false;
        }

        /// <summary>
        /// Keeps the current selection if it is still visible after filtering. The selection is
        /// cleared whenever the old selection was filtered out, whether or not the view still
        /// has other items.
        /// </summary>
        private void RefreshAnalyticBehaviorsView()
        {
            // The selection is read before Refresh, which may drop it from the view.
            var previousSelectedBehavior = SelectedAnalyticBehavior;
            if (AnalyticBehaviorsView != null)
            {
                AnalyticBehaviorsView.Refresh();
                if (AnalyticBehaviorsView.Contains(previousSelectedBehavior))
                {
                    return;
                }
                if (previousSelectedBehavior == null)
                {
                    return;
                }
                SelectedAnalyticBehavior = null;
            }
        }

        /// <summary>
        /// Picks the preset with the same id as the previous selection, else the first preset, else
        /// null when not in PTZ mode or the list is empty. Each return leads into the finally
        /// block, which applies the choice.
        /// </summary>
        private async Task AutoSelectPreset(AnalyticPresetModel previouslySelectedPreset)
        {
            AnalyticPresetModel selectedPreset = null;
            try
            {
                if (IsPtzPresetsEnabled)
                {
                    if (previouslySelectedPreset != null)
                    {
                        // Matched by id because the list was rebuilt with new objects, so a
                        // reference comparison would never find it.
                        var prevPreset = AnalyticSession.PtzPresets.FirstOrDefault(p => string.Equals(p.Id, previouslySelectedPreset.Id));
                        if (prevPreset != null) // try to get the current preset for the device
                        {
                            selectedPreset = prevPreset;
                            return;
                        }
                    }

                    var firstPreset = AnalyticSession.PtzPresets.FirstOrDefault();
                    if (firstPreset != null) // try to get the current preset for the device
                    {
                        selectedPreset = firstPreset;
                        return;
                    }
                }

                // fallback to just pretending the device is non-ptz
                selectedPreset = null;
            }
            finally
            {
                await SetSelectedPresetInternal(selectedPreset);
            }
        }

        /// <summary>
        /// Bypasses the public setter so the camera move runs even while IsLoadingPresets is true.
        /// It compares references, so an equal-id object from a rebuilt list still counts as a
        /// change and the camera is moved to that preset again.
        /// </summary>
        private async Task SetSelectedPresetInternal(AnalyticPresetModel preset)
        {
            if (!ReferenceEquals(_selectedPreset, preset))
            {
                _selectedPreset = preset;
                NotifyPropertyChanged(nameof(SelectedPreset));
                await OnSelectedPresetChangedAsync();
            }
        }

        protected override bool CanExecuteNewItemCommand(Point? arg)
        {
            if (!base.CanExecuteNewItemCommand(arg))
            {
                return false;
            }

            // In PTZ mode a new behavior must be tied to a preset, so none can be added until the
            // device has one.
            if (IsPtzPresetsEnabled && AnalyticSession.PtzPresets.Count == 0)
            {
                return false;
            }

            return true;
        }

        private bool CanExecuteManagePresetsOnCameraCommand()
        {
            return IsPtzPresetsEnabled && _device.WebUrl.HasValue();
        }

        private bool CanExecuteRefreshPresetsCommand()
        {
            return IsPtzPresetsEnabled && !IsLoading && !IsLoadingPresets && !IsSelectingPreset;
        }

        /// <summary>
        /// used for binding to CanExecute of CreatePresetCommand
        /// </summary>
        private bool GetIsPtzPresetsEnabled()
        {
            return IsPtzPresetsEnabled;
        }

        private async Task ExecuteManagePresetsOnCameraCommand()
        {
            // Builds the camera's preset page from its web URL, adding a slash only when missing:
            // "x" and "x/" both become "x/ui/motion/presets.htm".
            string uiUrl = _device.WebUrl;
            if (!uiUrl.EndsWith("/"))
            {
                uiUrl += "/";
            }
            uiUrl += "ui/motion/presets.htm";

            var managePresetsResult = _globalWindowManager.ShowConfirmationDialog(
                new ManagePresetsConfirmationDialogViewModel(_globalWindowManager, uiUrl));

            // The preset list is reloaded only when the dialog returns true; false or null leaves
            // it as is.
            if (managePresetsResult == true)
            {
                await LoadPresets();
            }
        }

        private async Task ExecuteCreatePresetCommand()
        {
            // Asks the device to create a preset, reloading the list on success and showing an
            // error dialog when the router returns false.
            if (await _clientServiceRouter.CreatePtzPreset(_device.ID))
            {
                await LoadPresets();
            }
            else
            {
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.AdvancedAnalyticsCreatePresetFailedTitle, PhoenixStrings.AdvancedAnalyticsCreatePresetFailedMessage);
            }
        }

        private Task ExecuteRefreshPresetsCommand()
        {
            return LoadPresets();
        }

        /// <summary>
        /// Asks about unsaved changes unless a save or an unchanged close already set DialogResult
        /// to true. It then passes whether a save succeeded on to the window, even when the close
        /// is cancelled.
        /// </summary>
        public override void OnWindowClosing(Window window, CancelEventArgs e)
        {
            base.OnWindowClosing(window, e);

            if (GetIsDirty())
            {
                if (DialogResult == null || DialogResult == false)
                {
                    bool doSave = false;
                    // Save is detected through its command setting doSave, not through the
                    // returned value; GetValueOrDefault turns a missing result into false.
                    var result = _globalWindowManager.ShowConfirmationDialog(
                            new ConfirmationDialogViewModel(
                                PhoenixStrings.SaveChangesLabel,
                                PhoenixStrings.SavedChangesConfirmationMessage,
                                preferredWidth: 400.0,
                                new DialogButtonCancel(),
                                new DialogButtonModel(PhoenixStrings.DiscardButton),
                                new DialogButtonDefault(PhoenixStrings.SaveButton, new RelayCommand(() => doSave = true)))).GetValueOrDefault();

                    if (doSave)
                    {
                        // Save cancels this close and runs the save command on the window. A
                        // successful save closes the window itself with DialogResult true, so this
                        // prompt does not appear again.
                        e.Cancel = true;
                        SaveSettingsCommand.ExecuteIfCan(window);
                    }
                    else if (!result)
                    {
                        e.Cancel = true;
                    }
                }
            }

            SetDialogResult(window as ICloseable, _changesSaved);
        }

        private void SetDialogResult(ICloseable window, bool dialogResult)
        {
            // Nothing to set when the save ran without a window.
            if (window == null)
            {
                return;
            }

            try
            {
                window.DialogResult = dialogResult;
            }
            catch
            {
                // Exception is thrown if window is not shown.
                // Ignore it.
            }
        }

        /// <summary>
        /// Moves the camera to the newly selected preset, then refilters the list and refreshes the
        /// snapshot. A null preset or one with an empty id returns at once: a null Id check gives
        /// null, which is not false, and an empty one gives true.
        /// </summary>
        private async Task OnSelectedPresetChangedAsync()
        {
            if (SelectedPreset?.Id.IsNullOrEmpty() != false)
            {
                return;
            }

            // Hides every behavior and disables save and refresh while the camera moves.
            IsSelectingPreset = true;
            try
            {
                if (await TriggerPtzPreset())
                {
                    // Needed to filter the analytics, but doesn't do
                    // the full reset (setting SelectedAnalyticsBehavior to null)
                    AnalyticBehaviorsView?.Refresh();

                    await Task.Delay(1000);

                    // refresh displayed snapshot, too.
                    await _videoHelper.RefreshSnapshotAsync();
                }
            }
            finally
            {
                // Cleared in finally, even after a failed trigger, before the full refresh, which
                // also clears a selection the new preset filtered out.
                IsSelectingPreset = false;
                RefreshAnalyticBehaviorsView();
            }
        }

        private async Task<bool> TriggerPtzPreset()
        {
            // Outside PTZ mode, or with no preset selected, nothing is sent and the result is
            // false.
            if (IsPtzPresetsEnabled && SelectedPreset != null)
            {
                bool triggerResult = await _clientServiceRouter.TriggerPtzPreset(_device.ID, SelectedPreset.Id);
                if (!triggerResult)
                {
                    _globalWindowManager.ShowErrorDialog(PhoenixStrings.TriggerPtzPresetWarningTitle, PhoenixStrings.TriggerPtzPresetWarningMessage);
                }

                return triggerResult;
            }

            return false;
        }

        protected override ZoneNameValidationResult GetIsSelectedZoneNameValid(string name)
        {
            // The base checks run first and their result wins; a double quote is the only extra
            // rule added here.
            ZoneNameValidationResult retVal = base.GetIsSelectedZoneNameValid(name);
            if (retVal != ZoneNameValidationResult.Valid)
            {
                return retVal;
            }

            if (name.Contains("\""))   // these cause problems.
            {
                return ZoneNameValidationResult.ContainsInvalidCharacters;
            }

            return ZoneNameValidationResult.Valid;
        }

        protected override void OnIsLoadingChanged()
        {
            base.OnIsLoadingChanged();

            // The refresh command also depends on IsLoading, so its availability is re-evaluated
            // whenever IsLoading changes.
            RefreshPresetsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Adds blocks to the base rule: no save while presets load or the camera moves, and none
        /// while a LineAcross counter is selected with an invalid in or out label.
        /// </summary>
        protected override bool CanExecuteSaveSettingsCommand(ICloseable window)
        {
            if (!base.CanExecuteSaveSettingsCommand(window))
            {
                return false;
            }

            if (IsLoadingPresets || IsSelectingPreset)
            {
                return false;
            }
            if (SelectedAnalyticBehavior is CounterAnalyticBehaviorModel counterAnalytic &&
                counterAnalytic.CounterType == CounterAnalyticType.LineAcross)
            {
                if (!SelectedDirectionInLabel.IsValid || !SelectedDirectionOutLabel.IsValid)
                {
                    return false;
                }
            }

            return true;
        }

        protected override void OnSelectedAnalyticBehaviorChanged()
        {
            base.OnSelectedAnalyticBehaviorChanged();

            CounterAnalyticBehaviorModel selectedCounter = SelectedAnalyticBehavior as CounterAnalyticBehaviorModel;
            // New label models are built for each selection, seeded from the counter's labels or
            // null for other behavior types. Each is wired to the validator and to the write-back
            // callback.
            SelectedDirectionInLabel = new InputValidationModel<string>(selectedCounter?.DirectionInLabel, ValidateSelectedDirectionLabel, OnSelectedDirectionLabelChanged);
            SelectedDirectionOutLabel = new InputValidationModel<string>(selectedCounter?.DirectionOutLabel, ValidateSelectedDirectionLabel, OnSelectedDirectionLabelChanged);
        }

        /// <summary>
        /// Writes a valid label back to the selected counter; the reference check tells which of
        /// the two models raised the change. Save availability is re-evaluated in every case,
        /// including invalid input.
        /// </summary>
        private void OnSelectedDirectionLabelChanged(InputValidationModel<string> inputValidationModel)
        {
            try
            {
                if (!(SelectedAnalyticBehavior is CounterAnalyticBehaviorModel counterBehavior))
                {
                    return;
                }

                if (inputValidationModel.IsValid)
                {
                    if (ReferenceEquals(inputValidationModel, SelectedDirectionInLabel))
                    {
                        counterBehavior.DirectionInLabel = inputValidationModel.Input;
                    }
                    else
                    {
                        counterBehavior.DirectionOutLabel = inputValidationModel.Input;
                    }
                }
            }
            finally
            {
                SaveSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        private bool ValidateSelectedDirectionLabel(InputValidationModel<string> inputValidationModel)
        {
            // Labels always pass for non-counter behaviors; for a counter they must have a value.
            return !(SelectedAnalyticBehavior is CounterAnalyticBehaviorModel) || inputValidationModel.Input.HasValue();
        }

        /// <summary>
        /// Builds a default shape around the cursor, scaled to designer units. squareSize is a
        /// half-width, so a zone is a square with sides twice that length and a counter is a
        /// horizontal line of the same length. Example: ScaleFactor 2 and cursor (200,100) give
        /// centre (100,50) and half-width 25, so the square runs from (75,25) to (125,75) and the
        /// counter line from (75,50) to (125,50).
        /// </summary>
        protected override AnalyticBehaviorModel NewAnalyticBehaviorModel(Point cursorPoint, ObjectShapeType shapeType, ObjectDetectionType objectDetectionType)
        {
            const double squareSize = 50;
            double adjustedSquareSize = squareSize / ScaleFactor;
            Point adjustedCursorPoint = new Point(cursorPoint.X / ScaleFactor, cursorPoint.Y / ScaleFactor);
            IList<Point> points = new List<Point>();

            //create a rectangle if not counter
            if (shapeType != ObjectShapeType.Counter)
            {
                points.Add(OffsetPoint(adjustedCursorPoint, -adjustedSquareSize, -adjustedSquareSize));    //top left
                points.Add(OffsetPoint(adjustedCursorPoint, adjustedSquareSize, -adjustedSquareSize));     //top right
                points.Add(OffsetPoint(adjustedCursorPoint, adjustedSquareSize, adjustedSquareSize));      //bottom right
                points.Add(OffsetPoint(adjustedCursorPoint, -adjustedSquareSize, adjustedSquareSize));     //bottom left
            } //for a counter, draw a line instead (two points that form a line)
            else
            {
                points.Add(OffsetPoint(adjustedCursorPoint, -adjustedSquareSize, 0));         //left middle
                points.Add(OffsetPoint(adjustedCursorPoint, adjustedSquareSize, 0));          //right middle
            }

            points = EnsureFullyOnDesigner(points);

            switch (shapeType)
            {
                case ObjectShapeType.Zone:
                    // New behaviors use the cached default severity without an override, and in
                    // PTZ mode they are tied to the selected preset so the list filter shows them.
                    AnalyticBehaviorModel zone = new ZoneAnalyticBehaviorModel(points, objectDetectionType, ScaleFactor)
                    {
                        Name = PhoenixStrings.ObjectInZoneNewZoneName,
                        OverrideDefaultSeverity = false,
                        Severity = CachedDefaultSeverity,
                        AssociatedPresetId = IsPtzPresetsEnabled && SelectedPreset != null ? SelectedPreset.Id : null
                    };

                    // The default name is made unique against the names already in the session.
                    zone.Name = zone.Name.GetUniqueName(AnalyticBehaviors?.Select(ab => ab.Name).ToList());
                    return zone;
                case ObjectShapeType.WrongWay:
                    AnalyticBehaviorModel wrongWay = new WrongWayAnalyticBehaviorModel(points, objectDetectionType, ScaleFactor)
                    {
                        Name = PhoenixStrings.WrongWayNewZoneName,
                        OverrideDefaultSeverity = false,
                        Severity = CachedDefaultSeverity,
                        AssociatedPresetId = IsPtzPresetsEnabled && SelectedPreset != null ? SelectedPreset.Id : null
                    };

                    wrongWay.Name = wrongWay.Name.GetUniqueName(AnalyticBehaviors?.Select(ab => ab.Name).ToList());
                    return wrongWay;
                case ObjectShapeType.Counter:
                    AnalyticBehaviorModel counter = new CounterAnalyticBehaviorModel(points.ToList(), objectDetectionType, ScaleFactor)
                    {
                        Name = PhoenixStrings.CounterNewZoneName,
                        OverrideDefaultSeverity = false,
                        Severity = CachedDefaultSeverity,
                        AssociatedPresetId = IsPtzPresetsEnabled && SelectedPreset != null ? SelectedPreset.Id : null
                    };

                    counter.Name = counter.Name.GetUniqueName(AnalyticBehaviors?.Select(ab => ab.Name).ToList());
                    return counter;
                default:
                    // Any other shape type throws NotSupportedException.
                    throw new NotSupportedException(shapeType.ToString());
            }
        }
    }
}
