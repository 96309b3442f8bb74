/*
 * Backs a WPF schedules page with three linked sections: a list of schedules fetched from the
 * Serenity client and sorted by name, the data sources of the selected schedule, and that
 * schedule's triggers. SelectedSchedule is the state the sections share. Loading the list selects
 * its first item, and property observers on that selection refetch the sources and rebuild the
 * AllTriggers collection. Commands open dialogs through the window manager. After a successful
 * add, edit or delete, they reload from the client and reselect an item by name, id or position. A
 * change of the site manager's SelectedSite reruns the whole load sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    /// <summary>
    /// The constructor calls the three *Ctor methods, which create the commands and register the
    /// SelectedSchedule observers, so they must run before the view binds to any command.
    /// </summary>
    class SchedulesViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Backing store for SchedulesCollection. It is cleared and refilled in place on each load,
        /// so the view built over it keeps pointing at the same list.
        /// </summary>
        private readonly ObservableCollection<DrareDorScheduleModel> _scheduleList = new ObservableCollection<DrareDorScheduleModel>();

        private ICollectionView _scheduleView;
        private bool _isSchedulesEmpty;
        private DrareDorScheduleModel _selectedSchedule;
        /// <summary>
        /// Starts false, so AddTriggerCommand stays disabled until a SelectedSchedule change or a
        /// trigger refresh recomputes it through CanAddTrigger.
        /// </summary>
        private bool _canAddNewTrigger;
        public DrareDorScheduleTriggerModel _selectedTrigger;
        /// <summary>
        /// Observer whose SelectedSchedule handler rebuilds the trigger list. It is separate from
        /// _sourcePropertyObserver, which refetches sources for the same change.
        /// </summary>
        PropertyObserver<SchedulesViewModel> _propertyObserver;
        private readonly ISerenityClientService _serenityClient;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISiteListManager _siteManager;
        /// <summary>
        /// Created only when the injected manager is a SiteListManager. With any other
        /// implementation, site changes do not trigger a reload.
        /// </summary>
        PropertyObserver<ISiteListManager> _siteManagerPropertyObserver;
        private PropertyObserver<SchedulesViewModel> _sourcePropertyObserver;
        /// <summary>
        /// Backing field for IsLoadingInProgress, which is true only while SourcesLoaded is
        /// running.
        /// </summary>
        bool _isLoadingInProgress;

        #region Constructors

        public SchedulesViewModel(ISerenityClientService serenityClient, IGlobalWindowManager windowManager, ISiteListManager siteManager)
        {
            _serenityClient = serenityClient;
            _windowMgr = windowManager;
            _siteManager = siteManager;

            if (_siteManager != null)
            {
                if (_siteManagerPropertyObserver != null)
                {
                    _siteManagerPropertyObserver.UnregisterHandler(x => x.SelectedSite);
                }

                if (_siteManager is SiteListManager)
                {
                    // Every SelectedSite change reruns the full load through Reload, which
                    // refetches the schedules and resets the selection to the first one.
                    _siteManagerPropertyObserver = new PropertyObserver<ISiteListManager>(_siteManager)
                        .RegisterHandler(x => x.SelectedSite, x =>
                        {
                            Reload();
                        });

                }

            }


            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadedCommand);
            
            // Main Page/Recording Groups Constructor
            RecordingGroupsCtor();
            // Manage Source(s) sub-page constructor
            SourcesCtor();
            // Schedule Trigger(s) sub-page constructor
            SchedulesTriggersCtor();
        }

        #endregion

        #region Commands
        /// <summary>
        /// Gets the LoadedCommand for the schedules page
        /// </summary>
        public AsyncDelegateCommand LoadedCommand { get; private set; }

        /// <summary>
        /// Order matters here. RecordingGroupsLoaded fills the list and sets SelectedSchedule,
        /// which SourcesLoaded then reads. SchedulesTriggersLoaded does no work, because triggers
        /// are loaded by the SelectedSchedule observer instead.
        /// </summary>
        private async Task ExecuteLoadedCommand()
        {
            await RecordingGroupsLoaded();
            await SourcesLoaded();
            await SchedulesTriggersLoaded();
        }

        /// <summary>
        /// Reload the schedules data
        /// </summary>
        private async void Reload()
        {

            // Trigger the load command manually.
            try
            {
                // Reload is async void and is called from an observer callback, so any failure in
                // the load chain is caught and logged here rather than escaping to the caller.
                await ExecuteLoadedCommand();
            }
            catch (Exception err)
            {
                Log.Error("Failed to reload schedules", err);
            }
        }
        #endregion

        public ICommand EditSchedulesSourceCommand { get; private set; }
        // Property to indicate when loading is in progress
        public bool IsLoadingInProgress
        {
            get => _isLoadingInProgress;
            set => Set(ref _isLoadingInProgress, value);
        }

        #region Main Schedule Page
        public IAsyncCommand LoadAvailableSchedulesCommand { get; private set; }

        public ICommand AddNewScheduleCommand { get; private set; }

        public ICommand UpdateScheduleCommand { get; private set; }
        public System.Windows.Input.ICommand DeleteScheduleCommand { get; private set; }
        public ICollectionView SchedulesCollection
        {
            get
            {
                // The view is built on first access, and later calls return the same instance, so
                // sort descriptions added to it stay across loads.
                if (_scheduleView == null)
                {
                    _scheduleView = (ICollectionView)new ListCollectionView(_scheduleList);
                }

                return _scheduleView;
            }
        }

        public DrareDorScheduleModel SelectedSchedule
        {
            get { return _selectedSchedule; }
            // Setting a different schedule drives the SelectedSchedule observers registered in
            // SourcesCtor and SchedulesTriggersCtor.
            set { Set(ref _selectedSchedule, value); }
        }

        public bool IsSchedulesEmpty
        {
            get => _isSchedulesEmpty;
            private set => Set(ref _isSchedulesEmpty, value);
        }

        public void RecordingGroupsCtor()
        {
            AddNewScheduleCommand = new RelayCommand(ExecuteAddNewScheduleCommand, CanExecuteAddNewScheduleCommand);
            DeleteScheduleCommand = new RelayCommand<DrareDorScheduleModel>(ExecuteDeleteScheduleCommand, CanExecuteDeleteScheduleCommand);
            UpdateScheduleCommand = new RelayCommand<DrareDorScheduleModel>(ExecuteUpdateScheduleCommand, CanExecuteUpdateScheduleCommand);
        }

        public async Task RecordingGroupsLoaded()
        {
            await LoadAvailableSchedules();
        }

        private async Task LoadAvailableSchedules()
        {
            // Does nothing when no client was injected, leaving the list and the selection as they
            // were.
            if (_serenityClient != null)
            {
                // The list is cleared before the fetch is awaited, so it shows empty while
                // GetSchedulesAsync runs. If that call throws, the list stays empty and the
                // exception goes to the caller.
                _scheduleList.Clear();
                foreach (var schedule in await _serenityClient.GetSchedulesAsync())
                {
                    _scheduleList.Add(schedule);
                }

                IsSchedulesEmpty = _scheduleList == null || _scheduleList.Count == 0;
                ApplySortingToSchedule();
                // After sorting, the current item is the alphabetically first name, e.g. "Day"
                // before "Night". That item becomes SelectedSchedule, replacing any previous
                // selection and firing the source and trigger observers.
                SchedulesCollection.MoveCurrentToFirst();
                SelectedSchedule = SchedulesCollection?.CurrentItem as DrareDorScheduleModel;
            }
        }

        /// <summary>
        /// Determines whether this instance can [can execute add new Schedule command].
        /// </summary>
        private bool CanExecuteAddNewScheduleCommand()
        {
            return true;
        }

        /// <summary>
        /// Executes the add new schedule command.
        /// </summary>
        private async void ExecuteAddNewScheduleCommand()
        {
            try
            {
                // ShowAddScheduleWindow returns its result directly, so the reload below runs only
                // after the dialog has produced a result.
                var result = _windowMgr.ShowAddScheduleWindow();
                if (result.AddScheduleResponseType == AddScheduleResponseType.Success)
                {
                    await LoadAvailableSchedules();
                    // The reload selected the first schedule, so the new one is looked up by Name
                    // and selected instead. If no name matches, the first schedule stays selected.
                    var addedSchedule = _scheduleList
                    ?.Where(schedule => schedule.Name.Equals(result.Name))
                    .FirstOrDefault();

                    if (addedSchedule != null)
                    {
                        SelectedSchedule = addedSchedule;
                    }
                }
            }
            catch (Exception err)
            {
                // This should not happen, but log in the event it does.
                Dranetia.Phoenix.Common.Logging.Log.Error("Failed to add Schedule", err);
            }
        }

        private bool CanExecuteUpdateScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            // Both the selection and the command parameter must be non-null. The parameter, not
            // SelectedSchedule, is what gets edited.
            return SelectedSchedule != null && scheduleModel != null;
        }

        private async void ExecuteUpdateScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            try
            {
                var result = _windowMgr.ShowEditScheduleWindow(scheduleModel);

                if (result == UpdateScheduleResponseType.UPDATED)
                {
                    await LoadAvailableSchedules();
                    // Reselects the edited schedule by Id, because the reload moved the selection
                    // to the first item. If that Id is no longer present, SelectedSchedule becomes
                    // null.
                    SelectedSchedule = _scheduleList
                        .Where(i => i.Id == scheduleModel.Id)
                        .FirstOrDefault();

                }
            }
            catch (Exception err)
            {
                // This should not happen, but log in the event it does.
                Dranetia.Phoenix.Common.Logging.Log.Error("Failed to update Schedule", err);
            }
        }

        private bool CanExecuteDeleteScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            return SelectedSchedule != null && scheduleModel != null;
        }

        private async void ExecuteDeleteScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            // Show dialog asking to confirm delete
            if (scheduleModel == null)
            {
                return;
            }

            bool? result = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(String.Format(Resources.DrareDorStrings.DeleteUserConfirmationHeader, scheduleModel.Name),
                String.Format(Resources.DrareDorStrings.DeleteUserConfirmationDescription, scheduleModel.Name),
                new DialogButtonModel(PhoenixStrings.OkButton),
                new DialogButtonDefaultCancel(PhoenixStrings.CancelButton))
            {
                IsFooterLineVisible = true,
                IsHeaderLineVisible = true
            });

            // Delete schedule unless the user declined.
            if (result != false)
            {
                try
                {
                    // A null dialog result also reaches this point, since only an explicit false
                    // cancels. Any response other than SUCCESS, and any exception, is logged and
                    // shown as the same error dialog, and the list is left unchanged.
                    var deleteResult = await _serenityClient.DeleteSchedule(scheduleModel.Name, scheduleModel.Id);
                    if (deleteResult == DeleteScheduleResponseType.SUCCESS)
                    {
                        // The reload selects the first remaining schedule, because the deleted one
                        // is gone.
                        await LoadAvailableSchedules();
                    }
                    else
                    {
                        Log.Error($"Failed to delete schedule with Id {scheduleModel.Id}");
                        _windowMgr.ShowErrorDialog(Resources.DrareDorStrings.FailedDialogTitle, Resources.DrareDorStrings.DeleteScheduleFailedErrorMessage);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error($"Failed to delete schedule with Id {scheduleModel.Id}", ex);
                    _windowMgr.ShowErrorDialog(Resources.DrareDorStrings.FailedDialogTitle, Resources.DrareDorStrings.DeleteScheduleFailedErrorMessage);
                }
            }
        }

        private void ApplySortingToSchedule()
        {
            // Adds an ascending Name sort to the shared view. It is called on every load, so the
            // display order does not depend on the order the client returns.
            SchedulesCollection.SortDescriptions.Add(new SortDescription(nameof(DrareDorScheduleModel.Name), ListSortDirection.Ascending));
        }


        #endregion

        #region Manage Sources

        public void SourcesCtor()
        {
            EditSchedulesSourceCommand = new RelayCommand(ExecuteEditSchedulesSourceCommand, CanExecuteEditSchedulesSourceCommand);
            // Each new SelectedSchedule refetches its sources. The async lambda is
            // fire-and-forget, so errors are caught and logged inside it.
            _sourcePropertyObserver = new PropertyObserver<SchedulesViewModel>(this);
            _sourcePropertyObserver.RegisterHandler(vm => vm.SelectedSchedule, async (vm) =>
            {
                try
                {
                    await SourcesLoaded();
                }
                catch (Exception err)
                {
                    Log.Error("Failed to load schedule sources", err);
                }
            });
        }

        public async Task SourcesLoaded()
        {
            // The flag is cleared when the fetch ends, even if GetScheduleDataSources throws.
            IsLoadingInProgress = true;
            try
            {
                // With no selection nothing is fetched, but the flag is still set and cleared.
                // Missing name, id or site system id are passed as empty strings, and the fetched
                // sources are stored on the selected model itself.
                if (SelectedSchedule != null)
                {
                    SelectedSchedule.Sources = await _serenityClient.GetScheduleDataSources(SelectedSchedule?.Name ?? string.Empty, SelectedSchedule?.Id ?? string.Empty, _siteManager.SelectedSite?.SystemId ?? string.Empty);
                }
            }
            finally
            {
                IsLoadingInProgress = false;
            }
        }

        private bool CanExecuteEditSchedulesSourceCommand()
        {
            return SelectedSchedule != null;
        }

        private async void ExecuteEditSchedulesSourceCommand()
        {
            try
            {
                // Any result other than FAILED is treated as a change that needs a refresh.
                var result = _windowMgr.ShowEditScheduleSourcesWindow(SelectedSchedule);

                if (result != UpdateScheduleSourceResponseType.FAILED)
                {
                    // The schedule is refetched and copied into the existing SelectedSchedule with
                    // Update, so the SelectedSchedule reference is unchanged and the observers are
                    // not relied on. For that reason, sources are refetched explicitly next.
                    var updatedSchedule = await _serenityClient.GetScheduleAsync(SelectedSchedule.Name, SelectedSchedule.Id);
                    SelectedSchedule.Update(updatedSchedule);
                    await SourcesLoaded();
                }

            }
            catch (Exception err)
            {
                // This should not happen, but log in the event it does.
                Log.Error("Failed to edit schedule sources", err);
            }
        }
        #endregion


        #region Manage Triggers

        /// <summary>
        /// Defines a line / an event to show in the DataGrid (the triggers for the selected schedule)
        /// </summary>
        public ObservableCollection<DrareDorScheduleTriggerModel> AllTriggers
        {
            get;
            private set;
        }

        public RelayCommand UpdateTriggerCommand { get; private set; }

        public RelayCommand AddTriggerCommand { get; private set; }

        public RelayCommand DeleteTriggerCommand
        {
            get;
            private set;
        }

        public RelayCommand DeleteKeyCommand
        {
            get;
            private set;
        }

        public RelayCommand<System.Windows.Controls.SelectionChangedEventArgs> TriggersChangedCommand { get; private set; }
        public bool CanAddNewTrigger
        {
            get => _canAddNewTrigger;
            set => Set(ref _canAddNewTrigger, value);
        }

        public DrareDorScheduleTriggerModel SelectedTrigger
        {
            get => _selectedTrigger;
            set => Set(ref _selectedTrigger, value);
        }


        public void SchedulesTriggersCtor()
        {
            // Initialize the trigger collection
            AllTriggers = new ObservableCollection<DrareDorScheduleTriggerModel>();

            // Initialize commands (add / update / etc.)
            UpdateTriggerCommand = new RelayCommand(ExecuteUpdateTriggerCommand, CanExecuteUpdateTriggerCommand);
            // Enablement comes from the cached CanAddNewTrigger value. That value is recomputed on
            // selection changes and trigger refreshes, not on each CanExecute query.
            AddTriggerCommand = new RelayCommand(ExecuteAddTriggerCommand, CanExecuteAddTriggerCommand);
            // Delete is enabled only while a trigger is selected; DeleteKeyCommand below applies
            // the same test.
            DeleteTriggerCommand = new RelayCommand(ExecuteDeleteTriggerCommand,
                () => SelectedTrigger != null);
            TriggersChangedCommand = new RelayCommand<System.Windows.Controls.SelectionChangedEventArgs>(ExecuteTriggersChangedCommand);

            DeleteKeyCommand = new RelayCommand(ExecuteDeleteKeyCommand, () => SelectedTrigger != null);

            // Configure event and data change notification
            AllTriggers.CollectionChanged += (_, __) => TriggersChanged();
            // On each SelectedSchedule change, NoTriggersMsg is re-read because it embeds the
            // schedule name. The triggers are rebuilt, the first trigger (or null) is selected,
            // and add availability is recomputed. With no schedule the list is empty and
            // CanAddTrigger returns true.
            _propertyObserver = new PropertyObserver<SchedulesViewModel>(this)
                .RegisterHandler(vm => vm.SelectedSchedule, (vm) =>
            {
                NotifyPropertyChanged("NoTriggersMsg");
                LoadTriggers();
                SelectedTrigger = AllTriggers.FirstOrDefault();
                CanAddNewTrigger = CanAddTrigger();
            });
        }

        public string NoTriggersMsg
        {
            get
            {
                // With no selection, the name argument is null, which String.Format renders as
                // empty text.
                return String.Format(Resources.DrareDorStrings.NoSchedulesOrTriggers, SelectedSchedule?.Name);
            }
        }
        public bool HasTriggers
        {
            get
            {
                // Has no backing field; TriggersChanged raises its change notification whenever
                // AllTriggers changes, so bindings re-read the count.
                return AllTriggers.Count > 0;
            }
        }

        public Task SchedulesTriggersLoaded()
        {
            // Completes at once, because the SelectedSchedule observer already fills AllTriggers.
            return Task.FromResult(true);
        }
        /// <summary>
        /// Reloads the list of triggers of the selected schedule
        /// </summary>
        private void LoadTriggers()
        {
            // Clear and each Add raise CollectionChanged, which calls TriggersChanged. With 3
            // triggers it therefore runs 5 times: once for Clear, 3 times for the adds, and once
            // at the end.
            AllTriggers.Clear();
            if (SelectedSchedule != null)
            {
                // Only entries that are DrareDorScheduleTriggerModel are shown, sorted by
                // their display text. Other ScheduleTriggerModel types in Triggers are skipped.
                foreach (var trigger in SelectedSchedule.Triggers.OfType<DrareDorScheduleTriggerModel>().OrderBy(x => x.ToString()))
                {
                    AllTriggers.Add(trigger);
                }
            }
            TriggersChanged();
        }

        /// <summary>
        /// Triggered when the trigger list changes
        /// </summary>
        private void TriggersChanged()
        {
            // The three CanExecuteChanged calls make the trigger buttons re-query their
            // enablement.
            NotifyPropertyChanged("HasTriggers");
            UpdateTriggerCommand.RaiseCanExecuteChanged();
            AddTriggerCommand.RaiseCanExecuteChanged();
            DeleteTriggerCommand.RaiseCanExecuteChanged();
        }

        private void ExecuteTriggersChangedCommand(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // If the grid's selection change left SelectedTrigger null while removing an item, the
            // first removed item is selected again. A removed item of another type casts to null.
            if (SelectedTrigger == null && e.RemovedItems.Count > 0)
            {
                var removed = (e.RemovedItems[0] as DrareDorScheduleTriggerModel);
                SelectedTrigger = removed;
            }
        }

        private bool CanExecuteUpdateTriggerCommand()
        {
            return SelectedTrigger != null;
        }

        private async void ExecuteUpdateTriggerCommand()
        {
            try
            {
                // The edit window receives a new trigger model constructed from SelectedTrigger
                // rather than SelectedTrigger itself. On UPDATED, the schedule is refetched and
                // the trigger list is rebuilt.
                var updateResponse = _windowMgr.ShowEditTriggerWindow(SelectedSchedule, new DrareDorScheduleTriggerModel(SelectedTrigger));
                if (updateResponse == UpdateTriggerResponseType.UPDATED)
                {
                    await UpdateAndLoadSchedule();
                }
            }
            catch (Exception err)
            {
                // This should not happen, but log in the event it does.
                Log.Error("Failed to update Schedule Trigger", err);
            }
        }

        private bool CanExecuteAddTriggerCommand()
        {
            //check if there are available triggers, otherwise we should disable the button
            return CanAddNewTrigger;
        }

        /// <summary>
        /// Without any trigger whose Event is null or blank, this returns true. With one, that
        /// placeholder is dropped, and the result is true only if some analytic or associated-event
        /// option value is used by no remaining trigger. Example: with trigger events "A" and blank
        /// and options A and B, B is unused, so true; with only option A, false.
        /// </summary>
        bool CanAddTrigger()
        {
            var associatedEventOptions = RadioOption.GetAssociatedEventOptions();
            var sarixAnalyticsOptions = RadioOption.GetSarixAnalyticOptions();
            IEnumerable<RadioOption> allEvents = new List<RadioOption>();
            allEvents = allEvents.Concat(sarixAnalyticsOptions).Concat(associatedEventOptions);

            // Works on a new list so that removing the placeholder leaves
            // SelectedSchedule.Triggers untouched. A null schedule gives an empty list, so the
            // method returns true.
            var allTriggers = new List<ScheduleTriggerModel>(SelectedSchedule?.Triggers ?? new List<ScheduleTriggerModel>());
            if (allTriggers.Any(trigger => string.IsNullOrWhiteSpace(trigger?.Event ?? string.Empty)))
            {
                // Remove unselected event placeholder
                var placeholder = allTriggers.Where(trigger => string.IsNullOrWhiteSpace(trigger.Event)).FirstOrDefault();
                if (placeholder != null)
                {
                    allTriggers.Remove(placeholder);
                }

                // We have more available triggers when there's at least one trigger that's not in the associatedTriggers collection
                foreach (var option in allEvents)
                {
                    if (allTriggers.Any(trigger => (trigger?.Event ?? string.Empty).Equals(option.Value)) == false)
                    {
                        return true; // At least one event is not associated with any trigger, so we can still add
                    }
                }

                return false;
            }

            return true; // There's no unselected event placersholder, so we can add
        }

        private async void ExecuteAddTriggerCommand()
        {
            try
            {
                // A schedule with 16 or more triggers, of any trigger type, shows the maximum
                // message and stops; with 15 it continues. A null schedule or null Triggers makes
                // the lifted comparison false, so it continues too.
                if (SelectedSchedule?.Triggers?.Count >= 16)
                {
                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                       Resources.DrareDorStrings.AddTriggerMaximumErrorWindowTitle,
                       string.Format(Resources.DrareDorStrings.AddTriggerMaximumErrorWindowMessage),
                       // buttons are optional
                       new DialogButtonModel[] { }));
                    return;
                }
                // open a dialog to specify the trigger condition / action
                _windowMgr.ShowAddTriggerWindow(SelectedSchedule, () => UpdateAndLoadSchedule());
                // The add window receives UpdateAndLoadSchedule as a callback, and the schedule is
                // also refreshed here once ShowAddTriggerWindow returns.
                await UpdateAndLoadSchedule();
            }
            catch (Exception err)
            {
                // This should not happen, but log in the event it does.
                Log.Error("Failed to add Schedule Trigger", err);
            }
        }

        /// <summary>
        /// ExecuteDeleteTriggerCommand deletes the selected trigger after confirmation
        /// and selects the first remaining trigger
        /// </summary>
        private async void ExecuteDeleteTriggerCommand()
        {
            // Relies on a selected trigger for the dialog text. As with schedule deletion, a null
            // dialog result proceeds and only false cancels.
            bool? result = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(String.Format(Resources.DrareDorStrings.DeleteUserConfirmationHeader, SelectedTrigger.ToString()),
                String.Format(Resources.DrareDorStrings.DeleteUserConfirmationDescription, SelectedTrigger.ToString()),
                new DialogButtonModel(PhoenixStrings.OkButton),
                new DialogButtonDefaultCancel(PhoenixStrings.CancelButton))
            {
                IsFooterLineVisible = true,
                IsHeaderLineVisible = true
            });
            if (result != false)
            {
                try
                {
                    // DeleteAsync reports success as a bool. On false, the failure is only logged,
                    // with no dialog and no refresh.
                    if (await SelectedTrigger.DeleteAsync())
                    {
                        await UpdateAndLoadSchedule();
                        // select next available item to make easier to select
                        SelectedTrigger = AllTriggers.FirstOrDefault();
                    }
                    else
                    {
                        Log.Error("Failed to delete Schedule Trigger");
                    }
                }
                catch (Exception err)
                {
                    Log.Error("Failed to delete Schedule Trigger", err);
                }
            }
        }

        private async Task UpdateAndLoadSchedule()
        {
            // The current trigger id is captured before the refetch so the same trigger can be
            // selected again afterwards.
            string selectedTriggerId = SelectedTrigger?.Id;

            // We cannot update the selected schedule since it'll change the selecteSchedule in the combo box
            // So get the updated schedule, and copy the contents to the currentSelectedSchedule
            DrareDorScheduleModel updatedSchedule = await _serenityClient.GetScheduleAsync(SelectedSchedule.Name, SelectedSchedule.Id);
            // A null refetch result leaves the schedule, the triggers and the selection unchanged.
            if (updatedSchedule != null)
            {
                // Sources are set on the fetched model before it is passed to Update into
                // SelectedSchedule.
                updatedSchedule.Sources = await _serenityClient.GetScheduleDataSources(updatedSchedule.Name, updatedSchedule.Id, _siteManager.SelectedSite?.SystemId ?? string.Empty);
                SelectedSchedule.Update(updatedSchedule);
                // After the rebuild, e.g. if trigger "t2" was selected and still exists, it is
                // reselected. If it was deleted, the first trigger is chosen, or null when none
                // remain.
                LoadTriggers(); // Load the trigger for the schedule with the current name
                
                // Restore the selected trigger so the form doesn't show empty
                SelectedTrigger = AllTriggers.FirstOrDefault(t => t.Id.Equals(selectedTriggerId)) ?? AllTriggers.FirstOrDefault();
                // Recomputed from the refreshed Triggers list, since a placeholder may have been
                // added or filled.
                CanAddNewTrigger = CanAddTrigger();
            }
        }

        /// <summary>
        /// Defines the command to execute when the user hits the DELETE key 
        /// </summary>
        private void ExecuteDeleteKeyCommand()
        {
            // Routes the DELETE key to the same confirmation and delete flow as the delete button.
            DeleteTriggerCommand.Execute(null);
        }

        #endregion
    }
}
