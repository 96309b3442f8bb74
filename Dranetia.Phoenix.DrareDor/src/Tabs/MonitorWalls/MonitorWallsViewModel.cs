/*
 * Backs a WPF tab that lists monitor walls and lets the user add, edit and delete them, and lay
 * them out by dragging monitors onto a wall. Commands built in the constructor drive each
 * operation. Loading fills a keyed list shown through a name-sorted collection view. Selecting a
 * wall starts a permission lookup and a delayed reset of edit state, and editing works on
 * ActiveEditMonitorWall until save or cancel clears it. The mode and progress flags feed the Can*
 * properties, and each flag change re-raises them so bindings refresh. Saving validates the wall,
 * calls add (for new walls) and then edit on the client service, and replaces the list entry with
 * a freshly fetched copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using TaskUtils = Dranetia.Phoenix.DrareDor.Utils.TaskUtils;

namespace Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls
{
    public class MonitorWallsViewModel : TabViewModelBase, IMonitorWallDropTarget
    {
        /// <summary>
        /// Shows the confirmation and error dialogs used by every prompt in this view model.
        /// </summary>
        private readonly IGlobalWindowManager _windowMgr;
        /// <summary>
        /// Client service used for loading, permission lookups, add, edit, delete and refetching
        /// single walls.
        /// </summary>
        private readonly ISerenityClientService _serenityClient;
        /// <summary>
        /// Site manager that supplies the tab visibility permission and the selected site's manage
        /// permission, which gates the load command.
        /// </summary>
        private readonly ISiteListManager _siteManager;
        private readonly IAppEnvironment _appEnvironment;

        private MonitorWallModel _selectedMonitorWall;
        /// <summary>
        /// Wall being edited or created; when it is non-null the view is in edit mode (see
        /// SetActiveEditMonitorWall).
        /// </summary>
        private MonitorWallModel _activeEditMonitorWall;
        /// <summary>
        /// Clone of the wall as it was when editing began; null while creating a new wall or when
        /// nothing is being edited.
        /// </summary>
        private MonitorWallModel _originalEditMonitorWall;
        private bool _isLoadingInProgress;
        /// <summary>
        /// Walls keyed by Id, so Find and Remove work by the wall's Id; the sorted view in
        /// MonitorWallsCollection wraps this list.
        /// </summary>
        private readonly ObservableKeyedList<string, MonitorWallModel> _monitorWallList = new ObservableKeyedList<string, MonitorWallModel>(monitorWall => monitorWall.Id);
        private ICollectionView _monitorWallsView;
        private bool _isEditMode;
        private bool _isUpdateMonitorWallInProgress;
        /// <summary>
        /// Delays the selection follow-up in OnSelectedMonitorWallChanged, using the 50 ms interval
        /// set in the constructor.
        /// </summary>
        private readonly IActionDelayer _updateSelectedMonitorWallDelayer;
        private bool _hasMonitorWall;
        private bool _isSaveMonitorWallInProgress;
        /// <summary>
        /// Permission flags start false, so add, edit and delete stay disabled until the
        /// asynchronous lookups in OnActivated and SetMonitorWallsEditAndDeletePermissions fill
        /// them in.
        /// </summary>
        private bool _hasAddMonitorWallPermission = false;
        private bool _hasEditMonitorWallPermission = false;
        private bool _hasDeleteMonitorWallPermission = false;


        public MonitorWallsViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serenityClient, ISiteListManager siteManager,
            ISchedulerFactory schedulerFactory, IAppEnvironment appEnvironment)
            : base(siteManager)
        {
            _windowMgr = windowMgr;
            _serenityClient = serenityClient;
            _siteManager = siteManager;
            _appEnvironment = appEnvironment;

            // Loading is allowed only when the selected site grants the manage-monitor-walls
            // permission; the other commands have no guard or use their own CanExecute methods.
            LoadAvailableMonitorWallsCommand = new AsyncDelegateCommand(ExecuteLoadAvailableMonitorWallsCommand,
                CanExecuteLoadAvailableMonitorWallsCommand);
            AddMonitorWallCommand = new AsyncDelegateCommand(ExecuteAddMonitorWallCommand);
            DeleteMonitorWallCommand = new AsyncDelegateCommand<MonitorWallModel>(ExecuteDeleteMonitorWallCommand);
            EditMonitorWallCommand = new AsyncDelegateCommand<MonitorWallModel>(ExecuteEditMonitorWallCommand);
            MonitorWallsListPreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(ExecuteMonitorWallsListPreviewKeyDownCommand);
            SaveMonitorWallCommand = new AsyncDelegateCommand(ExecuteSaveMonitorWallCommand, CanExecuteSaveMonitorWallCommand);
            CancelMonitorWallCommand = new AsyncDelegateCommand(ExecuteCancelMonitorWallCommand);

            DeleteMonitorPositionsCommand = new RelayCommand(ExecuteDeleteMonitorPositionsCommand, CanExecuteDeleteMonitorPositionsCommand);

            DeleteMonitorPositionCommand = new RelayCommand<MonitorPositionModel>(ExecuteDeleteMonitorPositionCommand, CanExecuteDeleteMonitorPositionCommand);
            // Selection changes are funnelled through this delayer, so the edit-state reset in
            // OnSelectedMonitorWallChanged runs after a 50 ms delay rather than inside the setter.
            _updateSelectedMonitorWallDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(50), false, true);
        }

        internal override async void OnActivated()
        {
            try
            {
                base.OnActivated();
                // The load is started without awaiting it, so the add-permission lookup below runs
                // while the list is still loading.
                LoadAvailableMonitorWalls().RunAsync();
                _hasAddMonitorWallPermission = await _serenityClient.CanAddMonitorWallAsync();
                // CanAddMonitorWall is computed from the flag, so it must be re-raised by hand
                // after the flag changes.
                NotifyPropertyChanged(nameof(CanAddMonitorWall));
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Called before leaving the tab's current context. Outside edit mode it returns true. In
        /// edit mode it asks to save only when the wall is new or counted as dirty. If the user
        /// chooses Save, it starts the save in the background and returns false; otherwise it
        /// returns true. Edit mode is switched off in both cases.
        /// </summary>
        internal override bool HandleUnsavedChanges()
        {
            bool cancelSiteChange = true;

            if (IsEditMode)
            {
                bool hasUnsavedChanges = SaveMonitorWallChangesIfNeeded();
                cancelSiteChange = !hasUnsavedChanges;
                if (hasUnsavedChanges)
                {
                    // The save is fired and not awaited, so IsEditMode is cleared below before the
                    // save finishes.
                    ExecuteSaveMonitorWallCommand().RunAsync();
                }

                IsEditMode = false;
            }

            return cancelSiteChange;
        }

        /// <summary>
        /// Awaited form of the unsaved-changes check: after the optional prompt it leaves edit
        /// mode, then either awaits the save or awaits the cancel, which drops the active edit
        /// wall.
        /// </summary>
        private async Task HandleUnsavedChangesAsync()
        {
            if (IsEditMode)
            {
                bool save = SaveMonitorWallChangesIfNeeded();
                IsEditMode = false;

                if (save)
                {
                    await ExecuteSaveMonitorWallCommand();
                }
                else
                {
                    await ExecuteCancelMonitorWallCommand();
                }
            }
        }

        public IAsyncCommand LoadAvailableMonitorWallsCommand { get; private set; }
        public RelayCommand<KeyEventArgs> MonitorWallsListPreviewKeyDownCommand { get; private set; }
        public IAsyncCommand AddMonitorWallCommand { get; private set; }
        public IAsyncCommand DeleteMonitorWallCommand { get; private set; }
        public IAsyncCommand EditMonitorWallCommand { get; private set; }
        public IAsyncCommand SaveMonitorWallCommand { get; private set; }
        public IAsyncCommand CancelMonitorWallCommand { get; private set; }
        public ICommand DeleteMonitorPositionsCommand { get; }
        public ICommand DeleteMonitorPositionCommand { get; }


        /// <summary>
        /// The tab is shown only when the site manager reports the view permission for monitor
        /// walls.
        /// </summary>
        public override bool ShowTab => _siteManager.HasMonitorWallsTabViewPermission;

        public bool IsEditMode
        {
            get { return _isEditMode; }
            set
            {
                if (Set(ref _isEditMode, value))
                {
                    // Add, edit and delete availability all depend on edit mode, so their Can*
                    // properties are re-raised whenever it flips.
                    SelectedMonitorWallNotifyPropertyChanged();
                }
            }
        }

        public MonitorWallModel ActiveEditMonitorWall
        {
            get { return _activeEditMonitorWall; }
            set
            {
                if (Set(ref _activeEditMonitorWall, value))
                {
                    // IsNew is derived from the active edit wall's Id, so bindings on it must be
                    // told when the wall changes.
                    NotifyPropertyChanged("IsNew");
                }
            }
        }

        public MonitorWallModel SelectedMonitorWall
        {
            get { return _selectedMonitorWall; }
            set
            {
                if (Set(ref _selectedMonitorWall, value))
                {
                    // The permission lookup is started but not awaited; CanUpdateMonitorWall and
                    // CanDeleteMonitorWall read stale flags until it finishes and re-raises them.
                    SetMonitorWallsEditAndDeletePermissions().RunAsync();
                    OnSelectedMonitorWallChanged();
                }
            }
        }

        /// <summary>
        /// Refetches the selected wall by Id and takes CanEdit and CanDelete from the server copy.
        /// A null selection or a null result from the service leaves both flags false.
        /// </summary>
        private async Task SetMonitorWallsEditAndDeletePermissions()
        {
            if (SelectedMonitorWall == null)
            {
                _hasEditMonitorWallPermission = _hasDeleteMonitorWallPermission = false;
            }
            else
            {
                var monitorWall = await _serenityClient.GetMonitorWallByIdAsync(SelectedMonitorWall.Id);
                _hasEditMonitorWallPermission = monitorWall?.CanEdit ?? false;
                _hasDeleteMonitorWallPermission = monitorWall?.CanDelete ?? false;
            }

            SelectedMonitorWallNotifyPropertyChanged();
        }

        private void OnSelectedMonitorWallChanged()
        {
            // When the delayed action runs, it records whether anything is selected and drops any
            // wall being edited, which also leaves edit mode.
            _updateSelectedMonitorWallDelayer.Execute(() =>
            {
                HasMonitorWall = SelectedMonitorWall != null;
                SetActiveEditMonitorWall(null);
            });
        }

        /// <summary>
        /// Single entry point for starting or ending an edit. An existing wall is cloned into
        /// _originalEditMonitorWall; a new wall or null clears it. IsEditMode is set last, from
        /// whether a wall was passed, so the Can* properties refresh with the new state.
        /// </summary>
        private void SetActiveEditMonitorWall(MonitorWallModel monitorWall, bool isNew = false)
        {
            ActiveEditMonitorWall = monitorWall;

            if (monitorWall == null || isNew)
                _originalEditMonitorWall = null;
            else if (!isNew)
                _originalEditMonitorWall = monitorWall.Clone();

            IsEditMode = monitorWall != null;
        }

        public bool HasMonitorWall
        {
            get { return _hasMonitorWall; }
            set { Set(ref _hasMonitorWall, value); }
        }
        
        /// <summary>
        /// IsLoadingList combines this flag with the update flag, so it is re-raised whenever this
        /// one changes.
        /// </summary>
        public bool IsLoadingInProgress
        {
            get { return _isLoadingInProgress; }
            set
            {
                if (Set(ref _isLoadingInProgress, value))
                {
                    NotifyPropertyChanged("IsLoadingList");
                }
            }
        }

        /// <summary>
        /// The list can be selected only while no save and no delete is running.
        /// </summary>
        public bool CanSelectMonitorWall
        {
            get { return !IsSaveMonitorWallInProgress && !IsUpdateMonitorWallInProgress; }
        }

        public bool CanUpdateMonitorWall
        {
            // Editing needs a selection, no edit or delete already running, and the CanEdit flag
            // from the last permission lookup.
            get { return !IsEditMode && SelectedMonitorWall != null && !IsUpdateMonitorWallInProgress && _hasEditMonitorWallPermission; }
        }

        public bool CanAddMonitorWall
        {
            get { return !IsEditMode && !IsUpdateMonitorWallInProgress && _hasAddMonitorWallPermission; }
        }

        public bool CanDeleteMonitorWall
        {
            get { return !IsEditMode && SelectedMonitorWall != null && !IsUpdateMonitorWallInProgress && _hasDeleteMonitorWallPermission; }
        }

        public bool IsUpdateMonitorWallInProgress
        {
            get { return _isUpdateMonitorWallInProgress; }
            set
            {
                // A running delete shows in IsLoadingList and disables the Can* properties, so
                // both are re-raised.
                if (Set(ref _isUpdateMonitorWallInProgress, value))
                {
                    NotifyPropertyChanged("IsLoadingList");
                    SelectedMonitorWallNotifyPropertyChanged();
                }
            }
        }

        public bool IsLoadingList
        {
            get { return IsLoadingInProgress || IsUpdateMonitorWallInProgress; }
        }

        /// <summary>
        /// Built lazily on first access and then reused. The ListCollectionView's CustomSort orders
        /// the walls by Name through the case-insensitive comparer; CurrentItem of this view is
        /// what SetSelectedMonitorWall and the Home, End and Delete keys work on.
        /// </summary>
        public ICollectionView MonitorWallsCollection
        {
            get
            {
                if (_monitorWallsView == null)
                {
                    _monitorWallsView = new ListCollectionView(_monitorWallList)
                    {
                        CustomSort = new CaseInsensitiveListViewComparer {SortBy = nameof(MonitorWallModel.Name)}
                    };
                }

                return _monitorWallsView;
            }
        }
        
        public bool IsSaveMonitorWallInProgress
        {
            get { return _isSaveMonitorWallInProgress; }
            set
            {
                if (Set(ref _isSaveMonitorWallInProgress, value))
                {
                    SelectedMonitorWallNotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Empties the list and resets selection, edit state and HasMonitorWall together, so that
        /// no reference to a removed wall is left behind.
        /// </summary>
        public void ClearMonitorWalls()
        {
            _monitorWallList.Clear();
            SelectedMonitorWall = null;

            SetActiveEditMonitorWall(null);
            HasMonitorWall = false;
            NotifyPropertyChanged("MonitorWallsCollection");
        }

        /// <summary>
        /// Reloads the whole list from the service. It returns without loading when WaitOnCondition
        /// (given 5000, 50 and the IsLoadingList check) yields false. On success it clears the
        /// list, adds every fetched wall and selects the current or first item. On failure it logs
        /// and shows an error dialog and leaves the list as it was.
        /// </summary>
        public async Task LoadAvailableMonitorWalls()
        {
            bool canLoad = await TaskUtils.WaitOnCondition(5000, 50, () => IsLoadingList);
            if (!canLoad)
                return;

            // Set before the fetch so that IsLoadingList reports true for the whole load; the
            // finally block clears it even on failure.
            IsLoadingInProgress = true;

            try
            {
                var monitorWalls = await _serenityClient.GetMonitorWallsAsync();
                ClearMonitorWalls();
                _monitorWallList.AddRange(monitorWalls);
                SetSelectedMonitorWall();
            }
            catch (Exception ex)
            {
                Log.Error("Failed to load MonitorWalls ", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.VxMonitorWallsLoadFailedErrorMessage);
            }
            finally
            {
                IsLoadingInProgress = false;
            }
        }

        /// <returns><c>true</c> if the user selected 'Save' otherwise <c>false</c></returns>
        private bool PromptToSaveMonitorWallChanges(string monitorWallName)
        {
            // The cancel-style button is labelled "do not save" and the default button "save";
            // only the default button yields true. Closing the dialog any other way gives null,
            // which is treated like "do not save".
            bool? result = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                PhoenixStrings.SaveMonitorWallConfirmationHeader,
                string.Format(PhoenixStrings.SaveMonitorWallConfirmationDescriptionLine1, $"<b>{monitorWallName}</b>") +
                Environment.NewLine + PhoenixStrings.SaveMonitorWallConfirmationDescriptionLine2,
                new DialogButtonCancel(PhoenixStrings.DoNotSaveMonitorWallChangesButtonText),
                new DialogButtonDefault(PhoenixStrings.SaveMonitorWallChangesButtonText)
            )
            { DialogWidth = 450 });
            //Modal Dialog To Save Changes
            if (result != true)
            {
                return false; //Exit Edit Mode Don't Save Changes
            }
            return true;
        }

        /// <summary>
        /// Prompts the user to save any MonitorWall changes
        /// </summary>
        /// <returns>true if the user chose to save the changes.</returns>
        private bool SaveMonitorWallChangesIfNeeded()
        {
            // Returns false without prompting when nothing is being edited, or when the edit wall
            // is neither new nor dirty.
            bool result = false;

            if (ActiveEditMonitorWall != null)
            {
                if (IsNew || IsMonitorWallDirty())
                {
                    result = PromptToSaveMonitorWallChanges(ActiveEditMonitorWall.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// IsMonitorWallDirty checks to see if the user has made changes to the monitorWall
        /// </summary>
        /// <returns>true if a change was made in Edit mode.</returns>
        private bool IsMonitorWallDirty()
        {
            // With an edit wall present, this returns true whether or not a snapshot exists, so
            // any open edit is treated as changed and leads to the save prompt.
            if (ActiveEditMonitorWall == null)
                return false;

            if (_originalEditMonitorWall == null)
                return true;

            return true;
        }

        /// <summary>
        /// True when the edit wall's Id passes IsNullOrEmpty, i.e. it has not been stored yet;
        /// false when nothing is being edited.
        /// </summary>
        public bool IsNew => ActiveEditMonitorWall?.Id.IsNullOrEmpty() ?? false;


        private Task ExecuteAddMonitorWallCommand()
        {
            // Starts editing a blank wall with no snapshot; its empty Id makes IsNew true, which
            // routes the save through AddMonitorWall.
            SetActiveEditMonitorWall(new MonitorWallModel(), isNew: true);
            return Task.CompletedTask;
        }

        private async Task ExecuteDeleteMonitorWallCommand(MonitorWallModel monitorWall)
        {
            if (monitorWall == null)
                return;

            // The cancel button is the default one, so confirming needs an explicit click on
            // Delete.
            bool? confirmation = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    string.Format(PhoenixStrings.DeleteMonitorWallConfirmationHeader, monitorWall.Name),
                    PhoenixStrings.DeleteMonitorWallConfirmationDescription,
                    new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                    new DialogButtonModel(PhoenixStrings.DeleteButtonText))
            { DialogWidth = 450 });

            if (confirmation != true)
                return;

            try
            {
                // Marks a delete as running, which disables the Can* properties and shows the list
                // as loading until the finally block clears it.
                IsUpdateMonitorWallInProgress = true;
                var result = await _serenityClient.DeleteMonitorWall(monitorWall.Name, monitorWall.Id);
                // The wall is removed locally only when the service reports DELETED; any other
                // response, or an exception, leaves the list unchanged and shows the same error
                // dialog.
                if (result == DeleteMonitorWallResponseType.DELETED)
                {
                    _monitorWallList.Remove(monitorWall);
                    NotifyPropertyChanged("MonitorWallsCollection");
                }
                else
                {
                    Log.Error("Failed to delete Monitor Wall");
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.VxMonitorWallDeleteFailedErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to delete Monitor Wall:", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.VxMonitorWallDeleteFailedErrorMessage);
            }
            finally
            {
                IsUpdateMonitorWallInProgress = false;
            }
        }

        private async Task ExecuteEditMonitorWallCommand(MonitorWallModel monitorWall)
        {
            // Edits a fresh copy fetched from the service rather than the list item itself; if the
            // fetch returns null, edit mode is not entered.
            var foundMonitorWall = await _serenityClient.GetMonitorWallAsync(monitorWall.Id);
            if (foundMonitorWall != null)
                SetActiveEditMonitorWall(foundMonitorWall);
        }

        /// <summary>
        /// Keyboard handling for the list: Delete runs the delete command on the view's current
        /// item, and Home and End move the current item to the first or last wall. Handled is set
        /// only for these three keys, so other keys reach the list as usual.
        /// </summary>
        private void ExecuteMonitorWallsListPreviewKeyDownCommand(KeyEventArgs eventArg)
        {
            try
            {
                if (eventArg.Key == Key.Delete)
                {
                    DeleteMonitorWallCommand.Execute(MonitorWallsCollection.CurrentItem);
                    eventArg.Handled = true;
                }
                else if (eventArg.Key == Key.Home)
                {
                    MonitorWallsCollection.MoveCurrentToFirst();
                    eventArg.Handled = true;
                }
                else if (eventArg.Key == Key.End)
                {
                    MonitorWallsCollection.MoveCurrentToLast();
                    eventArg.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in executing preview key operations", ex);
            }
        }

        /// <summary>
        /// Used after loading (no Id) and after saving (with the saved wall's Id). With an Id, the
        /// view's current item moves to the wall found under that key. If there is still no current
        /// item, the first wall becomes current. The current item is then copied into
        /// SelectedMonitorWall, which triggers the permission lookup and the edit-state reset.
        /// </summary>
        private void SetSelectedMonitorWall(string monitorWallId = null)
        {
            if (!string.IsNullOrWhiteSpace(monitorWallId))
                //Set selector & info panel to the newly added monitorWall (if called from CreateMonitorWall)
                MonitorWallsCollection.MoveCurrentTo(_monitorWallList.Find(monitorWallId));


            // Highlight the first item in the list
            if (MonitorWallsCollection.CurrentItem == null)
                MonitorWallsCollection.MoveCurrentToFirst();

            // Show the info panel of the highlighted item (or the item created above)
            if (MonitorWallsCollection.CurrentItem != null)
                SelectedMonitorWall = MonitorWallsCollection.CurrentItem as MonitorWallModel;

            NotifyPropertyChanged("MonitorWallsCollection");
        }

        /// <summary>
        /// Raises change notices for all four Can* properties; used whenever a flag they read
        /// changes.
        /// </summary>
        private void SelectedMonitorWallNotifyPropertyChanged()
        {
            NotifyPropertyChanged("CanSelectMonitorWall");
            NotifyPropertyChanged("CanUpdateMonitorWall");
            NotifyPropertyChanged("CanAddMonitorWall");
            NotifyPropertyChanged("CanDeleteMonitorWall");
        }

        private bool CanExecuteLoadAvailableMonitorWallsCommand()
        {
            return _siteManager.SelectedSite?.HasManageMonitorWallsPermission ?? false;
        }

        private async Task ExecuteLoadAvailableMonitorWallsCommand()
        {
            await LoadAvailableMonitorWalls();
        }

        /// <summary>
        /// Save runs in this order: duplicate-monitor check, at-least-one-monitor check, add for a
        /// new wall, edit for every wall, refetch, then replacement in the list. Each early return
        /// before the final line keeps ActiveEditMonitorWall set, so the user stays in edit mode
        /// with the edits intact.
        /// </summary>
        private async Task ExecuteSaveMonitorWallCommand()
        {
            var monitorWall = ActiveEditMonitorWall;
            if (monitorWall == null) return;
            // If any monitor name repeats on the wall, the repeats are listed in a dialog and
            // nothing is sent to the service.
            var duplicateNames = monitorWall.GetDuplicateMonitorNames();
            if (duplicateNames.Count > 0)
            {
                _windowMgr.ShowBulletedListConfirmationDialog(new BulletedListConfirmationDialogViewModel(
                    PhoenixStrings.DuplicateMonitorsOnWallTitle, PhoenixStrings.DuplicateMonitorsOnWallLabel,
                    duplicateNames.ToArray()));
                return;
            }

            // A wall whose positions all lack a monitor, or that has no positions at all, is
            // rejected before any call to the service.
            if (!monitorWall.Positions.Any(mp => mp.Monitor != null))
            {
                _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    PhoenixStrings.MonitorWallNoValidMonitorsTitle, PhoenixStrings.MonitorWallNoValidMonitorsLabel));
                return;
            }

            IsSaveMonitorWallInProgress = true;

            try
            {
                // IsNew is captured once here, because later steps change the wall and IsNew must
                // reflect its state before the add.
                var isNewMonitorWall = IsNew;

                var success = true;
                if (isNewMonitorWall)
                {
                    // A new wall with no name gets a unique default name built from the names
                    // already in the list.
                    if (!monitorWall.Name.HasValue())
                    {
                        monitorWall.Name = AutoGenerateMonitorWallName();
                    }

                    success = await _serenityClient.AddMonitorWall(monitorWall) == AddMonitorWallResponseType.ADDED;
                    if (!success)
                    {
                        _windowMgr.ShowErrorDialog(PhoenixStrings.ErrorLabel, PhoenixStrings.MonitorWallSavedFailedLabel);
                        return;
                    }
                }

                if (success)
                {
                    // Edit is called for new walls too, right after a successful add; a false
                    // result shows the save-failed dialog and leaves edit mode on.
                    if (!await _serenityClient.EditMonitorWall(monitorWall))
                    {
                        _windowMgr.ShowErrorDialog(PhoenixStrings.ErrorLabel, PhoenixStrings.MonitorWallSavedFailedLabel);
                        return;
                    }

                    // The stored copy is refetched so the list shows server state; if the refetch
                    // returns null, the local edited object is added instead.
                    var newMonitorWall = await _serenityClient.GetMonitorWallAsync(monitorWall.Id);
                    if (!isNewMonitorWall)
                    {
                        var currentMonitorWall = _monitorWallList.Find(monitorWall.Id);
                        //Remove Current monitorWall
                        if (currentMonitorWall != null)
                        {
                            // The selection is cleared before the old entry is removed, so the
                            // selection never points at a wall that has left the list.
                            SelectedMonitorWall = null;
                            _monitorWallList.Remove(currentMonitorWall);
                        }
                    }

                    _monitorWallList.Add(newMonitorWall ?? monitorWall);
                    // Reselects by Id, which moves the view's current item to the saved wall and
                    // opens its info panel.
                    SetSelectedMonitorWall(newMonitorWall?.Id ?? monitorWall.Id);
                }

                // Leaving edit mode happens only after a complete save, or when success is false
                // without an early return.
                SetActiveEditMonitorWall(null);
            }
            finally
            {
                // The in-progress flag is cleared on every path, including the early returns
                // above, because they sit inside the try.
                IsSaveMonitorWallInProgress = false;
            }
        }

        /// <summary>
        /// Tries the default name first, then adds numbered suffixes until one is free. For
        /// example, with default name D and the list holding D and D (1): D is taken, so D (1) is
        /// tried; that is taken too, so D (2) is tried; it is free and is returned. At most 99
        /// suffixes are tried, and the last candidate is returned without a further check.
        /// </summary>
        private string AutoGenerateMonitorWallName()
        {
            var allNames = _monitorWallList.Select(m => m.Name).ToList();
            string defaultName = PhoenixStrings.NewMonitorWallName;
            string currentName = defaultName;
            for (int count = 1; count < 100; count++)
            {
                if (!allNames.Contains(currentName)) break;
                currentName = $"{defaultName} ({count})";
            }

            return currentName;
        }

        /// <summary>
        /// Cancelling drops the active edit wall and its snapshot; the list entry was never
        /// modified, because editing works on a fetched copy or a new object.
        /// </summary>
        private Task ExecuteCancelMonitorWallCommand()
        {
            SetActiveEditMonitorWall(null);
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Save stays available while any wall is being edited; the checks on content happen inside
        /// the save itself.
        /// </summary>
        private bool CanExecuteSaveMonitorWallCommand()
        {
            return ActiveEditMonitorWall != null;
        }
        
        /// <summary>
        /// Enabled when the edit wall has any positions at all, even if none of them is selected;
        /// the delete then removes only the selected ones.
        /// </summary>
        private bool CanExecuteDeleteMonitorPositionsCommand()
        {
            return IsEditMode && (ActiveEditMonitorWall?.Positions?.Any() ?? false);
        }

        private void ExecuteDeleteMonitorPositionsCommand()
        {
            var positions = ActiveEditMonitorWall.Positions;
            // ToList takes a snapshot of the selected positions first, so that removing them does
            // not change the sequence being enumerated.
            foreach (var selectedPosition in positions.Where(mwl => mwl.IsSelected).ToList())
            {
                positions.Remove(selectedPosition);
            }
        }

        /// <summary>
        /// A position can be deleted only in edit mode and only if it belongs to the wall being
        /// edited.
        /// </summary>
        private bool CanExecuteDeleteMonitorPositionCommand(MonitorPositionModel position) =>
            IsEditMode && position != null && ActiveEditMonitorWall?.Positions?.Contains(position) == true;

        private void ExecuteDeleteMonitorPositionCommand(MonitorPositionModel position)
        {
            ActiveEditMonitorWall.Positions.Remove(position);
        }

        /// <summary>
        /// Matches positions by monitor Id using string.Equals, so the same monitor placed more
        /// than once yields several results.
        /// </summary>
        private IEnumerable<MonitorPositionModel> FindMonitorPositions(MonitorModel monitor)
        {
            return ActiveEditMonitorWall.Positions
                .Where(mp => string.Equals(mp.MonitorId, monitor.Id));
        }

        /// <summary>
        /// Deselects every position on the wall; Drop calls it before adding a new position so that
        /// only the newly dropped monitor ends up selected.
        /// </summary>
        private void ClearMonitorSelection(IList<MonitorPositionModel> positions)
        {
            foreach (var selectedPosition in positions.Where(p => p.IsSelected))
            {
                selectedPosition.IsSelected = false;
            }
        }

        #region Drag Drop

        /// <summary>
        /// Only MonitorModel data is accepted as a move shown with the edit-mode adorner; for any
        /// other data the drop effects are left as they were.
        /// </summary>
        public void DragOver(GongSolutions.Wpf.DragDrop.IDropInfo dropInfo)
        {
            if (dropInfo.Data is MonitorModel)
            {
                dropInfo.Effects = DragDropEffects.Move;
                dropInfo.DropTargetAdorner = typeof(DropTargetEditModeAdorner);
            }
        }

        /// <summary>
        /// Places a dragged monitor on the wall. If the monitor is already on the wall, the user
        /// must confirm, and then all of its current positions are removed. If it was dropped on an
        /// existing position, that position is replaced by one for the new monitor with the same
        /// bounds. Otherwise a new position is added at the drop point.
        /// </summary>
        public void Drop(GongSolutions.Wpf.DragDrop.IDropInfo dropInfo, Point translatedDropPosition)
        {
            var positions = ActiveEditMonitorWall.Positions;
            if (positions == null)
                return;

            if (dropInfo.Data is MonitorModel monitor)
            {
                // ToList runs the lazy query now, so removing these positions below does not
                // disturb its enumeration.
                var existingMonitorPositions = FindMonitorPositions(monitor).ToList();
                if (existingMonitorPositions.Count > 0)
                {
                    if (_windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                            PhoenixStrings.AlreadyExistsLabel,
                            string.Format(PhoenixStrings.MonitorAlreadyExistsOnWallConfirmation, monitor.DisplayCaption),
                            new DialogButtonCancel(), new DialogButtonDefault())) == true)
                    {
                        existingMonitorPositions.ForEach(mp => positions.Remove(mp));
                    }
                    else
                    {
                        return;
                    }
                }

                var position = dropInfo.TargetItem as MonitorPositionModel;
                if (position != default)
                {
                    // The target position is removed and rebuilt with the same Left, Top, Width
                    // and Height, so the new monitor takes over the slot's exact place and size.
                    positions.Remove(position);
                    ClearMonitorSelection(positions);
                    positions.Add(new MonitorPositionModel(monitor)
                    {
                        Left = position.Left,
                        Top = position.Top,
                        Width = position.Width,
                        Height = position.Height,
                        IsSelected = true
                    });
                    // Focus returns to the drop target, so keyboard commands such as Delete act on
                    // the wall right after the drop.
                    dropInfo.VisualTarget?.Focus();
                }
                else
                {
                    ClearMonitorSelection(positions);
                    // Convert.ToInt32 rounds the drop point to the nearest integer, and halves go
                    // to the even neighbour; for example X = 120.6 becomes Left = 121 and X = 10.5
                    // becomes Left = 10. Width and Height are left at the model's defaults.
                    positions.Add(new MonitorPositionModel(monitor)
                    {
                        Left = Convert.ToInt32(translatedDropPosition.X),
                        Top = Convert.ToInt32(translatedDropPosition.Y),
                        IsSelected = true
                    });
                    dropInfo.VisualTarget?.Focus();
                }
            }
        }

        #endregion
    }
}
