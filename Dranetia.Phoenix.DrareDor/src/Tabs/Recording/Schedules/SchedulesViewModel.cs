/*
 * Builds the schedules tab's view model from the server client, window manager, site list and
 * event type services, then lets the recording group, time table and trigger modules wire their
 * commands and observers. A load, started by LoadedCommand or by a change of the selected site,
 * runs one at a time under a semaphore: schedules, then time tables, then situations, then
 * triggers. Situations are fetched again on every load because the loaded flag is reset at its
 * start.
 */
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;


namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    internal partial class SchedulesViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serenityClient;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISiteListManager _siteManager;
        private readonly PropertyObserver<ISiteListManager> _siteManagerPropertyObserver;
        private readonly IEventTypeListManager _eventsTypeManager;
        /// <summary>
        /// Set only after every page of situations has arrived; ExecuteLoadedCommand clears it so
        /// each full load fetches them again.
        /// </summary>
        private bool _areSituationsLoaded;
        private bool _isLoadingSituations;
        private readonly SemaphoreSlim _loadLock = new SemaphoreSlim(1, 1);
        private ICollectionView _scheduleView;
        /// <summary>
        /// These two lists back SchedulesCollection and TimeTablesCollection; they are only cleared
        /// and refilled, never replaced, so the views built over them stay attached.
        /// </summary>
        private readonly ObservableCollection<DrareDorScheduleModel> _scheduleList = new ObservableCollection<DrareDorScheduleModel>();
        private readonly ObservableCollection<DrareDorTimeTableModel> _timeTableList = new ObservableCollection<DrareDorTimeTableModel>();
        private bool _isSchedulesEmpty;        
        private DrareDorScheduleModel _selectedSchedule;
        private bool _isLoadingSchedulesInProgress;
        private bool _isLoadingDataSourcesInProgress;

        public IAsyncCommand LoadAvailableSchedulesCommand { get; private set; }
        public AsyncDelegateCommand LoadedCommand { get; private set; }

        public SchedulesViewModel(ISerenityClientService serenityClient, IGlobalWindowManager windowManager, ISiteListManager siteManager, IEventTypeListManager eventTypeManager)
        {
            _serenityClient = serenityClient;
            _windowMgr = windowManager;
            _siteManager = siteManager;
            _eventsTypeManager = eventTypeManager;

            // The site observer is only registered when the site manager is the concrete
            // SiteListManager; with any other implementation a site change does not reload the
            // tab.
            if (_siteManager is SiteListManager)
            {
                _siteManagerPropertyObserver = new PropertyObserver<ISiteListManager>(_siteManager)
                    .RegisterHandler(x => x.SelectedSite, async x => await Reload());
            }

            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadedCommand);
            // TimeTablesCtor and SchedulesTriggersCtor each register an observer on this instance,
            // one for SelectedSchedule and one for SelectedTimeTable, which chain the schedule,
            // time table and trigger loads.
            RecordingGroupsCtor();
            TimeTablesCtor();
            SchedulesTriggersCtor();
        }

        #region SchedulesCollection

        /// <summary>
        /// Created on first access over _scheduleList and then reused, so sort descriptions added
        /// to it stay in place across loads.
        /// </summary>
        public ICollectionView SchedulesCollection
        {
            get
            {
                if (_scheduleView == null)
                {
                    _scheduleView = new ListCollectionView(_scheduleList);
                }
                return _scheduleView;
            }

        }

        #endregion SchedulesCollection

        #region SelectedSchedule

        public DrareDorScheduleModel SelectedSchedule
        {
            get => _selectedSchedule;
            set => Set(ref _selectedSchedule, value);
        }
        #endregion SelectedSchedule


        public bool IsSchedulesEmpty
        {
            get => _isSchedulesEmpty;
            private set => Set(ref _isSchedulesEmpty, value);

        }
        #region IsLoadingSchedulesInProgress

        public bool IsLoadingSchedulesInProgress
        {
            

            get => _isLoadingSchedulesInProgress;
            set => Set(ref _isLoadingSchedulesInProgress, value);
        }
        #endregion IsLoadingSchedulesInProgress

        #region IsLoadingDataSourcesInProgress

        public bool IsLoadingDataSourcesInProgress
        {
            get => _isLoadingDataSourcesInProgress;
            set => Set(ref _isLoadingDataSourcesInProgress, value);
        }
        #endregion IsLoadingSchedulesInProgress

        /// <summary>
        /// True while situations load; the update, add and delete trigger commands check it in
        /// their can-execute conditions.
        /// </summary>
        public bool IsLoadingSituations
        {
            get => _isLoadingSituations;
            private set => Set(ref _isLoadingSituations, value);
        }

        private async Task ExecuteLoadedCommand()
        {
            // A load started while another runs (a site change during the first load) waits for
            // it, so the two never fill the shared lists at the same time.
            await _loadLock.WaitAsync();
            try
            {
                // Cleared before the load so LoadSituations fetches again instead of returning
                // early.
                _areSituationsLoaded = false;
                await LoadRecordingGroups();
                await LoadTimeTables();
                // Situations come before LoadTriggers because the trigger list takes its display
                // names from them.
                await LoadSituations();
                LoadTriggers();
            }
            finally
            {
                _loadLock.Release();
            }
        }

        /// <summary>
        /// Clears the event type manager and refills it page by page through the callback. A
        /// failure is logged, not thrown, and leaves _areSituationsLoaded false so the next load
        /// tries again; the manager then holds only the pages that arrived.
        /// </summary>
        private async Task LoadSituations()
        {
            if (_areSituationsLoaded)
            {
                return;
            }

            try
            {
                IsLoadingSituations = true;
                _eventsTypeManager.Clear();

                await _serenityClient.GetSituationsAsync(page =>
                {
                    foreach (DrareDorSituationModel situation in page)
                    {
                        _eventsTypeManager.Add(situation);
                    }
                });

                _areSituationsLoaded = true;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to load situations ", ex);
            }
            finally
            {
                IsLoadingSituations = false;
            }
        }

        /// <summary>
        /// Called by the site observer; it goes through the same semaphore as LoadedCommand.
        /// </summary>
        private async Task Reload()
        {
            await ExecuteLoadedCommand();
        }

        /// <summary>
        /// Runs the base cleanup, then detaches the SelectedSchedule and SelectedTimeTable
        /// observers through the module cleanups; CleanupRecordingGroups has an empty body.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            CleanupRecordingSchedules();
            CleanupSchedulesTriggers();
            CleanupRecordingGroups();
        }
    }
}
