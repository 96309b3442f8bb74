/*
 * Runs the reports tab: it lists report templates and generated report files for the selected
 * site, edits the one selected template, and saves, copies, reverts, deletes, generates and
 * downloads through IReportsManager, IClientServiceRouter and IGlobalWindowManager. Both lists are
 * ListCollectionViews over the manager's collections, filtered by the site's SystemId or, when no
 * VX system is selected, by having no site id. Selecting a template stores a snapshot copy in
 * _orginalReportTemplate, and unsaved edits are found by comparing the live template with that
 * snapshot. HandleUnsavedTemplates shows dialogs whose buttons run the save, save-as-new and
 * revert commands. Those commands share _newReportTemplate and _previousOriginalTemplate to tell
 * the selection setter which template to land on and to restore the snapshot when a save is
 * cancelled or rejected; a one-shot 30-second timer polls Serenity reports until none is still
 * generating.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.DrareDor;
using Dranetia.Phoenix.DrareDor.Components;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Timers;
using Dranetia.Phoenix.Common.Collections;
using Timer = System.Timers.Timer;
using System.IO;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// The selected template, its snapshot and the two prompt helpers below are read and written by
    /// the selection setter, save, save-as, copy, add and revert code, so they must be changed
    /// together.
    /// </summary>
    public class ReportsTabViewModel : TabViewModelBase
    {
        /// <summary>
        /// GetNextTemplateName cuts a title to this many characters before adding a copy suffix, so
        /// a 70-character title keeps its first 64.
        /// </summary>
        private const int MAX_TEMPLATE_NAME_LENGTH = 64;
        /// <summary>
        /// The suffix for a first copy; e.g. "Daily" becomes "Daily - Copy".
        /// </summary>
        private const string TEMPLATE_INDEX_POSTFIX = " - Copy";
        /// <summary>
        /// A string.Format pattern for numbered copies; index 2 gives " - Copy (2)".
        /// </summary>
        private const string TEMPLATE_INDEX_PATTERN = " - Copy ({0})";
        /// <summary>
        /// Finds an existing numbered suffix; "[\d]" matches one digit, so "Daily - Copy (2)"
        /// matches.
        /// </summary>
        private const string TEMPLATE_INDEX_REG_PATTERN = @"\s-\s\bCopy\s\([\d]\)";

        /// <summary>
        /// Used by the ReportFileName setter to accept or drop each new name.
        /// </summary>
        private readonly FileNameValidationAttribute _fileNameValidator = new FileNameValidationAttribute();

        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISiteListManager _siteListManager;
        private readonly IReportsManager _reportsManager;
        private readonly PropertyObserver<IReportsManager> _reportsManagerPropertyObserver;
        private readonly NetworkPathViewModel _networkInfo;
        private readonly IClientServiceRouter _clientServiceRouter;

        /// <summary>
        /// Recreated for each selected template so only that template's schema raises source
        /// selection updates.
        /// </summary>
        private PropertyObserver<ReportSchemaModel> _reportSchemaModelPropertyObserver;
        private PropertyObserver<ReportTemplateModel> _reportTemplateModelPropertyObserver;
        private ICollectionView _availableReportTemplates;

        private ReportTemplateModel _selectedReportTemplate;
        /// <summary>
        /// Snapshot of the selected template taken on selection and after a save; the live template
        /// is compared with it to find unsaved edits. HandleUnsavedTemplates sets it to null while
        /// its prompt runs.
        /// </summary>
        private ReportTemplateModel _orginalReportTemplate;
        /// <summary>
        /// The template the selection should land on; a save stopped during a prompt leaves the
        /// current template here, and a revert or finished save clears it.
        /// </summary>
        private ReportTemplateModel _newReportTemplate;
        private SelectedReportTemplateState _selectedTemplateState;
        private ReportType _selectedReportType;
        /// <summary>
        /// A copy of the snapshot kept across a prompt or a save so it can be restored or reverted
        /// to; cleared when the operation ends.
        /// </summary>
        private ReportTemplateModel _previousOriginalTemplate;

        /// <summary>
        /// Defers actions by 1 ms; the file list handler and the SelectedReportType setter run
        /// their work through it.
        /// </summary>
        private readonly IActionDelayer _refreshDelayer;
        private readonly PropertyObserver<ISiteListManager> _siteManagerPropertyObserver;

        /// <summary>
        /// Tri-state for the select-all box: true all, null some, false none of the top-level
        /// fields ticked.
        /// </summary>
        private bool? _selectAllColumns = null;
        /// <summary>
        /// While true, ExecuteSelectAllColumnCommand returns at once, so setting SelectAllColumns
        /// from the fields never writes back to them.
        /// </summary>
        private bool _shouldExecuteSelectAllCommand = false;
        private string _reportFileName = string.Empty;
        /// <summary>
        /// Starts as the 24 hours before the view model was built.
        /// </summary>
        private DateTimeRangeNullable _selectedTimeRange = new DateTimeRangeNullable(DateTime.Now.Subtract(TimeSpan.FromDays(1)), DateTime.Now);
        private FileInfoModel _selectedReportInfo;
        private ReportFieldModel _firstSelectedColumn;
        private IList<ReportType> _availableReportTypes;
        private WeeklyRecurType _weeklyRecurType;
        /// <summary>
        /// Set at the end of each load; SelectedSiteChanged reloads everything when it is true and
        /// the local network is chosen.
        /// </summary>
        private bool _lastLoadUsedSerenity;
        private readonly Timer _refreshGeneratingReportsTimer;

        public ReportsTabViewModel(IGlobalWindowManager globalWindowManager, ISerenityClientService serClient, ISiteListManager siteListManager, IReportsManager reportsManager, ISchedulerFactory schedulerFactory, IClientServiceRouter clientServiceRouter)
            : base(siteListManager)
        {
            _globalWindowManager = globalWindowManager;
            _siteListManager = siteListManager;
            _reportsManager = reportsManager;
            // The network path view model is created and owned here, and Cleanup cleans it up.
            _networkInfo = new NetworkPathViewModel(globalWindowManager, serClient, schedulerFactory);
            _clientServiceRouter = clientServiceRouter;

            LoadCommand = new AsyncDelegateCommand(ExecuteLoadCommand);
            AddNewReportTemplateCommand = new RelayCommand(ExecuteAddNewReportTemplateCommand, CanExecuteAddNewReportTemplateCommand);
            CopyReportTemplateCommand = new RelayCommand(ExecuteCopyReportTemplateCommand, CanExecuteCopyReportTemplateCommand);
            RevertReportTemplateCommand = new AsyncDelegateCommand(ExecuteRevertReportTemplateCommand, canExecute: CanExecuteRevertReportTemplateCommand);
            DeleteReportTemplateCommand = new AsyncDelegateCommand(ExecuteDeleteReportTemplateCommand, canExecute: CanExecuteDeleteReportTemplateCommand);
            SaveReportTemplateCommand = new AsyncDelegateCommand<ReportTemplateModel>(ExecuteSaveReportTemplateCommand, canExecute: CanExecuteSaveReportTemplateCommand);
            SaveAsNewTemplateCommand = new AsyncDelegateCommand(ExecuteSaveAsNewTemplateCommand, canExecute: CanExecuteSaveAsNewTemplateCommand);
            ShowSourceSelectionWindowCommand = new RelayCommand<ReportTemplateModel> (ExecuteShowCameraSelectionWindowCommand, CanExecuteShowCameraSelectionWindowCommand);
            ColumnSelectionChangedCommand = new RelayCommand<ReportFieldModel>(ExecuteColumnSelectionChangedCommand);
            SelectAllColumnCommand = new RelayCommand<bool>(ExecuteSelectAllColumnCommand);
            ReportGridTreeSizeChangedCommand = new RelayCommand(ExecuteReportGridTreeSizeChangedCommand);
            GenerateReportCommand = new RelayCommand(ExecuteGenerateReportCommand, CanExecuteGenerateReportCommand);
            DownloadReportCommand = new AsyncDelegateCommand(ExecuteDownloadReportCommand, canExecute: CanExecuteDownloadReportCommand);
            RemoveFileInfoCommand = new AsyncDelegateCommand(ExecuteRemoveFileInfoCommand, canExecute: CanExecuteRemoveFileInfoCommand);
            DateTimePickerLoaded = new RelayCommand(ExecuteDateTimePickerLoaded);
            ReportTemplateListPreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(ExecuteReportTemplateListPreviewKeyDownCommand);
            ReportFileListPreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(ExecuteReportFileListPreviewKeyDownCommand);

            _reportsManagerPropertyObserver?.UnregisterHandler(mgr => mgr.ReportTemplates.Notifier.IsBound);
            // When the manager's template collection binding flag changes, RefreshSelection runs
            // with no target, which keeps an existing selection or picks the view's current or
            // first template.
            _reportsManagerPropertyObserver = new PropertyObserver<IReportsManager>(_reportsManager)
                .RegisterHandler(mgr => mgr.ReportTemplates.Notifier.IsBound, x => HandleReportTemplateCollectionChanged());

            // Subscribed only if the list exists now; Cleanup unsubscribes under the same check.
            if (_reportsManager.ReportFileInfoList != null)
            {
                _reportsManager.ReportFileInfoList.CollectionChanged += ReportFileInfoListCollectionChanged;
            }

            _refreshDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(1));

            // A site change starts SelectedSiteChanged through RunAsync; the handler does not
            // await it.
            _siteManagerPropertyObserver = new PropertyObserver<ISiteListManager>(siteListManager)
                .RegisterHandler(n => n.SelectedSite, x => SelectedSiteChanged().RunAsync());

            // With IsLiveFiltering off, a site change does not re-filter the view on its own;
            // OnActivated and RefreshSelection call Refresh. With a VX system selected a file
            // shows when its SiteId contains the site's SystemId; otherwise only files whose
            // SiteId is null or empty show.
            ReportFileInfoList = new ListCollectionView(_reportsManager.ReportFileInfoList)
            {
                IsLiveFiltering = false,
                Filter = fileInfo => _siteListManager.IsVxSystemSelected
                ? (fileInfo as FileInfoModel)?.SiteId?.Contains(_siteListManager.SelectedSite?.SystemId ?? string.Empty) ?? false
                : !((fileInfo as FileInfoModel)?.SiteId?.Any() ?? false)
            };

            // AutoReset false makes the 30,000 ms timer fire once per Start;
            // StartRefreshGeneratingReportsTimerIfNeeded starts it again while Serenity reports
            // are generating. Elapsed is raised on a thread-pool thread, not the UI thread.
            _refreshGeneratingReportsTimer = new Timer(30000) { AutoReset = false };
            _refreshGeneratingReportsTimer.Elapsed += RefreshGeneratingReportsTimer_Elapsed;

        }

        #region Commands

        public RelayCommand AddNewReportTemplateCommand { get; private set; }

        public RelayCommand CopyReportTemplateCommand { get; private set; }

        public IAsyncCommand RevertReportTemplateCommand { get; private set; }

        public IAsyncCommand DeleteReportTemplateCommand { get; private set; }

        public IAsyncCommand SaveReportTemplateCommand { get; private set; }

        public IAsyncCommand SaveAsNewTemplateCommand { get; private set; }

        public IAsyncCommand LoadCommand { get; private set; }

        public ICommand ShowSourceSelectionWindowCommand { get; private set; }

        public RelayCommand<ReportFieldModel> ColumnSelectionChangedCommand { get; private set; }

        public RelayCommand<bool> SelectAllColumnCommand { get; private set; }

        public RelayCommand ReportGridTreeSizeChangedCommand { get; private set; }

        public RelayCommand GenerateReportCommand { get; private set; }

        public ICommand DownloadReportCommand { get; set; }

        public ICommand RemoveFileInfoCommand { get; private set; }

        public ICommand DateTimePickerLoaded { get; private set; }

        public RelayCommand<KeyEventArgs> ReportTemplateListPreviewKeyDownCommand { get; private set; }

        public RelayCommand<KeyEventArgs> ReportFileListPreviewKeyDownCommand { get; private set; }

        #endregion Commands

        #region Properties

        /// <summary>
        /// Gets a value indicating whether it supports multiple view contexts.
        /// </summary>
        public override bool SupportsMultipleViewContexts
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether to show the top-level navigation tab.
        /// </summary>
        public override bool ShowTab
        {
            get
            {
                // Outside a VX system the tab always shows. For a VX site it needs authorization
                // plus any one of the four permissions; site is only dereferenced on that branch,
                // so a VX selection must have a SelectedSite.
                var site = _siteListManager.SelectedSite;
                return !_siteListManager.IsVxSystemSelected ||
                        (site.IsAuthorized && (site.HasManageRecordingPermission || site.HasEventsPermission || site.HasManageRolesPermission || site.HasUserManagePermission));
            }
        }

        /// <summary>
        /// Gets the templates available for this user and site.
        /// </summary>
        public ICollectionView AvailableTemplates
        {
            get
            {
                // Built on first read and rebuilt after OnDeactivated drops it. The filter reads
                // the site list each time it runs, so a Refresh is what applies a new site. A VX
                // site shows templates whose SiteId equals its SystemId; otherwise only templates
                // with a null SiteId show.
                if (_availableReportTemplates == null)
                {
                    _availableReportTemplates = new ListCollectionView(_reportsManager.ReportTemplates)
                    {
                        IsLiveFiltering = false
                    };
                    _availableReportTemplates.Filter = template =>
                    {
                        if (_siteListManager.IsVxSystemSelected)
                        {
                            return (template as ReportTemplateModel)?.SiteId == _siteListManager.SelectedSite?.SystemId;
                        }
                        else
                        {
                            return (template as ReportTemplateModel)?.SiteId == null;
                        }
                    };
                }
                return _availableReportTemplates;
            }
        }

        /// <summary>
        /// Gets an indication of whether there is a connection to a site. If not it should disable the reports UI elements
        /// </summary>
        public bool IsConnectedToSite
        {
            get
            {
                // True only when a VX system is selected; a local selection counts as not
                // connected.
                return _siteListManager.IsVxSystemSelected;
            }
        }

        /// <summary>
        /// Selected report template based on UI selection.
        /// </summary>
        public ReportTemplateModel SelectedReportTemplate
        {
            get
            {
                return _selectedReportTemplate;
            }
            set
            {
                // Records the requested template before any prompt; the save and revert commands a
                // prompt may run overwrite it, which is how they steer the selection below.
                _newReportTemplate = value;
                // The unsaved-changes prompt is only considered when a snapshot exists, so the
                // first selection, and any selection made while HandleUnsavedTemplates has nulled
                // the snapshot, skip it.
                if (value != null && _orginalReportTemplate != null)
                {
                    // Both the object and its TemplateId must differ; re-selecting the same
                    // template or an equal one does not prompt.
                    if (_selectedReportTemplate?.Equals(value) == false &&
                        _selectedReportTemplate?.TemplateId.Equals(value?.TemplateId) == false)
                    {
                        // Writes the time range and network path held in this view model into the
                        // outgoing template first, so those edits count as changes.
                        UpdateReportTemplateDetails();
                        HandleUnsavedTemplates();
                        // Null means a dialog command such as revert or a finished save cleared
                        // it, and the user's pick stands; a save stopped by validation or by the
                        // export-path prompt leaves the outgoing template here, so the selection
                        // stays on it.
                        if (_newReportTemplate != null)
                        {
                            value = _newReportTemplate;
                        }

                        // Re-filters the template list, since the prompt may have added, removed
                        // or replaced templates in the manager.
                        AvailableTemplates.Refresh();
                    }
                }

                // Set returns false when the value equals the current one, so the reset below runs
                // only on a real change.
                if (Set(ref _selectedReportTemplate, value))
                {
                    ScheduleInfoModel scheduleInfo = SelectedReportTemplate?.ScheduleInfo;
                    
                    if (scheduleInfo != null)
                    {
                        // A template that is not scheduled loses its schedule period and network
                        // info, so the network control never shows values from a schedule that is
                        // off.
                        if (SelectedReportTemplate?.IsAutoGenerationScheduled != true)
                        {
                            scheduleInfo.ClearScheduledPeriod();
                            scheduleInfo.ClearNetworkInfo();
                        }
                        else if (!scheduleInfo.IsNetworkPathConfigured)
                        {
                            // if auto generation is not configured, the network path info will not have prepopulated values.
                            // this will allow the network info control to recognize and start with a blank slate.
                            scheduleInfo.ClearNetworkInfo();
                        }
                    }

                    // Observers move to the new template so only its source selection and schedule
                    // flag raise updates.
                    SetUpPropertyObserverForReportSchemaModel();
                    SetUpPropertyObserverForReportTemplateModel();
                    // The snapshot is taken after the schedule reset above, so clearing those
                    // fields does not count as an unsaved edit.
                    _orginalReportTemplate = CopyReportTemplateModel(_selectedReportTemplate);
                    // Every selection starts as SAVED_TEMPLATE; add-new and copy overwrite this
                    // after their RefreshSelection call.
                    SelectedTemplateState = value != null ? SelectedReportTemplateState.SAVED_TEMPLATE : SelectedReportTemplateState.NOT_SELECTED;
                    SelectedReportType = _selectedReportTemplate?.ReportSchema?.ReportType ?? ReportType.NONE;
                    // The guard flag is up while SelectAllColumns is derived from the fields, so
                    // the derived value is not pushed back onto every field.
                    _shouldExecuteSelectAllCommand = true;
                    SetSelectAllFieldStatus();
                    _shouldExecuteSelectAllCommand = false;
                    SetNumberOfChildren();
                    // The file name defaults to the trimmed template title; a title the file name
                    // rule rejects is dropped by the ReportFileName setter, which keeps the old
                    // name.
                    ReportFileName = SelectedReportTemplate?.ReportSchema?.Title?.Trim() ?? string.Empty;

                    if (value != null)
                    {
                        // Syncs WeeklyRecurType from the template's recurrence and rebuilds the
                        // custom range from its StartTime and Duration.
                        OnAutoGenerationScheduleChanged();
                        UpdateSelectedTimeRange();
                    }

                    // The network control is pointed at the template's own ScheduleInfo, which
                    // UpdateReportTemplateDetails later reads back through NetworkInfo.
                    NetworkPathDetails.NetworkInfo = SelectedReportTemplate?.ScheduleInfo;
                }

                // Raised on every assignment, whether or not Set saw a change.
                this.NotifyPropertyChanged(nameof(SourceSelectionStatusMessage));
                this.NotifyPropertyChanged(nameof(SourceSelectionPanelHeader));
                this.NotifyPropertyChanged(nameof(ReportFilterType));
            }
        }

        /// <summary>
        /// Makes the copies used as snapshots and as new templates; null gives null.
        /// ReportTemplateModelCopyFilter returns false for fields whose type is or implements
        /// ISerReportTemplate, and the copy then gets the source's SerReportTemplate instance
        /// itself, so both refer to the same Serenity template object.
        /// </summary>
        private ReportTemplateModel CopyReportTemplateModel(ReportTemplateModel reportTemplate)
        {
            if (reportTemplate == null)
            {
                return null;
            }

            ReportTemplateModel reportTemplateCopy = reportTemplate.Copy(ReportTemplateModelCopyFilter);

            reportTemplateCopy.SerReportTemplate = reportTemplate.SerReportTemplate;
            return reportTemplateCopy;
        }

        private bool ReportTemplateModelCopyFilter(FieldInfo fieldInfo)
        {
            if (typeof(ISerReportTemplate).IsAssignableFrom(fieldInfo.FieldType))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets or sets the weekly recur type.
        /// </summary>
        public WeeklyRecurType WeeklyRecurType
        {
            get { return _weeklyRecurType; }
            set
            {
                Set(ref _weeklyRecurType, value);
                // Requires a selected template with ScheduleInfo and RecurInfoModel. For weekly
                // recurrence the Recursive list is replaced by the one chosen value, so a list of
                // two entries becomes a list of one; other recurrences only change the field.
                if (SelectedReportTemplate.ScheduleInfo.RecurInfoModel.RecurType == Dranetia.Phoenix.Common.Constants.RecurrenceType.WEEKLY)
                {
                    SelectedReportTemplate.ScheduleInfo.RecurInfoModel.Recursive.Clear();
                    SelectedReportTemplate.ScheduleInfo.RecurInfoModel.Recursive.Add(_weeklyRecurType);
                }
            }
        }

        /// <summary>
        /// Gets the camera selection options available based on the selected layout.
        /// </summary>
        public IList AvailableCameraSelection
        {
            get
            {
                // A new localized list of ResourceSelection descriptions is built on each read.
                return EnumExtensions.GetLocalizedDescriptionList(typeof(ResourceSelection));
            }
        }

        /// <summary>
        /// Gets the Report Types supported in this context
        /// </summary>
        public IList<ReportType> AvailableReportTypes
        {
            get
            {
                return _availableReportTypes;
            }
            set
            {
                Set(ref _availableReportTypes, value);
            }
        }

        /// <summary>
        /// Gets the source selection panel header.
        /// </summary>
        public string SourceSelectionPanelHeader
        {
            get
            {
                // IncludeCamerasLabel is formatted with the source name, e.g. the cameras string
                // for a DATASOURCE filter; an unmapped filter type gives an empty name.
                return string.Format(PhoenixStrings.IncludeCamerasLabel, GetReportFilterSourceType());
            }
        }

        /// <summary>
        /// Gets the report camera selection info label.
        /// </summary>
        public string SourceSelectionStatusMessage
        {
            get
            {
                // Only the first report filter counts; with three sources the message gets 3 and
                // the lower-cased source name, and with none the empty message is used.
                if (SelectedReportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault()?.DataFilterSources?.Any() == true)
                {
                    return string.Format(PhoenixStrings.ReportSourceSelectionStatusMessage, SelectedReportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault()?.DataFilterSources?.Count(), GetReportFilterSourceType().ToLower());
                }

                return string.Format(PhoenixStrings.ReportSourceEmptyMesssage, GetReportFilterSourceType().ToLower());
            }
        }

        /// <summary>
        /// Gets the time range options available in the Report Definition.
        /// </summary>
        public IList AvailableTimeRanges
        {
            get
            {
                return EnumExtensions.GetLocalizedDescriptionList(typeof(ReportTimeRangeType));
            }
        }

        public ReportType SelectedReportType
        {
            get
            {
                return _selectedReportType;
            }
            set
            {
                // The new type is stored and announced at once, but validation runs later in the
                // delayer: if ValidateAndHandleReportTypeChanged rejects it, the field goes back
                // to previousReportType and the notice is raised again so the view shows the old
                // type. SetNumberOfChildren runs in this block only when the type was rejected.
                var previousReportType = _selectedReportType;
                Set(ref _selectedReportType, value);
                _refreshDelayer.Execute(() =>
                {
                    _selectedReportType = ValidateAndHandleReportTypeChanged(_selectedReportType)
                        ? _selectedReportType : previousReportType;
                    NotifyPropertyChanged(nameof(SelectedReportType));
                    if (_selectedReportType != value)
                    {
                        SetNumberOfChildren();
                    }

                    NotifyPropertyChanged(nameof(ReportFilterType));
                    NotifyPropertyChanged(nameof(IsTimeRangeVisible));
                    NotifyPropertyChanged(nameof(IsIntervalRangesVisible));
                });
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a report template has been selected or copied.
        /// </summary>
        public SelectedReportTemplateState SelectedTemplateState
        {
            get { return _selectedTemplateState; }
            set
            {
                // NEW_TEMPLATE clears the report file name; other states keep it.
                if (Set(ref _selectedTemplateState, value))
                {
                    if (SelectedReportTemplateState.NEW_TEMPLATE.Equals(_selectedTemplateState))
                    {
                        ReportFileName = string.Empty; 
                    }
                }
            }
        }

        /// <summary>
        /// Represents all columns in column selection panel
        /// </summary>
        public bool? SelectAllColumns
        {
            get
            {
                return _selectAllColumns;
            }
            set
            {
                Set(ref _selectAllColumns, value);
            }
        }

        /// <summary>
        /// Gets the <see cref="DataTypeFilter"/> used in an instance of the report.
        /// </summary>
        public DataTypeFilter ReportFilterType
        {
            get
            {
                // Read from the first report filter only; no template, schema or filter gives
                // NONE.
                return SelectedReportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault()?.DataTypeFilter ?? DataTypeFilter.NONE;
            }
        }

        /// <summary>
        /// Report file info collection view
        /// </summary>
        public ListCollectionView ReportFileInfoList { get; }

        /// <summary>
        /// Get / Set property for number of children that are selected
        /// </summary>
        public int NumberOfChildren { get; private set; }

        /// <summary>
        /// Get / Set Property for First Selected Column and their Child Columns
        /// </summary>
        public ReportFieldModel FirstSelectedColumn
        {
            get
            {
                return _firstSelectedColumn;
            }

            private set
            {
                Set(ref _firstSelectedColumn, value);
            }
        }

        /// <summary>
        /// Gets or sets a file name for a report instance.
        /// </summary>
        [FileNameValidation]
        public string ReportFileName
        {
            get
            {
                return _reportFileName;
            }
            set
            {
                // A value that fails FileNameValidationAttribute is ignored without a notice, so
                // the field keeps its last accepted name.
                if (_fileNameValidator.IsValid(value))
                {
                    _reportFileName = value; RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the automatic report generation resource selection.
        /// </summary>
        public NetworkPathViewModel NetworkPathDetails
        {
            get
            {
                return _networkInfo;
            }
        }

        /// <summary>
        /// Gets or sets the selected <see cref="DateTimeRange"/>
        /// </summary>
        public DateTimeRangeNullable SelectedTimeRange 
        {
            get
            {
                return _selectedTimeRange;
            }
            set
            {
                // Also raises the Start and End notices, since both read this range.
                Set(ref _selectedTimeRange, value);
                NotifyTimeRangeEnds();
            }
        }

        /// <summary>
        /// The custom range's start and end as the view's range picker sets them; each makes a new <see cref="SelectedTimeRange"/>.
        /// </summary>
        public DateTime? SelectedTimeRangeStart
        {
            get { return SelectedTimeRange?.Start; }
            // Each end setter builds a new range from its new end and the other existing end.
            set { SelectedTimeRange = new DateTimeRangeNullable(value, SelectedTimeRange?.End); }
        }

        public DateTime? SelectedTimeRangeEnd
        {
            get { return SelectedTimeRange?.End; }
            set { SelectedTimeRange = new DateTimeRangeNullable(SelectedTimeRange?.Start, value); }
        }

        private void NotifyTimeRangeEnds()
        {
            NotifyPropertyChanged(nameof(SelectedTimeRangeStart));
            NotifyPropertyChanged(nameof(SelectedTimeRangeEnd));
        }

        /// <summary>
        /// Gets the currently selected report file info.
        /// </summary>
        public FileInfoModel SelectedReportInfo 
        {
            get
            {
                return _selectedReportInfo;
            }
            set
            {
                Set(ref _selectedReportInfo, value);
            }
        }

        /// <summary>
        /// Whether the selected report template should display a time range selection
        /// </summary>
        public bool IsTimeRangeVisible
        {
            get
            {
                // Finds the schema of the selected type whose Local flag is the opposite of
                // IsVxSystemSelected, i.e. local schemas when no VX system is chosen.
                // SingleOrDefault throws if two schemas match, so at most one per type and
                // locality is expected. Unlike IsIntervalRangesVisible, this reads the manager's
                // schemas, not the template.
                var reportSchema = _reportsManager.ReportSchemas.SingleOrDefault(schema => schema.ReportType.Equals(SelectedReportType) && schema.Local != _siteListManager.IsVxSystemSelected);

                return reportSchema != null && ReportingConstants.REPORT_TYPES_WITH_TIME_RANGE.Contains(reportSchema.ReportType);
            }
        }

        /// <summary>
        /// Whether the selected report template should display an interval range selection
        /// </summary>
        public bool IsIntervalRangesVisible
        {
            get
            {
                var reportSchema = SelectedReportTemplate?.ReportSchema;
                return reportSchema != null && ReportingConstants.REPORT_TYPES_WITH_INTERVAL.Contains(reportSchema.ReportType);
            }
        }
        #endregion Properties

        /// <summary>
        /// This method is called when the selected site changes.
        /// </summary>
        internal async Task SelectedSiteChanged()
        {
            // Deactivation clears the file selection and drops the cached template view; the
            // finally block re-activates even after an exception or the early return, which
            // rebuilds the view and selects again.
            OnDeactivated();

            try
            {
                // Choosing the local network after a load served by the Serenity client reloads
                // everything.
                if (_siteListManager.SelectedSite?.SystemId?.Equals("LOCAL_NETWORK") == true && _lastLoadUsedSerenity)
                {
                    await ExecuteLoadCommand();
                    return;
                }

                // GetAvailableReportTypes gets true for local and false for a VX system; the list
                // is only replaced when its contents differ, so equal lists raise no notice.
                var availableReportTypes = _reportsManager.GetAvailableReportTypes(!_siteListManager.IsVxSystemSelected);
                if (AvailableReportTypes?.SequenceEqual(availableReportTypes) != true)
                {
                    AvailableReportTypes = availableReportTypes;
                }
            }
            finally
            {
                OnActivated();
                NotifyPropertyChanged(nameof(AvailableTemplates));
                NotifyPropertyChanged(nameof(IsConnectedToSite));
            }
        }

        /// <summary>
        /// Called when this view becomes visible in the UI.
        /// </summary>
        internal override void OnActivated()
        {
            // Both views are re-filtered for the current site before RefreshSelection and
            // ReportListRefreshSelection pick items from them.
            base.OnActivated();
            AvailableTemplates.Refresh();
            ReportFileInfoList.Refresh();
            RefreshSelection();
            ReportListRefreshSelection();
        }

        /// <summary>
        /// Called when this view is no longer visible in the UI.
        /// </summary>
        internal override void OnDeactivated()
        {
            base.OnDeactivated();
            // Dropping the cached view makes the next AvailableTemplates read build a fresh view
            // with fresh currency.
            SelectedReportInfo = null;
            _availableReportTemplates = null;
        }

        /// <summary>
        /// Runs the unsaved prompt in tab-change mode, which keeps the snapshot, then returns true
        /// when the save command could no longer run, meaning nothing unsaved is left or it cannot
        /// be saved.
        /// </summary>
        internal override bool HandleUnsavedChanges()
        {
            HandleUnsavedTemplates(true);
            return !CanExecuteSaveReportTemplateCommand(_selectedReportTemplate);
        }

        private void ReportFileInfoListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // note: this runs the refresh selection on the main dispatcher thread in case the collection change events come in on background threads.
            _refreshDelayer.Execute(() =>
            {
                FileInfoModel fileInfo = null;
                if (e != null)
                {
                    // A pure addition, with no OldItems, selects the first added file, e.g. a new
                    // report; removals, replacements and resets fall back to the first file in the
                    // view.
                    if (e.OldItems == null)
                    {
                        if (e.NewItems?.Count > 0)  // reports generated outside client, could have multiple in one notification.
                        {
                            fileInfo = e.NewItems[0] as FileInfoModel;
                        }
                    }
                }

                ReportListRefreshSelection(fileInfo);

                // Each change may start polling if a Serenity report is now generating.
                StartRefreshGeneratingReportsTimerIfNeeded();
            });
        }

        private void ReportListRefreshSelection(FileInfoModel fileInfo = null)
        {
            // An empty list, or no list, clears the file selection.
            if (ReportFileInfoList?.IsEmpty ?? true)
            {
                SelectedReportInfo = null;
                return;
            }

            if (fileInfo != null)
            {
                // MoveCurrentTo on a file the filter hides leaves no current item, so
                // SelectedReportInfo becomes null.
                ReportFileInfoList.MoveCurrentTo(fileInfo);
            }
            else
            {
                ReportFileInfoList.MoveCurrentToFirst();
            }

            SelectedReportInfo = ReportFileInfoList.CurrentItem as FileInfoModel;
        }

        /// <summary>
        /// Set up a property observer for the report schema model.
        /// This allows the user to subscribe to the source selection property changed event.
        /// </summary>
        private void SetUpPropertyObserverForReportSchemaModel()
        {
            // The old handler is removed first so a previously selected schema stops raising
            // updates; with no selection no new observer is made.
            if (_reportSchemaModelPropertyObserver != null)
            {
                _reportSchemaModelPropertyObserver.UnregisterHandler(reportSchemaModel => reportSchemaModel.ReportSourceSelection);
            }

            if (SelectedReportTemplate != null)
            {
                _reportSchemaModelPropertyObserver = new PropertyObserver<ReportSchemaModel>(SelectedReportTemplate?.ReportSchema)
                    .RegisterHandler(reportSchemaModel => reportSchemaModel.ReportSourceSelection, (ReportSchemaModel reportSchemaModel) =>
                    {
                        OnReportSourceSelectionChanged();
                    });
            }
        }

        /// <summary>
        /// Set up a property observer for the report template model.
        /// This allows the user to subscribe to the is auto generation scheduled property.
        /// </summary>
        private void SetUpPropertyObserverForReportTemplateModel()
        {
            if (_reportTemplateModelPropertyObserver != null)
            {
                _reportTemplateModelPropertyObserver.UnregisterHandler(reportTemplateModel => reportTemplateModel.IsAutoGenerationScheduled);
            }

            if (SelectedReportTemplate != null)
            {
                _reportTemplateModelPropertyObserver = new PropertyObserver<ReportTemplateModel>(SelectedReportTemplate)
                    .RegisterHandler(reportTemplateModel => reportTemplateModel.IsAutoGenerationScheduled, (ReportTemplateModel reportTemplateModel) =>
                    {
                        OnAutoGenerationScheduleChanged();
                    });
            }
        }

        private void OnAutoGenerationScheduleChanged()
        {
            // Only weekly, scheduled templates are synced: the first Recursive entry becomes
            // WeeklyRecurType, or EVERY_SUNDAY when the list is empty, and the setter then trims
            // Recursive to that one value.
            if (_selectedReportTemplate?.ScheduleInfo?.RecurInfoModel?.RecurType == Dranetia.Phoenix.Common.Constants.RecurrenceType.WEEKLY)
            {
                if (_selectedReportTemplate?.IsAutoGenerationScheduled == true)
                {
                    WeeklyRecurType = _selectedReportTemplate?.ScheduleInfo?.RecurInfoModel?.Recursive?.Any() == true ? (WeeklyRecurType)(_selectedReportTemplate?.ScheduleInfo?.RecurInfoModel?.Recursive?.FirstOrDefault()) : WeeklyRecurType.EVERY_SUNDAY;
                }
            }
        }

        /// <summary>
        /// Called when the report source selection is updated.
        /// </summary>
        private void OnReportSourceSelectionChanged()
        {
            this.NotifyPropertyChanged(nameof(SourceSelectionStatusMessage));
        }

        /// <summary>
        /// Returns the report filter source type.
        /// </summary>
        /// <returns>A string value specfying the report filter source type.</returns>
        private string GetReportFilterSourceType()
        {
            // Unmapped filter types, NONE included, give an empty name, so headers and messages
            // built from it show no source word.
            switch (ReportFilterType)
            {
                case DataTypeFilter.DATASOURCE:
                    return PhoenixStrings.Cameras;
                case DataTypeFilter.DEVICE:
                    return PhoenixStrings.Devices;
                case DataTypeFilter.SITUATION:
                    return PhoenixStrings.Events;
                case DataTypeFilter.USER:
                    return PhoenixStrings.Internal_User;
                case DataTypeFilter.DATASTORAGE:
                    return PhoenixStrings.Storage;
                case DataTypeFilter.USER_ACTION:
                    return PhoenixStrings.UserAction;
                case DataTypeFilter.ROLE:
                    return PhoenixStrings.Role;
                case DataTypeFilter.SERVICE:
                    return PhoenixStrings.Services;
                case DataTypeFilter.COUNTING_LINES:
                    return PhoenixStrings.CountingLinesLabel;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Second step in Executing Show Select Report Source Window Command.
        /// Checks whether 'Add Source(s)...' button is enabled.
        /// </summary>
        /// <returns>Boolean value indicating whether user can perform 'Add Source(s)...' button.</returns>
        private bool CanExecuteShowCameraSelectionWindowCommand(ReportTemplateModel selectedReportTemplate)
        {
            return selectedReportTemplate != null;
        }

        /// <summary>
        /// This method is called in response to the user clicking the... (show camera selection) button.
        /// Causes the <see cref="SelectReportSourceWindow"/> to be displayed.
        /// </summary>
        private void ExecuteShowCameraSelectionWindowCommand(ReportTemplateModel selectedReportTemplate)
        {
            try
            {

                // The window edits the template's sources; SAVED only refreshes the status
                // message, FAILED shows an error, and other results do nothing. Exceptions are
                // only logged.
                switch (_globalWindowManager.ShowSelectReportSourceWindow(selectedReportTemplate, GetReportFilterSourceType()))
                {
                    case SaveResponseType.SAVED:
                        NotifyPropertyChanged(nameof(SourceSelectionStatusMessage));
                        break;
                    case SaveResponseType.FAILED:
                        _globalWindowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.ReportSourceSelectionErrorMessage);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to add sources to the report", ex);
            }
        }

        /// <summary>
        /// This method is executed by the LoadCommand command binding in response to a load. Causes the 
        /// template list to be refreshed and selection cleared.
        /// </summary>
        private async Task ExecuteLoadCommand()
        {
            // Reloads from the manager, recounts the columns and reapplies the selected template's
            // type through SelectedReportType, whose delayed validation then runs. The Serenity
            // flag is read after the load so SelectedSiteChanged can tell whether a switch to the
            // local network needs a full reload.
            await _reportsManager.Load();
            NotifyPropertyChanged(nameof(NumberOfChildren));
            SetFirstSelectedColumn();

            var availableReportTypes = _reportsManager.GetAvailableReportTypes(!_siteListManager.IsVxSystemSelected);
            if (AvailableReportTypes?.SequenceEqual(availableReportTypes) != true)
            {
                AvailableReportTypes = availableReportTypes;
            }

            SelectedReportType = _selectedReportTemplate?.ReportSchema?.ReportType ?? ReportType.NONE;

            _lastLoadUsedSerenity = _clientServiceRouter.IsSerenityClientValidForReports();
        }

        /// <summary>
        /// Checks whether 'Add New Report Template' button is enabled.
        /// </summary>
        /// <returns>Boolean value indicating whether add new report template button can be executed.</returns>
        private bool CanExecuteAddNewReportTemplateCommand()
        {
            // Disabled while the selected template's schema has type NONE, as a fresh template
            // does until a type is chosen; with no selection or schema the comparison is false and
            // adding is allowed.
            return SelectedReportTemplate?.ReportSchema?.ReportType == ReportType.NONE ? false : true;
        }

        /// <summary>
        /// Adds a new empty report template and selects it.
        /// </summary>
        private void ExecuteAddNewReportTemplateCommand()
        {
            // Clearing it lets the check below see whether a save run from the prompt was stopped;
            // in that case the save left the current template here and nothing is added.
            _newReportTemplate = null;
            HandleUnsavedTemplates();

            if (_newReportTemplate?.TemplateId.Equals(_selectedReportTemplate?.TemplateId) == true)
            {
                return;
            }

            ReportTemplateModel reportTemplate = GetEmptyReportTemplate();

            // Added to the manager first so RefreshSelection can find it in the view; the
            // selection setter marks it SAVED_TEMPLATE, which the last line replaces with
            // NEW_TEMPLATE, also clearing the file name.
            _reportsManager.Add(reportTemplate);
            RefreshSelection(reportTemplate);

            //reset cached time range for the new unsaved report template
            _selectedTimeRange = new DateTimeRangeNullable(null, null);
            // The field is written directly and the notices raised by hand, leaving both ends null
            // so custom-range checks fail until the user picks a range.
            NotifyPropertyChanged(nameof(SelectedTimeRange));
            NotifyTimeRangeEnds();
            SelectedTemplateState = SelectedReportTemplateState.NEW_TEMPLATE;
        }

        /// <summary>
        /// Cleanup.
        /// </summary>
        public override void Cleanup()
        {
            // Undoes each registration made in the constructor or on selection and stops the
            // timer; the timer callbacks also test IsCleanedUp because an elapsed event may
            // already be running.
            base.Cleanup();
            NetworkPathDetails.Cleanup();
            _siteManagerPropertyObserver?.UnregisterHandler(siteManager => siteManager.SelectedSite);
            _reportsManagerPropertyObserver?.UnregisterHandler(mgr => mgr.ReportTemplates.Notifier.IsBound);
            _reportSchemaModelPropertyObserver?.UnregisterHandler(reportSchemaModel => reportSchemaModel.ReportSourceSelection);
            if (_reportsManager.ReportFileInfoList!=null)
            {
                _reportsManager.ReportFileInfoList.CollectionChanged -= ReportFileInfoListCollectionChanged;
            }
            if (_reportTemplateModelPropertyObserver != null)
            {
                _reportTemplateModelPropertyObserver.UnregisterHandler(reportTemplateModel => reportTemplateModel.IsAutoGenerationScheduled);
            }
            _refreshGeneratingReportsTimer.Stop();
        }

        /// <summary>
        /// Second step in Execute Delete Report Template Command.
        /// Checks whether 'Delete Report Template' button is enabled.
        /// </summary>
        /// <returns>Boolean value indicating whether delete report template button can be executed.</returns>
        private bool CanExecuteDeleteReportTemplateCommand()
        {
            return SelectedReportTemplate != null;
        }

        private bool CanExecuteRevertReportTemplateCommand()
        {
            // Revert is possible when the live template differs from the snapshot or the snapshot
            // has type NONE, i.e. was never saved. Otherwise two edits Equals cannot see still
            // count: a moved custom range, and a password typed for a scheduled template with a
            // network path.
            bool isRevertPossible = _orginalReportTemplate?.Equals(SelectedReportTemplate) != true ||
                (_orginalReportTemplate?.ReportSchema?.ReportType ?? ReportType.NONE) == ReportType.NONE;

            if (!isRevertPossible
                && _orginalReportTemplate?.ReportSchema?.ReportTimeRange == ReportTimeRangeType.CUSTOM)
            {
                isRevertPossible = HasChangeInTime();
            }

            if (!isRevertPossible && ( SelectedReportTemplate?.IsAutoGenerationScheduled ?? false) && (SelectedReportTemplate?.ScheduleInfo?.IsNetworkPathConfigured ?? false))
            {
                isRevertPossible = NetworkPathDetails.Password.Length > 0;
            }

            return isRevertPossible;
        }

        /// <summary>
        /// Executes the RevertReportTemplateCommand
        /// This will reverts the report template to its copy found during load/save.
        /// </summary>
        private async Task ExecuteRevertReportTemplateCommand()
        {
            try
            {
                // Works on a copy so the snapshot stays usable; when HandleUnsavedTemplates has
                // nulled the snapshot, the copy it kept in _previousOriginalTemplate is used.
                ReportTemplateModel templateToBeReverted = CopyReportTemplateModel(_orginalReportTemplate);
                if (templateToBeReverted == null)
                {
                    templateToBeReverted = CopyReportTemplateModel(_previousOriginalTemplate);
                }
                
                //auto-generated template or template selected after load/save.
                //For this, we will revert only if the existing template has a parent template
                //If no parent template is found, this is a new report template that the user hasn't saved yet.
                //Removing newly created template will revert it back.
                if ((templateToBeReverted?.ReportSchema?.ReportType ?? ReportType.NONE) == ReportType.NONE)
                {
                    templateToBeReverted = null;
                    _orginalReportTemplate = null;
                    await _reportsManager.RemoveReportTemplate(SelectedReportTemplate);
                }
                else
                {
                    // The field is set directly, bypassing the selection setter; the reverted copy
                    // is then passed to the manager's Add and selected by RefreshSelection.
                    _selectedReportTemplate = templateToBeReverted;
                    _reportsManager.Add(templateToBeReverted);
                }

                _previousOriginalTemplate = null;
                RefreshSelection(templateToBeReverted);
                // Clearing it tells a selection setter that reached this through a prompt to keep
                // the user's pick.
                _newReportTemplate = null;
            }
            catch (Exception ex)
            {
                Log.Error("Error occurred while reverting report template changes", ex);
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.RevertTemplateFailedMessage);
            }
        }

        /// <summary>
        /// Trigger operation for Execute Delete Report Template Command.
        /// </summary>
        private async Task ExecuteDeleteReportTemplateCommand()
        {
            // Captured first because the dialog and removal may change the selection. A closed
            // dialog (null) counts as cancel and returns without refreshing; a failed removal and
            // an exception both show the error, and then RefreshSelection picks from what remains.
            ReportTemplateModel  selectedTemplate = SelectedReportTemplate;

            try
            {
                var templateName = selectedTemplate.ReportSchema.Title;

                if (!(_globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.DeleteReportTemplateConfirmationHeader,
                                                                    string.Format(PhoenixStrings.DeleteReportTemplateConfirmationDescription, templateName),
                                                                    new DialogButtonModel(PhoenixStrings.OkButton),
                                                                    new DialogButtonDefaultCancel(PhoenixStrings.CancelButton)))
                                                                    ?? false))
                {
                    return;
                }

                if (!await _reportsManager.RemoveReportTemplate(selectedTemplate))
                {
                    Log.Error("Failed to delete the report templates");
                    _globalWindowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.DeleteTemplateFailedMessage);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error occurred while deleting report templates", ex);
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.DeleteTemplateFailedMessage);
            }
            RefreshSelection();
        }

        /// <summary>
        /// Trigger operation for Execute Copy Report Template Command.
        /// Adds a copy of the selected report template and selects it.
        /// </summary>
        private void ExecuteCopyReportTemplateCommand()
        {
            if (SelectedReportTemplate == null)
            {
                return;
            }

            // As in add-new, a save stopped during the prompt leaves the current template in
            // _newReportTemplate and cancels the copy.
            _newReportTemplate = null;

            HandleUnsavedTemplates();
            if (_newReportTemplate?.TemplateId?.Equals(_selectedReportTemplate?.TemplateId) == true)
            {
                return;
            }

            ReportTemplateModel reportTemplate = CopyReportTemplateModel(SelectedReportTemplate);
            // An empty TemplateId marks the copy as unsaved; the title gets the next free copy
            // name, e.g. "Daily" becomes "Daily - Copy" or, when that is taken, "Daily - Copy
            // (2)".
            reportTemplate.TemplateId = string.Empty;
            reportTemplate.ReportSchema.Title = GetNextTemplateName(reportTemplate.ReportSchema.Title);

            _reportsManager.Add(reportTemplate);

            // stored password will represent the original copied report, so must be removed whenever reports are copied.
            reportTemplate.ScheduleInfo.ClearNetworkPathPassword();

            // Selecting the copy snapshots it, so snapshot and copy both carry an empty TemplateId
            // and the check below matches.
            RefreshSelection(reportTemplate);

            if (_orginalReportTemplate.TemplateId == reportTemplate.TemplateId)               //in case the copied report is saved, avoids comparing it with itself
            {       //to avoid the new template being selected after an attempted save
                _orginalReportTemplate.ReportSchema.ReportType = ReportType.NONE;         //prevents newly copied report being deleted via a change to another template
                SelectedTemplateState = SelectedReportTemplateState.COPIED_TEMPLATE;
            }
        }

        /// <summary>
        /// Check whether Execute Copy Report Template Command can be executed.
        /// </summary>
        /// <returns>Boolean value indicating whether Execute Copy Report Template Command can be executed.</returns>
        private bool CanExecuteCopyReportTemplateCommand()
        {
            // Only templates in SAVED_TEMPLATE state can be copied; new and copied ones must be
            // saved first.
            return SelectedReportTemplate != null ? SelectedReportTemplateState.SAVED_TEMPLATE.Equals(SelectedTemplateState) : false;
        }

        /// <summary>
        /// Returns a value indicating whether the selected report template can be saved.
        /// </summary>
        /// <param name="reportTemplate">The report template model object.</param>
        /// <returns>a boolean value inidicating that the report template can be saved.</returns>
        private bool CanExecuteSaveReportTemplateCommand(ReportTemplateModel reportTemplate)
        {
            // Verify that a user is not saving a blank report template.
            var validReportTemplate = ((reportTemplate?.ReportSchema?.ReportType ?? ReportType.NONE) != ReportType.NONE) ||
                                     (_selectedReportTemplate?.ReportSchema?.ReportType ?? ReportType.NONE) != ReportType.NONE;

            // When the argument is null or equals the snapshot, saving depends on whether the
            // selected template differs from it; any other argument counts as changed. Editing a
            // column of the selected template and passing it makes Equals fail, so isValid is
            // true.
            var isValid = reportTemplate == null || reportTemplate.Equals(_orginalReportTemplate) == true ? (_selectedReportTemplate?.Equals(_orginalReportTemplate) == false) : true;

            if (!isValid && reportTemplate?.IsAutoGenerationScheduled == true && reportTemplate?.ScheduleInfo?.IsNetworkPathConfigured == true)
            {
                // A typed password is an edit Equals does not see, so it allows saving a scheduled
                // template with a configured path.
                isValid = NetworkPathDetails.Password.Length > 0;
            }

            if (!isValid && reportTemplate?.ReportSchema?.ReportTimeRange == ReportTimeRangeType.CUSTOM)
            {
                isValid = HasChangeInTime();
            }

            // HasValidNetworkPath is false for null, so a call with no template never allows
            // saving.
            return validReportTemplate && HasValidNetworkPath(reportTemplate) && isValid;
        }

        private bool HasValidNetworkPath(ReportTemplateModel reportTemplate)
        {
            // True unless a scheduled template with a configured network path has network info the
            // network control marks invalid.
            return reportTemplate != null && (!reportTemplate.IsAutoGenerationScheduled || !reportTemplate.ScheduleInfo.IsNetworkPathConfigured || NetworkPathDetails.IsValidNetworkInfo);
        }

        private bool HasChangeInTime()
        {
            // A custom range is stored as StartTime, holding the range's end, plus Duration;
            // missing ends fall back to now. Picker 10:00 to 12:00 against StartTime 12:00 and
            // Duration 2 h is no change; moving the start to 9:00 gives 3 h and reports a change.
            DateTime selectionEnd = (SelectedTimeRange?.End ?? DateTime.Now).ToLocalTime();
            TimeSpan selectionDuration = (SelectedTimeRange?.End ?? DateTime.Now) - (SelectedTimeRange?.Start ?? DateTime.Now);
            bool hasChanged = SelectedReportTemplate?.ReportSchema?.Duration != selectionDuration ||
                   (SelectedReportTemplate?.ReportSchema?.StartTime ?? DateTime.Now).ToLocalTime() != selectionEnd;
            return hasChanged;
        }

        /// <summary>
        /// This method does the following checks when saving a report template.
        /// 1) Selected Report Template is valid, that it is not a null object.
        /// 2) Check to make sure a user has selected at least one source from the source tree view.
        /// 3) Check to make sure a user has selected at least one column from the column tree view.
        /// The method will check for these conditions before saving a selected report template.
        /// If these conditions are not met, informational dialogs will pop up informing the user on required action steps.
        /// </summary>
        private async Task ExecuteSaveReportTemplateCommand(ReportTemplateModel reportTemplate)
        {
            try
            {
                if (reportTemplate == null)
                {
                    reportTemplate = _selectedReportTemplate;
                }

                // Keeps the snapshot for restoring, unless HandleUnsavedTemplates already stored
                // one.
                if (_previousOriginalTemplate == null)
                {
                    _previousOriginalTemplate = _orginalReportTemplate;
                }

                UpdateReportTemplateDetails();

                // On failure the dialog has already listed each problem.
                if (!ValidateReportTemplate(reportTemplate))
                {
                    if (_newReportTemplate?.TemplateId.Equals(_selectedReportTemplate?.TemplateId) != true)  //restore original report if new report cancels
                    {
                        _orginalReportTemplate = _previousOriginalTemplate;
                        _newReportTemplate = _selectedReportTemplate;
                    }

                    return;
                }

                if (reportTemplate?.ReportSchema?.ReportSourceSelection == ResourceSelection.ALL)
                {
                    if (reportTemplate?.ReportSchema?.ReportFilters?.Any() == true)             //all sources are used, so clear any previously selected ones
                    {
                        reportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault()?.DataFilterSources?.Clear();
                    }
                }

                ReportTemplateValidationStatus status;
                // Saved templates are updated with credential validation first; new and copied
                // ones go through the name prompt, which removes the template on cancel only when
                // no snapshot exists, i.e. when HandleUnsavedTemplates started this save.
                if (SelectedReportTemplateState.SAVED_TEMPLATE.Equals(SelectedTemplateState))
                {
                    status = await _reportsManager.SaveReportTemplate(reportTemplate, NetworkPathDetails.Password, true);

                    if (status == ReportTemplateValidationStatus.PERMISSION_DENIED)
                    {
                        Log.Warn("Failed to save the report templates due to invalid export path details");
                        // A true answer retries without credential validation; any other answer
                        // leaves status at PERMISSION_DENIED.
                        var isSaveAsNew = _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.ReportExportFailureHeader,
                                                                                                                                PhoenixStrings.ReportExportFailureMessage,
                                                                                                                                new DialogButtonDefault(PhoenixStrings.SaveButton),
                                                                                                                                new DialogButtonCancel(PhoenixStrings.EditButton)));
                        if (isSaveAsNew == true)
                        {
                            status = await _reportsManager.SaveReportTemplate(reportTemplate, NetworkPathDetails.Password, false);
                            if (status == ReportTemplateValidationStatus.VALID)
                            {
                                SelectedTemplateState = SelectedReportTemplateState.SAVED_TEMPLATE;
                            }
                        }
                    }
                }
                else
                {
                    status = await ValidateAndSaveNewReportTemplate(reportTemplate, NetworkPathDetails.Password, _orginalReportTemplate == null);
                    if (status == ReportTemplateValidationStatus.VALID)
                    {
                        SelectedTemplateState = SelectedReportTemplateState.SAVED_TEMPLATE;
                    }
                }

                // Success re-snapshots the saved template and selects it; INVALID puts the
                // previous snapshot back into the manager and selects it, dropping the edits,
                // before showing the error.
                if (status == ReportTemplateValidationStatus.VALID)
                {
                    _orginalReportTemplate = CopyReportTemplateModel(_selectedReportTemplate);
                    RefreshSelection(reportTemplate);
                }
                else if (status == ReportTemplateValidationStatus.INVALID)
                {
                    if (_previousOriginalTemplate != null)
                    {
                        _reportsManager.Add(_previousOriginalTemplate);
                        RefreshSelection(_previousOriginalTemplate);
                    }
                    
                    Log.Debug("Failed to save the report templates");
                    _globalWindowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.SaveTemplateFailedMessage);
                }

                // Clearing it lets a selection setter that ran this save move on;
                // PERMISSION_DENIED instead restores the snapshot and keeps the current template
                // selected.
                _newReportTemplate = null;
                if (status == ReportTemplateValidationStatus.PERMISSION_DENIED)
                {
                    _orginalReportTemplate = _previousOriginalTemplate;             //restore previous original report if new report cancels
                    _newReportTemplate = _selectedReportTemplate;
                }
                
                _previousOriginalTemplate = null;
            }
            catch (Exception ex)
            {
                Log.Error("Error occurred while saving report templates", ex);
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.SaveTemplateFailedMessage);
            }
        }

        /// <summary>
        /// Collects every failed rule into one bulleted dialog rather than stopping at the first.
        /// Sources and time range are checked on the argument, columns and network path on the
        /// selected template. A custom range fails when invalid, missing an end, with a zero stored
        /// Duration, or ending after now, e.g. ending tomorrow at 09:00.
        /// </summary>
        private bool ValidateReportTemplate(ReportTemplateModel reportTemplate, bool saveAsNewTemplate = false)
        {
            var isValid = true;
            List<string> errors = new List<string>();

            if (reportTemplate?.ReportSchema?.ReportSourceSelection == ResourceSelection.SELECTED && reportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault()?.DataFilterSources?.Any() != true)   // validates SELECTED cameras are included in report
            {
                isValid = false;
                errors.Add(string.Format(PhoenixStrings.IncludeCamerasLabel, GetReportFilterSourceType()));
            }

            if (SelectedReportTemplate?.ReportSchema?.Fields?.Any(field => field.IsSelected) == false)     // validates some field type of report exists in report
            {
                isValid = false;
                errors.Add(PhoenixStrings.IncludeColumnInfoLabel);
            }

            if (reportTemplate?.ReportSchema?.ReportTimeRange == ReportTimeRangeType.CUSTOM)        // validates time selection
            {
                if (SelectedTimeRange?.IsValid != true ||
                    SelectedTimeRange?.Start == null ||
                    (reportTemplate.ReportSchema.Duration == TimeSpan.Zero) ||
                    SelectedTimeRange?.End == null || (SelectedTimeRange?.End ?? DateTime.Now).ToLocalTime() > DateTime.Now)
                {
                    isValid = false;
                    errors.Add(PhoenixStrings.InvalidDateRangeMessage);
                }
            }

            if (!HasValidNetworkPath(_selectedReportTemplate))
            {
                isValid = false;
                errors.Add(PhoenixStrings.InvalidNetworkPathMessage);
            }

            if (!isValid)
            {
                _globalWindowManager.ShowBulletedListConfirmationDialog(new BulletedListConfirmationDialogViewModel(
                                                                            PhoenixStrings.InvalidInputTitle,
                                                                            $"{PhoenixStrings.SaveReportValidationMessage}:",
                                                                            errors.ToArray(),
                                                                            new DialogButtonDefault(PhoenixStrings.OkButton))
                { IsHighlightedDialogText = true }, null);
            }

            return isValid;
        }
        /// <summary>
        /// Asks for a name unless one is given; an empty or cancelled name returns CANCEL and, when
        /// removeInvalid is set, removes the template from the manager. A given name is written to
        /// the title before saving. On PERMISSION_DENIED and a true answer it calls itself with the
        /// same name and validateCredentials false, so the name is not asked again.
        /// </summary>
        private async Task<ReportTemplateValidationStatus> ValidateAndSaveNewReportTemplate(ReportTemplateModel reportTemplate, string password, bool removeInvalid = true, string templateName = "", bool validateCredentials = true)
        {
            var isValid = ReportTemplateValidationStatus.VALID;
            if (reportTemplate == null)
            {
                return ReportTemplateValidationStatus.INVALID;
            }

            if (string.IsNullOrEmpty(templateName))
            {
                templateName = _globalWindowManager.ShowSaveReportTemplateWindow(reportTemplate.TemplateId, reportTemplate?.ReportSchema?.Title);
            }

            if (string.IsNullOrEmpty(templateName))
            {
                isValid = ReportTemplateValidationStatus.CANCEL;
                if (removeInvalid)
                {
                    await _reportsManager.RemoveReportTemplate(reportTemplate);
                }
            }
            else
            {
                reportTemplate.ReportSchema.Title = templateName;
                isValid = await _reportsManager.SaveReportTemplate(reportTemplate, password, validateCredentials);
            }

            if (isValid == ReportTemplateValidationStatus.PERMISSION_DENIED)
            {
                Log.Warn("Failed to save the report templates due to invalid export path details");
                var isSaveAsNew = _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.ReportExportFailureHeader,
                                                                                                                        PhoenixStrings.ReportExportFailureMessage,
                                                                                                                        new DialogButtonDefault(PhoenixStrings.SaveButton),
                                                                                                                        new DialogButtonCancel(PhoenixStrings.EditButton)));
                if (isSaveAsNew == true)
                {
                    isValid = await ValidateAndSaveNewReportTemplate(reportTemplate, password, removeInvalid, templateName, false);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Checks whether the selected report template can be saved as a new template.
        /// </summary>
        private bool CanExecuteSaveAsNewTemplateCommand()
        {
            // Needs a typed template and a valid network path; with no selection the first test is
            // true, as null differs from NONE, but HasValidNetworkPath then returns false.
            return SelectedReportTemplate?.ReportSchema?.ReportType != ReportType.NONE && HasValidNetworkPath(SelectedReportTemplate);
        }

        private async Task ExecuteSaveAsNewTemplateCommand()
        {
            if (_previousOriginalTemplate == null)
            {
                _previousOriginalTemplate = _orginalReportTemplate;
            }

            UpdateReportTemplateDetails();

            if (!ValidateReportTemplate(_selectedReportTemplate, true))
            {
                if (_newReportTemplate?.TemplateId.Equals(_selectedReportTemplate?.TemplateId) != true)  //restore original report if new report cancels
                {
                    _orginalReportTemplate = _previousOriginalTemplate;
                    _newReportTemplate = _selectedReportTemplate;
                }

                return;
            }

            // The new template is a copy with an empty TemplateId and the placeholder title, which
            // the name prompt offers for editing.
            var reportTemplateToBeAdded = CopyReportTemplateModel(_selectedReportTemplate);
            reportTemplateToBeAdded.TemplateId = string.Empty;
            reportTemplateToBeAdded.ReportSchema.Title = PhoenixStrings.NewUnsavedTemplateTitle;

            // A snapshot exists when Save As was chosen on its own; when the unsaved prompt ran
            // this, HandleUnsavedTemplates has already nulled it. Either way the snapshot moves to
            // _previousOriginalTemplate and is nulled here.
            var isDirectlyInvoked = _orginalReportTemplate != null;
            if (_orginalReportTemplate != null)
            {
                _previousOriginalTemplate = _orginalReportTemplate;
                _orginalReportTemplate = null; // hack to make this method run in one location instead of essentially two to alter the behavior just a bit
            }

            // removeInvalid keeps its default of true, so cancelling the name removes the copy.
            var isSaved = await ValidateAndSaveNewReportTemplate(reportTemplateToBeAdded, NetworkPathDetails.Password) == ReportTemplateValidationStatus.VALID;
            // After a save, and whenever the prompt ran this, the edited template's saved form
            // goes back into the manager and is selected; a direct, successful save then selects
            // the new copy.
            if (isSaved || !isDirectlyInvoked)
            {
                _reportsManager.Add(_previousOriginalTemplate);
                RefreshSelection(_previousOriginalTemplate);
            }

            if (isSaved && isDirectlyInvoked)
            {
                RefreshSelection(reportTemplateToBeAdded);
            }

            // A nulled snapshot is rebuilt from the previous one, and the last refresh keeps the
            // typed password.
            if ( _orginalReportTemplate == null )
            {
                _orginalReportTemplate = CopyReportTemplateModel(_previousOriginalTemplate);
            }
            
            _previousOriginalTemplate = null;
            _newReportTemplate = null;
            RefreshSelection(isRemovePassword: false);
        }

        /// <summary>
        /// This method is called by the ColumnsTreeGrid when any column in the TreeView control is expanded,
        /// collapsed or the user resizes the window.
        /// </summary>
        private void ExecuteReportGridTreeSizeChangedCommand()
        {
            // Grid layout changes only re-announce the count and recompute the first selected
            // column.
            NotifyPropertyChanged(nameof(NumberOfChildren));
            SetFirstSelectedColumn();
        }

        /// <summary>
        /// Second step in Execute Download Report Command.
        /// Checks whether 'Download' button is enabled.
        /// </summary>
        /// <returns>Boolean value indicating whether user can perform 'Download' button.</returns>
        private bool CanExecuteDownloadReportCommand()
        {
            return SelectedReportInfo != null && SelectedReportInfo?.Status == FileStatus.READY;
        }

        private async Task ExecuteDownloadReportCommand()
        {
            // Only READY files are downloaded; the same test as CanExecute is repeated when the
            // command runs.
            if (SelectedReportInfo?.Status != FileStatus.READY)
            {
                return;
            }

            try
            {
                // An extension without a dot gets one, e.g. "csv" becomes ".csv"; the file name is
                // sanitized before it seeds the save dialog.
                var fileNameExtension = SelectedReportInfo.FileNameExtension;
                if (!fileNameExtension.StartsWith("."))
                {
                    fileNameExtension = fileNameExtension.Insert(0, ".");
                }
                var filter = GetFilterByExtension(fileNameExtension);
                string saveLocation = _globalWindowManager.ShowSaveFileDialog(PhoenixStrings.SaveReportsTitle, fileNameExtension, filter, FilenameHelper.SanitizeFilename(SelectedReportInfo.FileName));
                if (saveLocation.IsNullOrEmpty())
                {
                    return;
                }

                // Create truncates an existing file, so a shorter download over a longer file
                // leaves none of that file's trailing bytes in place.
                using (FileStream writeStream = File.Create(saveLocation))
                {
                    if (!await _clientServiceRouter.WriteReportData(SelectedReportInfo, writeStream))
                    {
                        _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.SaveReportsTitle, PhoenixStrings.ReportDownloadFailureMessage));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to import the report details.", ex);
                _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.SaveReportsTitle, PhoenixStrings.ReportDownloadFailureMessage));
            }
        }

        /// <summary>
        /// Gets the save dialog file filter for the given extension.
        /// </summary>
        /// <param name="extension">The file name extension, including the leading dot.</param>
        /// <returns>The file filter string.</returns>
        private string GetFilterByExtension(string extension)
        {
            // Builds a description and pattern pair, e.g. ".xlsx" gives "xlsx (*.xlsx)|*.xlsx";
            // ".csv", ".pdf" and ".txt" use localized descriptions instead, followed by "|*.csv"
            // and so on. string.Equals is ordinal, so ".CSV" gets the generic form.
            var filter = $"{extension.TrimStart('.')} (*{extension})";
            if (extension?.Equals(".csv") == true)
            {
                filter = PhoenixStrings.FileFilterDescriptionForCSV;
            }
            else if (extension?.Equals(".pdf") == true)
            {
                filter = PhoenixStrings.FileFilterDescriptionForPDF;
            }
            else if (extension?.Equals(".txt") == true)
            {
                filter = PhoenixStrings.FileFilterDescriptionForPlainText;
            }
            return filter + $"|*{extension}";
        }

        /// <summary>
        /// Handles when a report template is added or removed.
        /// </summary>
        private void HandleReportTemplateCollectionChanged()
        {
            RefreshSelection();
        }

        /// <summary>
        /// Refresh collection View to target a specific report info
        /// </summary>
        private void RefreshSelection(ReportTemplateModel reportTemplate = null, bool isRemovePassword = true)
        {
            // Clears the typed network password unless told not to, so a password is not carried
            // from one template to another.
            if (isRemovePassword)
            {
                NetworkPathDetails.ClearNetworkPassword();
            }

            if (AvailableTemplates.IsEmpty)
            {
                SelectedReportTemplate = null;
                return;
            }

            if (reportTemplate != null)
            {
                // MoveCurrentTo on a template the view hides leaves no current item;
                // MoveCurrentToNext then moves from before the start to the first template.
                AvailableTemplates.MoveCurrentTo(reportTemplate);
            }

            if (AvailableTemplates.CurrentItem == null)
            {
                AvailableTemplates.MoveCurrentToNext();
            }

            // An existing selection is replaced only when the requested template is the current
            // item by TemplateId; RefreshSelection() with a template already selected changes only
            // the file list.
            if (SelectedReportTemplate == null ||
                (reportTemplate != null && reportTemplate?.TemplateId == (AvailableTemplates?.CurrentItem as ReportTemplateModel)?.TemplateId))
            {
                SelectedReportTemplate = AvailableTemplates?.CurrentItem as ReportTemplateModel;
            }

            if (ReportFileInfoList != null)
            {
                ReportFileInfoList.Refresh();
            }
        }

        private void HandleUnsavedTemplates(bool isTabSelectionChanged = false)
        {
            UpdateReportTemplateDetails();

            // Nothing to prompt for when nothing is selected, or the selection equals a snapshot
            // that has a type and no password was typed.
            if (SelectedReportTemplate == null ||
                (_selectedReportTemplate?.Equals(_orginalReportTemplate) == true &&
                    _orginalReportTemplate?.ReportSchema?.ReportType != ReportType.NONE &&       //resolves prompt for Save/Don't Save when a copied, unsaved template selected
                        NetworkPathDetails.Password.Length == 0))
            {
                return;
            }

            if (_orginalReportTemplate != null)
            {
                // A copy of the snapshot is kept for revert and restore; outside a tab change the
                // snapshot is nulled, which the save and save-as commands read as being run from
                // this prompt.
                _previousOriginalTemplate = CopyReportTemplateModel(_orginalReportTemplate);

                //this sets the last report seen before dialog displays; this may not be the initially selected report whose data was loaded 
                //restored from Save/Save as, if either path, or from save no

                if (!isTabSelectionChanged)
                {
                    _orginalReportTemplate = null;
                }
            }
            // Three cases: a never-saved template still without a type is reverted, i.e. removed,
            // with no dialog; a never-saved template with a type gets Save and Don't Save; a saved
            // template that changed, or is scheduled with a network path and has a typed password,
            // also gets Save As New.
            if (_previousOriginalTemplate?.ReportSchema?.ReportType == ReportType.NONE && SelectedReportTemplate?.ReportSchema?.ReportType == ReportType.NONE)
            {
                ShowSaveReportTemplateWindow(null, null);
            }
            else if (_previousOriginalTemplate?.ReportSchema?.ReportType == ReportType.NONE)
            {
                ShowSaveReportTemplateWindow(SaveReportTemplateCommand);
            }
            else if (_previousOriginalTemplate?.Equals(SelectedReportTemplate) == false || SelectedReportTemplate.IsAutoGenerationScheduled && (SelectedReportTemplate.ScheduleInfo?.IsNetworkPathConfigured ?? false) && NetworkPathDetails.Password.Length > 0)
            {
                ShowSaveReportTemplateWindow(SaveReportTemplateCommand, SaveAsNewTemplateCommand);
            }
        }

        private void ShowSaveReportTemplateWindow(ICommand saveTemplateChangesCommand = null, ICommand saveAsNewTemplateCommand = null)
        {
            try
            {
                ConfirmationDialogViewModel confirmationDialog = null;

                // Don't Save runs RevertReportTemplateCommand and Save passes the selected
                // template to the save command; with no save command the revert runs at once if it
                // can.
                if (saveAsNewTemplateCommand != null && saveTemplateChangesCommand != null)
                {
                    confirmationDialog = new ConfirmationDialogViewModel(
                        PhoenixStrings.SaveTemplateConfirmationWindowTitle,
                        string.Format(PhoenixStrings.SaveTemplateConfirmationWindowText,
                        SelectedReportTemplate.ReportSchema.Title),
                        600d,
                        new DialogButtonCancel(PhoenixStrings.DoNotSaveTemplateButtonText, RevertReportTemplateCommand),
                        new DialogButtonModel(PhoenixStrings.SaveAsNewTemplateButtonText, saveAsNewTemplateCommand),
                        new DialogButtonDefault(PhoenixStrings.SaveTemplateChangesButtonText, saveTemplateChangesCommand, SelectedReportTemplate));
                }
                else if (saveTemplateChangesCommand != null)
                {
                    confirmationDialog = new ConfirmationDialogViewModel(
                        PhoenixStrings.SaveTemplateConfirmationWindowTitle,
                        string.Format(PhoenixStrings.SaveNewTemplateConfirmationWindowText, SelectedReportTemplate.ReportSchema.Title),
                        new DialogButtonCancel(PhoenixStrings.DoNotSaveTemplateButtonText, RevertReportTemplateCommand),
                        new DialogButtonDefault(PhoenixStrings.SaveTemplateChangesButtonText, saveTemplateChangesCommand, SelectedReportTemplate));
                }
                else
                {
                    RevertReportTemplateCommand.ExecuteIfCan();
                }

                if (confirmationDialog != null)
                {
                    _globalWindowManager.ShowConfirmationDialog(confirmationDialog);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while showing Save Template window", ex);
            }
        }

        /// <summary>
        /// handler for validating reportType and update available sources and columns based on reportType 
        /// </summary>
        private bool ValidateAndHandleReportTypeChanged(ReportType reportType)
        {
            // Only a new template with a real type is checked; any other case is accepted
            // unchanged.
            if (reportType == ReportType.NONE || !SelectedTemplateState.Equals(SelectedReportTemplateState.NEW_TEMPLATE))
            {
                return true;
            }

            // Local is matched to the opposite of IsVxSystemSelected, so a local selection takes a
            // local schema.
            var reportSchema = _reportsManager.ReportSchemas?.FirstOrDefault(schema => schema.ReportType.Equals(reportType) && schema.Local == !_siteListManager.IsVxSystemSelected);
            if (reportSchema == null)
            {
                _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                   PhoenixStrings.SaveChangesLabel,
                   PhoenixStrings.ReportTemplateNotExistText,
                   new DialogButtonDefault()));
                // false makes the SelectedReportType setter restore the previous type.
                return false;
            }

            if (SelectedReportTemplateState.NEW_TEMPLATE.Equals(SelectedTemplateState))
            {
                // NONE returned above, so this sets SelectAllColumns to true and every field of
                // the new schema is ticked below.
                SelectAllColumns = !_selectedReportType.Equals(ReportType.NONE);
            }

            var title = SelectedReportTemplate?.ReportSchema?.Title ?? string.Empty;
            // The schema is replaced by a copy of the manager's one, keeping the title typed so
            // far; a null copy falls back to an empty schema.
            SelectedReportTemplate.ReportSchema = reportSchema?.Copy() ?? new ReportSchemaModel();
            SelectedReportTemplate.ReportSchema.Title = title;

            if (SelectedReportTemplate.ReportSchema?.ReportFilters?.FirstOrDefault() is ReportFilterModel reportFilterModel && _siteListManager.IsVxSystemSelected)
            {
                var siteId = _siteListManager.SelectedSite?.SystemId;
                reportFilterModel.SiteId = siteId;
            }
            // Every filter, the first included, then takes the template's own SiteId, which
            // GetEmptyReportTemplate set to the site's SystemId for a VX system and null
            // otherwise.
            foreach (var reportFilter in SelectedReportTemplate.ReportSchema.ReportFilters)
            {
                reportFilter.SiteId = SelectedReportTemplate.SiteId;
            }

            if (SelectAllColumns == true)
            {
                ExecuteSelectAllColumnCommand(true);
            }

            this.NotifyPropertyChanged(nameof(SourceSelectionStatusMessage));
            this.NotifyPropertyChanged(nameof(SourceSelectionPanelHeader));

            return true;
        }

        /// <summary>
        /// This method is executed in response to the <see cref="ColumnSelectionChangedCommand"/> as a result of the
        /// user checking or un-checking all columns via the UI SelectAll control. 
        /// </summary>
        /// <param name="isSelected">true if all columns should be checked; otherwise false</param>
        private void ExecuteSelectAllColumnCommand(bool isSelected)
        {
            // Returns while the guard flag is up, so recomputing SelectAllColumns elsewhere never
            // ticks or clears every field.
            if (_shouldExecuteSelectAllCommand || SelectedReportTemplate == null || SelectedReportTemplate.ReportSchema == null)
            {
                return;
            }

            // Each top-level field is set and its subtree follows; the count and tri-state are
            // recomputed afterwards.
            foreach (var field in SelectedReportTemplate?.ReportSchema?.Fields)
            {
                field.IsSelected = isSelected;
                SetSelectionOnChildFields(field);
            }

            SetNumberOfChildren();
            SetSelectAllFieldStatus();
        }

        /// <summary>
        /// This method is executed by <see cref="ColumnSelectionChangedCommand"/> in response to the user checking or
        /// un-checking pre-computed columns on the UI. 
        /// </summary>
        /// <param name="reportField">The <see cref="ReportFieldModel"/> whose selection has changed</param>
        private void ExecuteColumnSelectionChangedCommand(ReportFieldModel reportField)
        {
            // The guard is up while the tree and tri-state settle, so the SelectAllColumns change
            // does not run the select-all command.
            _shouldExecuteSelectAllCommand = true;
            SetSelectionOnChildFields(reportField);
            SetSelectionOnParentField(reportField);
            SetSelectAllFieldStatus();
            _shouldExecuteSelectAllCommand = false;
            SetNumberOfChildren();
        }

        /// <summary>
        /// Called on the two selection update methods after we have determined that a user has selected or
        /// unselected a field in the pre computed columns tree view on the right side of the UI.
        /// This method checks and selects those child fields that fall under any selected parent field.
        /// </summary>
        /// <param name="reportField">The <see cref="ReportFieldModel"/> whose selection has changed</param>
        private void SetSelectionOnChildFields(ReportFieldModel reportField)
        {
            // Copies a field's state down its whole subtree, e.g. unticking a parent unticks its
            // children and grandchildren.
            if (reportField.ChildFields == null)
            {
                return;
            }

            foreach (var childField in reportField.ChildFields)
            {
                childField.IsSelected = reportField.IsSelected;

                SetSelectionOnChildFields(childField);
            }
        }

        /// <summary>
        /// Called on the two selection update methods after we have determined that a user has selected or
        /// unselected a field in the pre computed columns tree view on the right side of the UI.
        /// This method checks and selects those parent fields that fall under any selected child field.
        /// </summary>
        /// <param name="reportField">The <see cref="ReportFieldModel"/> whose selection has changed</param>
        private void SetSelectionOnParentField(ReportFieldModel reportField)
        {
            // Walks up from the changed field: each parent is ticked when this field or any
            // sibling is ticked, else unticked. Unticking the last ticked child of A, whose parent
            // R has another ticked child, unticks A but keeps R ticked.
            if (reportField.Parent == null)
            {
                return;
            }

            if (reportField.IsSelected || reportField.Parent.ChildFields.Any(child => child.IsSelected))
            {
                reportField.Parent.IsSelected = true;
            }
            else
            {
                reportField.Parent.IsSelected = false;
            }

            SetSelectionOnParentField(reportField.Parent);
        }

        private void SetSelectAllFieldStatus()
        {
            // Looks only at top-level fields: all ticked gives true, some gives null, none gives
            // false. An empty list counts as all ticked and a missing list as none.
            var isAllColumnsChecked = _selectedReportTemplate?.ReportSchema?.Fields?.All(field => field.IsSelected) ?? false;
            var isColumnsChecked = _selectedReportTemplate?.ReportSchema?.Fields?.Any(field => field.IsSelected) ?? false;
            if (isAllColumnsChecked)
            {
                SelectAllColumns = true;
            }
            else if (isColumnsChecked)
            {
                SelectAllColumns = null;
            }
            else
            {
                SelectAllColumns = false;
            }
        }

        /// <summary>
        /// Set/Updates the NumberOfChildren property.
        /// </summary>
        private void SetNumberOfChildren()
        {
            // Counts ticked leaf fields; a parent's own tick is ignored. A with leaves a1 ticked
            // and a2 unticked, plus leaf B ticked, gives 2.
            NumberOfChildren = 0;
            if (_selectedReportTemplate?.ReportSchema?.Fields != null)
            {
                foreach (var field in _selectedReportTemplate?.ReportSchema?.Fields)
                {
                    NumberOfChildren = FindNumberOfChildren(field, NumberOfChildren);
                }
            }

            this.NotifyPropertyChanged(nameof(NumberOfChildren));
            SetFirstSelectedColumn();
        }

        private void SetFirstSelectedColumn()
        {
            // Takes the first ticked top-level field and, if it has children, the first ticked
            // leaf under it; when no top-level field is ticked the previous value stays.
            var field = _selectedReportTemplate?.ReportSchema?.Fields?.FirstOrDefault(f => f?.IsSelected ?? true) ?? null;
            if (field != null)
            {
                if (field.ChildFields.Count > 0)
                {
                    FirstSelectedColumn = GetFirstSelectedField(field);
                }
                else
                {
                    FirstSelectedColumn = field;
                }
            }
        }

        /// <summary>
        /// Returns the first ticked child leaf; a child with children of its own is searched
        /// instead, and its result, even null, is returned without looking at later children.
        /// </summary>
        private ReportFieldModel GetFirstSelectedField(ReportFieldModel field)
        {
            foreach (var f in field.ChildFields)
            {
                if (f.ChildFields.Count > 0)
                {
                    return GetFirstSelectedField(f);
                }

                if (f.IsSelected)
                {
                    return f;
                }
            }
            return null;
        }

        /// <summary>
        /// Return number of children that are selected.
        /// </summary>
        /// <param name="reportField">the parent ReportField</param>
        /// <param name="count">count</param>
        /// <returns>int value of the number of children that are selected</returns>
        private int FindNumberOfChildren(ReportFieldModel reportField, int count)
        {
            // The running count passes through the recursion and is returned; a null field leaves
            // it unchanged.
            if (reportField?.ChildFields.Count > 0)
            {
                foreach (var child in reportField.ChildFields)
                {
                    count = FindNumberOfChildren(child, count);
                }
            }
            else if (reportField?.IsSelected == true)
            {
                count++;
            }

            return count;
        }

        private string GetNextTemplateName(string templateName)
        {
            // Copying "Daily" with "Daily" present returns "Daily - Copy" when that title is free,
            // else the first free name from "Daily - Copy (2)" up. Copying "Daily - Copy (2)"
            // turns its suffix into the pattern "Daily - Copy ({0}) - Copy", giving "Daily - Copy
            // (2) - Copy" when free.
            int maxLength = templateName.Length > MAX_TEMPLATE_NAME_LENGTH ? MAX_TEMPLATE_NAME_LENGTH : templateName.Length;
           
            templateName = templateName.Substring(0, maxLength);
            // Only titles of templates whose SiteId equals the selected site's SystemId are
            // compared; with no site selected that is templates with a null SiteId.
            var templateNames = _reportsManager.ReportTemplates.Where(template => template.SiteId == _siteListManager.SelectedSite?.SystemId).Select(template => template.ReportSchema.Title).ToList();
            string initialNewTemplateName = string.Empty;

            Regex postfixPattern = new Regex(TEMPLATE_INDEX_REG_PATTERN, RegexOptions.None);
            if (postfixPattern.IsMatch(templateName))
            {
                initialNewTemplateName = postfixPattern.Replace(templateName, TEMPLATE_INDEX_PATTERN, 1);
                initialNewTemplateName += TEMPLATE_INDEX_POSTFIX;
            }
            else
            {
                initialNewTemplateName = templateName + TEMPLATE_INDEX_PATTERN;
            }

            return GetNextName(templateName, initialNewTemplateName, templateNames, 2, TEMPLATE_INDEX_POSTFIX);
        }

        /// <summary>
        /// An unused name comes back unchanged. Otherwise index counts up from startingNameIndex
        /// past each taken formatted name; if the first index was free and name plus
        /// postfixForFirstItem is free too, that shorter form wins. Existing names go through
        /// Path.GetFileNameWithoutExtension, so "Plan.v2" is compared as "Plan".
        /// </summary>
        private string GetNextName(string name, string namingWithPattern, IList<string> existingNames, int startingNameIndex = 1, string postfixForFirstItem = "")
        {
            if (!existingNames.Any(existingName => name?.Equals(Path.GetFileNameWithoutExtension(existingName)) ?? false))
            {
                return name;
            }

            int index = startingNameIndex;
            while (existingNames.Any(existingName => string.Equals(Path.GetFileNameWithoutExtension(existingName), string.Format(namingWithPattern, index))))
            {
                index++;
            }

            if (index == startingNameIndex && !existingNames.Any(existingName => (name + postfixForFirstItem)?.Equals(Path.GetFileNameWithoutExtension(existingName)) ?? false))
            {
                return name + postfixForFirstItem;
            }

            return string.Format(namingWithPattern, index);
        }

        private bool CanExecuteGenerateReportCommand()
        {
            var hasUnsavedChanges = _selectedReportTemplate?.Equals(_orginalReportTemplate) == false;   //prevents report generation prior to cached template info being updated after selection

            if (!hasUnsavedChanges && SelectedReportTemplate?.ReportSchema?.ReportTimeRange == ReportTimeRangeType.CUSTOM)
            {
                hasUnsavedChanges = HasChangeInTime();
            }

            var isSourcesAvailable = _selectedReportTemplate?.ReportSchema?.ReportSourceSelection != ResourceSelection.SELECTED ||
                _selectedReportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault()?.DataFilterSources?.Any() == true;

            var isTimeRangeValid = SelectedReportTemplate?.ReportSchema?.ReportTimeRange != ReportTimeRangeType.CUSTOM ||
                (SelectedTimeRange?.IsValid == true && SelectedTimeRange?.Start != null && SelectedTimeRange?.End != null);

            var isNotEmpty = !string.IsNullOrWhiteSpace(ReportFileName);

            // Generating needs a saved, unedited template with an unmoved custom range, sources
            // when SELECTED is chosen, at least one ticked field, a non-blank file name and, for a
            // custom range, a valid range with both ends.
            var isSaveRequired = SelectedReportTemplateState.SAVED_TEMPLATE.Equals(SelectedTemplateState);

            return isSaveRequired && !hasUnsavedChanges && isSourcesAvailable && SelectedReportTemplate?.ReportSchema?.Fields?.Any(field => field.IsSelected) == true // validates some field type of report exists in report
                && isNotEmpty && isTimeRangeValid;
        }

        private async void ExecuteGenerateReportCommand()
        {
            // The trimmed name is sent, and a non-null result is added to the manager's file list
            // before the name box is trimmed too.
            var reportInfo = await _clientServiceRouter.GenerateReport(SelectedReportTemplate, ReportFileName?.Trim(), _reportsManager.Reports?.SerReports);
            if (reportInfo != null)
            {
                _reportsManager.Add(reportInfo);
                ReportFileName = ReportFileName?.Trim();
            }
        }

        private bool CanExecuteRemoveFileInfoCommand()
        {
            // Files still generating cannot be removed.
            return SelectedReportInfo != null && !(SelectedReportInfo.Status == FileStatus.GENERATING);
        }

        private async Task ExecuteRemoveFileInfoCommand()
        {
            var fileInfo = SelectedReportInfo;
            if (fileInfo != null)
            {
                // Only a true answer removes, and the local entry is removed only after the
                // service reports success.
                if (_globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RemoveFileInfoHeader,
                                                                    string.Format(PhoenixStrings.RemoveFileInfoMessage, fileInfo?.FileName),
                                                            new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                                                            new DialogButtonModel(PhoenixStrings.OkButton))) == true)
                {
                    if (await _clientServiceRouter.RemoveReport(fileInfo))
                    {
                        _reportsManager.Remove(fileInfo);
                    }
                }
            }
        }

        private void UpdateSelectedTimeRange()
        {
            if (SelectedReportTemplate?.ReportSchema?.ReportTimeRange == ReportTimeRangeType.CUSTOM)
            {
                // StartTime is the range's end and Duration is subtracted from it, e.g. StartTime
                // 12:00 with Duration 2 h gives 10:00 to 12:00. The field is written directly and
                // the notices raised by hand.
                DateTime? startTime = (SelectedReportTemplate?.ReportSchema?.StartTime ?? DateTime.Now).Subtract(SelectedReportTemplate?.ReportSchema?.Duration ?? TimeSpan.Zero);
                _selectedTimeRange = new DateTimeRangeNullable(startTime, SelectedReportTemplate?.ReportSchema?.StartTime ?? DateTime.Now);
                this.NotifyPropertyChanged(nameof(SelectedTimeRange));
                NotifyTimeRangeEnds();
            }
        }

        private void ExecuteDateTimePickerLoaded()
        {
            UpdateSelectedTimeRange();
        }

        private void ExecuteReportFileListPreviewKeyDownCommand(KeyEventArgs eventArg)
        {
            var keyHandled = false;
            try
            {
                // Delete runs RemoveFileInfoCommand, which acts on SelectedReportInfo rather than
                // the passed item; other keys go to PerformKeySelection. Return, Left and Right
                // are always marked handled.
                if (eventArg.Key == Key.Delete)
                {
                    RemoveFileInfoCommand.Execute(ReportFileInfoList?.CurrentItem);
                    keyHandled = true;
                }
                else
                {
                    keyHandled = ReportFileInfoList.PerformKeySelection(eventArg.Key);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in executing preview key operations", ex);
            }
            finally
            {
                // mark key as handled to prevent arrow keys from doubling back with a focus change after a delay
                eventArg.Handled = keyHandled || eventArg.Key == Key.Return ||
                    eventArg.Key == Key.Left || eventArg.Key == Key.Right;
            }
        }

        private void ExecuteReportTemplateListPreviewKeyDownCommand(KeyEventArgs eventArg)
        {
            var keyHandled = false;
            try
            {
                // Delete runs DeleteReportTemplateCommand, which confirms and deletes
                // SelectedReportTemplate; other keys go to PerformKeySelection with the current
                // selection.
                if (eventArg.Key == Key.Delete)
                {
                    DeleteReportTemplateCommand.Execute(AvailableTemplates?.CurrentItem);
                    keyHandled = true;
                }
                else
                {
                    keyHandled = AvailableTemplates.PerformKeySelection(SelectedReportTemplate, eventArg.Key);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in executing preview key operations", ex);
            }
            finally
            {
                // mark key as handled to prevent arrow keys from doubling back with a focus change after a delay
                eventArg.Handled = keyHandled || eventArg.Key == Key.Return ||
                    eventArg.Key == Key.Left || eventArg.Key == Key.Right;
            }
        }

        private ReportTemplateModel GetEmptyReportTemplate()
        {
            var systemId = _siteListManager.SelectedSite?.SystemId;
            // A new template gets the placeholder title, the site's SystemId and weekly
            // recurrence; with a VX system it gets one filter for that site, otherwise SiteId goes
            // back to null so the local template filter shows it.
            var reportTemplate = new ReportTemplateModel { ReportSchema = new ReportSchemaModel() { Title = PhoenixStrings.NewUnsavedTemplateTitle }, SiteId = systemId,
                ScheduleInfo = new ScheduleInfoModel { RecurInfoModel = new RecurInfoModel { RecurType = RecurrenceType.WEEKLY } } };

            if (_siteListManager.IsVxSystemSelected)
            {
                reportTemplate.ReportSchema.ReportFilters.Add(new ReportFilterModel() { SiteId = systemId });
            }
            else
            {
                reportTemplate.SiteId = null;
            }
            return reportTemplate;
        }

        private void UpdateReportTemplateDetails()
        {
            if (SelectedReportTemplate == null)
            {
                return;
            }

            // A moved custom range is written back as StartTime = end and Duration = end minus
            // start, both cut to whole seconds; 10:00:00.7 to 12:00:30.2 stores 12:00:30 and
            // 2:00:30.
            if (SelectedReportTemplate?.ReportSchema?.ReportTimeRange == ReportTimeRangeType.CUSTOM && HasChangeInTime())
            {
                SelectedReportTemplate.ReportSchema.StartTime = (SelectedTimeRange?.End ?? DateTime.Now.ToUniversalTime()).Truncate(TruncateType.SECOND);

                SelectedReportTemplate.ReportSchema.Duration = (SelectedTimeRange?.End ?? DateTime.Now.ToUniversalTime()).Truncate(TruncateType.SECOND) -
                    (SelectedTimeRange?.Start ?? DateTime.Now.ToUniversalTime()).Truncate(TruncateType.SECOND);
            }

            // Requires ScheduleInfo; path and user name are copied from the network control's
            // current model.
            SelectedReportTemplate.ScheduleInfo.NetworkPath = NetworkPathDetails.NetworkInfo?.NetworkPath;
            SelectedReportTemplate.ScheduleInfo.NetworkUserName = NetworkPathDetails.NetworkInfo?.NetworkUserName;
        }

        private void RefreshGeneratingReportsTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread and starts RefreshGeneratingReports without awaiting it.
            RefreshGeneratingReports().RunAsync();
        }

        /// <summary>
        /// Starts the timer used to refresh report generating reports.
        /// </summary>
        private void StartRefreshGeneratingReportsTimerIfNeeded()
        {
            if (IsCleanedUp)
            {
                return; // to stop timer asynchronously refreshing properties after view closes.
            }

            try
            {
                // just call the method to determine if there are generating reports - don't waste time shoving it in a variable only to count them.
                if (GetSerenityGeneratingReports()?.Any() == true)
                {
                    // Started only while at least one Serenity report is GENERATING; once none
                    // remain, polling stops until the next file list change.
                    _refreshGeneratingReportsTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                // assume worst case and start refreshing anyway in case one of those types was possibly generating and it failed.
                _refreshGeneratingReportsTimer.Start();
            }
        }

        /// <summary>
        /// Returns any generating serenity reports.
        /// </summary>
        /// <returns>The generating serenity reports.</returns>
        private IEnumerable<FileInfoModel> GetSerenityGeneratingReports()
        {
            // Only GENERATING files with a SerReport are polled. The query is lazy, so each
            // enumeration reads the list again.
            return _reportsManager.ReportFileInfoList?.Where(r => (r.Status == FileStatus.GENERATING) && r.SerReport != null);
        }

        /// <summary>
        /// Refresh those generating reports that are still pending for local system.
        /// </summary>
        private async Task RefreshGeneratingReports()
        {
            if (IsCleanedUp)
            {
                return; // to stop timer asynchronously refreshing properties after view closes.
            }

            try
            {
                // ToList takes a fixed set, so the manager's list can change while each report is
                // refreshed.
                var serGeneratingReportsInfo = GetSerenityGeneratingReports()?.ToList();

                if (serGeneratingReportsInfo != null)
                {
                    foreach (var report in serGeneratingReportsInfo)
                    {
                        // Each refreshed report goes back to the manager as a file info for the
                        // first of the file's site ids; a null result leaves the entry as it is.
                        var updatedSerReport = await report.SerReport.Refresh();
                        if (IsCleanedUp)
                        {
                            return; // to stop timer asynchronously refreshing properties after view closes.
                        }

                        if (updatedSerReport != null)
                        {
                            _reportsManager.Add(updatedSerReport.ToFileInfoModel(report.SiteId.FirstOrDefault()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                // Decides whether to poll again, also after an exception.
                StartRefreshGeneratingReportsTimerIfNeeded();
            }
        }
    }
}
