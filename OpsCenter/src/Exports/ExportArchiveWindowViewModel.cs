/*
 * Backs a window that lists exported data sets. It loads them from the export server into an
 * observable collection, reloads them every five seconds and whenever a refresh message arrives,
 * and filters the shown view by free text and by selected tags. Commands let the user trash,
 * permanently delete, rename, retry, cancel, download or reveal an export. Most destructive
 * actions go through the shared confirmation dialog and then reload the list. One in-flight load
 * request is kept in a field, so timer ticks skip while a load runs and explicit reloads cancel
 * it. Cleanup must be called to stop the timer and detach the messenger and dialog handlers.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Networking;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using Dranetia.Serenity.Resources;
using System.IO;
using Process = System.Diagnostics.Process;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Reflection;
using System.Windows;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// View model for the export archive window; the view binds to ExportsView, the filter
    /// properties, the dialog view models and the commands below.
    /// </summary>
    public class ExportArchiveWindowViewModel : SeViewModelBase
    {
        /// <summary>
        /// Outcome recorded by the OK button of the low-disk-space dialog; the download handler
        /// reads it right after showing that dialog to decide whether to abort.
        /// </summary>
        private enum ExportDownloadActions
        {            
            Continue,
            Cancel
        }

        /// <summary>
        /// Poll period of the reload timer, 5000 ms; a tick that lands while a load is still
        /// running does nothing, so loads never overlap through the timer.
        /// </summary>
        private const int EXPORT_REQUEST_TIMER_MS = 5000;
        /// <summary>
        /// Folder name, taken relative to the executing assembly's directory, whose total file size
        /// is added to the free-space check when downloading with the player.
        /// </summary>
        private const string EXPORT_PLAYER_PATH = "VideoXpert Player";

        /// <summary>
        /// If any process with this name is running, a download with the player is refused with an
        /// error dialog.
        /// </summary>
        private const string EXPORT_PLAYER_PROCESS_NAME = "VideoXpert VxPlayer";
        private readonly ExportDownloadManager _exportDownloadManager;
        protected readonly ExportSerenityManager _exportSerenityManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISecurityManager _securityManager;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// ContextIdle priority lets ticks run only after higher-priority dispatcher work; Cleanup
        /// stops the timer and sets this field to null.
        /// </summary>
        private DispatcherTimer _requestExportsTimer = new DispatcherTimer(DispatcherPriority.ContextIdle);
        private string _infoMessage;
        /// <summary>
        /// Load currently running, or null when idle; LoadExportArchiveList sets and clears it, and
        /// the timer checks it to skip overlapping loads.
        /// </summary>
        private LoadExportArchiveListRequest _currentLoadRequest;
        /// <summary>
        /// Wraps ExportArchiveList; it is passed to each load request and is also queried when
        /// deleting all failed exports.
        /// </summary>
        private readonly ThreadSafeListWrapper<ExportedDataSetModel> _exportArchiveListThreadSafe;
        private bool _isLoading;
        private ExportConfirmationDialogViewModel _confirmationDialogViewModel;
        private ExportPasswordDialogViewModel _exportPasswordDialogViewModel;
        private ExportEditDialogViewModel _exportEditDialogViewModel;
        private List<DownloadExportOption> _downloadExportOptions;
        private bool _isButtonEnabled;
        /// <summary>
        /// Raw list of exports; the view should bind to ExportsView, the filtered default view over
        /// this collection, to get filtering.
        /// </summary>
        public ObservableCollection<ExportedDataSetModel> ExportArchiveList { get; } = new ObservableCollection<ExportedDataSetModel>();
        /// <summary>
        /// The wrapper and the view are created before the first load starts, because the load uses
        /// the wrapper and then refreshes the view. The first timer tick comes five seconds later
        /// and returns early if that first load is still running.
        /// </summary>
        public ExportArchiveWindowViewModel(IGlobalWindowManager globalWindowManager, ExportManager exportManager, ISecurityManager securityManager, IDispatcher dispatcher)
        {
            _exportDownloadManager = exportManager.ExportDownloadManager;
            _exportSerenityManager = exportManager.ExportSerenityManager;
            _globalWindowManager = globalWindowManager;

            _securityManager = securityManager;
            _dispatcher = dispatcher;
            TrashExportCommand = new RelayCommand<ExportedDataSetModel>(ExecuteTrashExportCommand);
            EditExportCommand = new RelayCommand<ExportedDataSetModel>(ExecuteEditExportCommand);
            DownloadExportCommand = new RelayCommand<object[]>(ExecuteDownloadExportCommand);
            CancelDownloadExportCommand = new RelayCommand<ExportedDataSetModel>(ExecuteCancelDownloadExportCommand);
            RetryExportCommand = new AsyncDelegateCommand<ExportedDataSetModel>(ExecuteRetryExportCommand);
            CancelExportCommand = new RelayCommand<ExportedDataSetModel>(ExecuteCancelExportCommand);
            ShowDownloadedExportCommand = new RelayCommand<ExportedDataSetModel>(ExecuteShowDownloadedExportCommand);
            ClearFilterCommand = new RelayCommand(ExecuteClearFilterCommand);
            ClearFilterTextCommand = new RelayCommand(ExecuteClearFilterTextCommand);
            ViewTrashBinCommand = new RelayCommand(ExecuteViewTrashBinCommand);
            DeleteSelectedExportsCommand = new RelayCommand(ExecuteDeleteSelectedExportsCommand);
            DeleteAllFailedExportsCommand = new RelayCommand(ExecuteDeleteAllFailedExportsCommand);

            ConfirmationDialogViewModel = new ExportConfirmationDialogViewModel();
            ExportPasswordDialogViewModel = new ExportPasswordDialogViewModel();
            ExportEditDialogViewModel = new ExportEditDialogViewModel();
            // Lets other parts of the program force a reload; Cleanup removes this registration.
            Messenger.Default.Register<RefreshExportArchiveListMessage>(this, ReceiveRefreshExportArchiveListMessage);
            _exportArchiveListThreadSafe = new ThreadSafeListWrapper<ExportedDataSetModel>(ExportArchiveList);

            ExportsView = (CollectionView)CollectionViewSource.GetDefaultView(ExportArchiveList);
            ExportsView.Filter = OnFilter;

            // Fire-and-forget first load; any exception is logged inside LoadExportArchiveList.
            LoadExportArchiveList().RunAsync();

            _requestExportsTimer.Interval = TimeSpan.FromMilliseconds(EXPORT_REQUEST_TIMER_MS);
            _requestExportsTimer.Tick += RequestExportsTimer_Elapsed;
            _requestExportsTimer.IsEnabled = true;

            _selectedTags = new ObservableCollection<object>();
            _selectedTags.CollectionChanged += SelectedTagsChanged;
            RefreshTags().RunAsync();

            ExportEditDialogViewModel.PropertyChanged += ExportEditDialogViewModel_PropertyChanged;
            ConfirmationDialogViewModel.PropertyChanged += ConfirmationDialogViewModel_PropertyChanged;
            // Sets the initial state, which is enabled because neither dialog has been shown yet.
            SetIsButtonEnabledState();
        }

        /// <summary>
        /// Only changes to IsDisplayed matter here; other property changes on the dialog are
        /// ignored.
        /// </summary>
        private void ConfirmationDialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(ConfirmationDialogViewModel.IsDisplayed)))
            {
                SetIsButtonEnabledState();
            }
        }

        private void ExportEditDialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(ExportEditDialogViewModel.IsDisplayed)))
            {
                SetIsButtonEnabledState();
            }
        }

        /// <summary>
        /// Buttons are disabled while the confirmation dialog or the edit dialog is open; the
        /// password dialog does not affect this state.
        /// </summary>
        private void SetIsButtonEnabledState()
        {
            if (ConfirmationDialogViewModel.IsDisplayed || ExportEditDialogViewModel.IsDisplayed)
            {
                IsButtonEnabled = false;
            }
            else
            {
                IsButtonEnabled = true;
            }
        }

        /// <summary>
        /// Gets or sets the ConfirmationDialogViewModel, one instance per window
        /// </summary>
        public ExportConfirmationDialogViewModel ConfirmationDialogViewModel
        {
            get
            {
                return _confirmationDialogViewModel;
            }
            set
            {
                Set(ref _confirmationDialogViewModel, value);
            }
        }

        /// <summary>
        /// Gets or sets the ExportPasswordDialogViewModel, one instance per window
        /// </summary>
        public ExportPasswordDialogViewModel ExportPasswordDialogViewModel
        {
            get
            {
                return _exportPasswordDialogViewModel;
            }
            set
            {
                Set(ref _exportPasswordDialogViewModel, value);
            }
        }

        /// <summary>
        /// Gets or sets the ExportEditDialogViewModel, one instance per window
        /// </summary>
        public ExportEditDialogViewModel ExportEditDialogViewModel
        {
            get
            {
                return _exportEditDialogViewModel;
            }
            set
            {
                Set(ref _exportEditDialogViewModel, value);
            }
        }

        public List<DownloadExportOption> DownloadExportOptions
        {
            get { return _downloadExportOptions; }
            set { Set(ref _downloadExportOptions, value); }
        }

        public bool IsButtonEnabled
        {
            get { return _isButtonEnabled; }
            set { Set(ref _isButtonEnabled, value); }
        }

        /// <summary>
        /// ToList takes a snapshot, so a reload during the awaited deletes does not change which
        /// exports the loop acts on.
        /// </summary>
        private IList<ExportedDataSetModel> GetSelectedExports()
        {
            return ExportArchiveList.Where(e => e.IsSelected).ToList();
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                Set(ref _isLoading, value);
            }
        }

        /// <summary>
        /// Default view over ExportArchiveList with OnFilter as its predicate; Refresh re-runs the
        /// predicate over every item.
        /// </summary>
        public CollectionView ExportsView { get; }

        private string _filterText;
        /// <summary>
        /// Setting an equal value does nothing. Otherwise HasFilter is recomputed at once, and the
        /// clear button is hidden when the text is null, empty, or equal to the bookmark list
        /// filter hint. The view refresh itself goes through the throttling delayer.
        /// </summary>
        public string FilterText
        {
            get { return _filterText; }
            set
            {
                if (_filterText == value)
                {
                    return;
                }
                _filterText = value;
                RefreshFilterState();
                ShowClearFilterButton = !(string.IsNullOrEmpty(_filterText) || string.Equals(_filterText, PhoenixStrings.BookmarkListFilterHint));
                NotifyPropertyChanged(nameof(FilterText));

                // The delayer is shared with tag changes, so bursts of typing within 250 ms lead
                // to fewer refreshes of the view.
                _filterDelayer.Execute(() =>
                {
                    FilterCollection();
                });
            }
        }

        private bool _showClearFilterButton;
        public bool ShowClearFilterButton
        {
            get
            {
                return _showClearFilterButton;
            }
            set
            {
                if (_showClearFilterButton == value)
                {
                    return;
                }
                _showClearFilterButton = value;
                NotifyPropertyChanged(nameof(ShowClearFilterButton));
            }
        }

        /// <summary>
        /// Tags offered for selection, filled by RefreshTags with public or owned tags only.
        /// </summary>
        private IEnumerable<CollapsedOCCTagsModel> _tags;
        public IEnumerable<CollapsedOCCTagsModel> Tags
        {
            get { return _tags; }
            private set { Set(ref _tags, value); }
        }

        /// <summary>
        /// Selected tags bound from the view as plain objects; their ToString values are sent to
        /// the data-source lookup, and each change re-resolves _tagFilteredDataSources.
        /// </summary>
        private readonly ObservableCollection<object> _selectedTags;
        public ObservableCollection<object> SelectedTags
        {
            get { return _selectedTags; }
        }

        private static readonly TimeSpan _FILTER_DELAY = TimeSpan.FromMilliseconds(250);
        /// <summary>
        /// dispatchOnUiThread is false, so delayed filter actions are not forced onto the main thread by the
        /// delayer itself.
        /// </summary>
        private ActionDelayer _filterDelayer = new ActionDelayer(_FILTER_DELAY, dispatchOnUiThread: false, throttleMode: true);
        /// <summary>
        /// IDs of the data sources returned for the selected tags. While any tag is selected,
        /// OnFilter keeps an export only if one of its clips' data source IDs is in this list.
        /// </summary>
        private IList<string> _tagFilteredDataSources = new List<string>();

        private bool _hasFilter;

        /// <summary>
        /// True when the filter text is non-empty and not the archive hint, or when at least one
        /// tag is selected; kept up to date by RefreshFilterState.
        /// </summary>
        public bool HasFilter
        {
            get { return _hasFilter; }
            set { Set(ref _hasFilter, value); }
        }

        /// <summary>
        /// Status text for the view; set through ShowInfoMessage so that a repeated message still
        /// raises a change.
        /// </summary>
        public string InfoMessage
        {
            get { return _infoMessage; }
            set { Set(ref _infoMessage, value); }
        }

        public RelayCommand<ExportedDataSetModel> TrashExportCommand { get; private set; }

        public RelayCommand<ExportedDataSetModel> EditExportCommand { get; private set; }

        /// <summary>
        /// Takes a two-element array of the export model and the chosen action string; see
        /// ExecuteDownloadExportCommand.
        /// </summary>
        public RelayCommand<object[]> DownloadExportCommand { get; private set; }

        public RelayCommand<ExportedDataSetModel> CancelDownloadExportCommand { get; private set; }

        /// <summary>
        /// Async so the retry handler can await the server call and restore button state once it
        /// finishes.
        /// </summary>
        public IAsyncCommand<ExportedDataSetModel> RetryExportCommand { get; private set; }

        public RelayCommand<ExportedDataSetModel> CancelExportCommand { get; private set; }

        public RelayCommand<ExportedDataSetModel> ShowDownloadedExportCommand { get; private set; }

        public RelayCommand ClearFilterCommand { get; private set; }

        public RelayCommand ClearFilterTextCommand { get; private set; }

        public RelayCommand ViewTrashBinCommand { get; private set; }

        public RelayCommand DeleteSelectedExportsCommand { get; private set; }

        public RelayCommand DeleteAllFailedExportsCommand { get; private set; }

        /// <summary>
        /// Cancels any running request and replaces it, sets IsLoading, awaits the new request and
        /// refreshes the view. Exceptions are logged at debug level and not rethrown, so
        /// fire-and-forget callers and the timer never see them. The finally block always clears
        /// the field and IsLoading.
        /// </summary>
        private async Task LoadExportArchiveList()
        {
            if (_currentLoadRequest != null)
            {
                _currentLoadRequest.Cancel();
                _currentLoadRequest = null;
            }

            _currentLoadRequest = new LoadExportArchiveListRequest(_exportSerenityManager, _exportArchiveListThreadSafe, false);


            IsLoading = true;
            try
            {
                await _currentLoadRequest.Execute();
                // Re-applies the filter so that newly loaded items are shown or hidden according
                // to the current text and tags.
                ExportsView.Refresh();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                _currentLoadRequest = null;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Polling entry point; it only starts a load when no request field is set.
        /// </summary>
        private void RequestExportsTimer_Elapsed(object sender, EventArgs e)
        {
            if (_currentLoadRequest != null)
            {
                // load request already in progress.
                return;
            }

            // load any new exports that were added after this window opened
            LoadExportArchiveList().RunAsync();
        }

        /// <summary>
        /// Any refresh message triggers a reload; if a load is already running, it is cancelled and
        /// restarted.
        /// </summary>
        private void ReceiveRefreshExportArchiveListMessage(RefreshExportArchiveListMessage obj)
        {
            LoadExportArchiveList().RunAsync();
        }

        /// <summary>
        /// With the modifier checkbox unchecked, the export is moved to trash, and success means a
        /// success HTTP status. With it checked, the export is permanently deleted and the
        /// manager's bool result is used. A failure shows one error dialog, and the list is
        /// reloaded in either case.
        /// </summary>
        private void ExecuteTrashExportCommand(ExportedDataSetModel export)
        {
            ConfirmationDialogViewModel.ShowDialog(
                PhoenixStrings.DeleteExportConfirmationDescription,
                export.Name,
                async () =>
                {
                    bool exportDeleted = false;
                    if (!ConfirmationDialogViewModel.ActionModifierCheckBoxIsChecked)
                    {
                        exportDeleted = HttpUtil.IsSuccessStatusCode(await _exportSerenityManager.TrashExportAsync(export.Export));
                    }
                    else
                    {
                        exportDeleted = await _exportSerenityManager.DeleteExportAsync(export.Export);
                    }

                    if (!exportDeleted)
                    {
                        _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel(
                                PhoenixStrings.ErrorLabel,
                                PhoenixStrings.ExportDeleteFailed,
                                null,
                                300));
                    }
                    await LoadExportArchiveList();
                },
                noAction: null,
                actionModifierText: PhoenixStrings.DeleteExportPermanentlyButton);
        }

        /// <summary>
        /// The model's Name is set to the new name before EditExportAsync is called with
        /// export.Export, and the list is reloaded after the call.
        /// </summary>
        private void ExecuteEditExportCommand(ExportedDataSetModel export)
        {
            ExportEditDialogViewModel.ShowDialog(
                export.Name,
                null, async exportNewName =>
                {
                    export.Name = exportNewName;
                    await _exportSerenityManager.EditExportAsync(export.Export);
                    await LoadExportArchiveList();
                });
        }

        /// <summary>
        /// Starting a process on the directory path opens that folder in the shell; clearing
        /// DownloadCompleted resets the completed state shown for this export.
        /// </summary>
        private void ExecuteShowDownloadedExportCommand(ExportedDataSetModel export)
        {
            FileInfo fileInfo = new FileInfo(export.DownloadFilePath);
            Process.Start(fileInfo.Directory.FullName);
            export.DownloadCompleted = false;
        }

        /// <summary>
        /// Sums file lengths in the folder and in every nested folder, returning 0 when the folder
        /// is missing. For example, two top-level files of 10 and 20 bytes plus one subfolder file
        /// of 5 bytes gives 35.
        /// </summary>
        private long GetDirectorySize(string directoryPath)
        {
            long size = 0;
            if (!Directory.Exists(directoryPath))
            {
                return size;
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
            foreach (FileInfo fileInfo in directoryInfo.GetFiles())
            {
                size += fileInfo.Length;
            }
            // AllDirectories already walks every level, so each nested folder's own files are
            // added exactly once here and the top-level files are not counted twice.
            foreach (string innerDirectoryName in Directory.GetDirectories(directoryPath, "*", SearchOption.AllDirectories))
            {
                DirectoryInfo innerDirectoryInfo = new DirectoryInfo(innerDirectoryName);
                foreach (FileInfo fileInfo in innerDirectoryInfo.GetFiles())
                {
                    size += fileInfo.Length;
                }
            }
            return size;
        }

        /// <summary>
        /// Tries an exclusive read-write open; an IOException is read as locked. Only IOException
        /// is caught, so other exceptions, such as access denied, reach the caller. The method is
        /// virtual so subclasses can override the check.
        /// </summary>
        protected virtual bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            //file is not locked
            return false;
        }

        /// <summary>
        /// Handles the action chosen for an export. Get password shows the password dialog and
        /// stops there. Download with player first checks the player folder and any running player
        /// process. Every download then asks for a .zip path, rejects a locked existing file,
        /// checks free space on the target drive and finally hands the request to a background
        /// worker.
        /// </summary>
        private async void ExecuteDownloadExportCommand(object[] parameters)
        {
            // Bad parameters show the download-failed error and write a warning to the log instead
            // of throwing.
            if (parameters.Length != 2 || !(parameters[0] is ExportedDataSetModel) || !(parameters[1] is string))
            {
                _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel(PhoenixStrings.ErrorLabel,
                null,
                PhoenixStrings.ExportDownloadFailed,
                300));
                Log.Warn("There must be 2 parameters, first of type ExportedDataSetModel, and second of type ComboBoxItem.");
                return;
            }

            DownloadExportOption option = DownloadExportOption.DownloadExportOnly;
            var actionString = string.Empty;
            var export = (ExportedDataSetModel)parameters[0];
            var downloadOption = (string)parameters[1];
            if (downloadOption != null)
            {
                actionString = downloadOption;
            }
            // The password dialog opens only for a non-null password, and the method then returns
            // without downloading.
            if (actionString == PhoenixStrings.GetPasswordButtonContent)
            {
                string password = await export.Export.GetPassword();
                if (password != null)
                {
                    ExportPasswordDialogViewModel.ShowDialog(password, export.Name, null, null);
                }
                return;
            }
            long directorySize = 0;
            if (actionString == PhoenixStrings.DownloadExportWithPlayerButtonContent)
            {
                option = DownloadExportOption.DownloadExportWithPlayer;
                // The player folder sits beside the executing assembly.
                var playerBasePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), EXPORT_PLAYER_PATH);
                // A missing folder shows an error but does not return; the download goes on with
                // the player option set and directorySize left at 0.
                if (!Directory.Exists(playerBasePath))
                {
                    var fileCorruptedErrorDialog = new ErrorDialogViewModel(
                         PhoenixStrings.ErrorLabel,
                        null,
                         PhoenixStrings.UnableToDownloadExportPlayerErrorMessage,
                         300);
                    _globalWindowManager.ShowErrorDialog(fileCorruptedErrorDialog);
                }
                else
                {
                    directorySize = GetDirectorySize(playerBasePath);
                }
                // The running-process check applies only to the player option, and it returns
                // before the save dialog is shown.
                var processes = Process.GetProcessesByName(EXPORT_PLAYER_PROCESS_NAME);
                if (processes != null && processes.Length > 0)
                {
                    var processRunErrorDialog = new ErrorDialogViewModel(
                            PhoenixStrings.ErrorLabel,
                            null,
                            PhoenixStrings.ExportPlayerInUseErrorMessage,
                            600);
                    _globalWindowManager.ShowErrorDialog(processRunErrorDialog);
                    return;
                }
            }
            var downloadPath = string.Empty;
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            // Replaces each of \ / : * ? " < > | in the export name with '-', so "Lobby 10:30" is
            // offered as "Lobby 10-30".
            saveFileDialog.FileName = Regex.Replace(export.Export.Name, @"[\\\/:\*\?""<>|]", "-");
            saveFileDialog.Filter = "zip files (*.zip)|*.zip|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // EndsWith is case-sensitive here, so "clip.ZIP" becomes "clip.ZIP.zip".
                if (!saveFileDialog.FileName.EndsWith(".zip"))
                {
                    saveFileDialog.FileName += ".zip";
                }
                downloadPath = saveFileDialog.FileName;
                FileInfo fileInfo = new FileInfo(saveFileDialog.FileName);
                // The root name, such as "C:\", has the same form as DriveInfo.Name, which allows
                // the direct string comparison in the loop below.
                string driveName = fileInfo.Directory.Root.Name;
                // Only a file that already exists is checked for a lock; a new path skips the
                // check.
                if (File.Exists(downloadPath) && IsFileLocked(fileInfo))
                {
                    var processRunErrorDialog = new ErrorDialogViewModel(
                            PhoenixStrings.ErrorLabel,
                            null,
                            PhoenixStrings.ExportClipFolderInUseErrorMessage,
                            600);
                    _globalWindowManager.ShowErrorDialog(processRunErrorDialog);
                    return;
                }
                // Fixed drives are checked against MinimumDiskSpaceToDownloadExport, and removable
                // or CD drives against MinimumExternalDiskSpaceToDownloadExport. Other drive
                // types, or drives that are not ready, get no check. For example, 10 GB free minus
                // a 3 GB export minus a 1 GB player folder leaves 6 GB, which is compared with the
                // setting.
                foreach (var drive in DriveInfo.GetDrives())
                {
                    if (drive.IsReady && drive.Name == driveName && drive.DriveType == DriveType.Fixed)
                    {
                        if (drive.TotalFreeSpace - export.Size - directorySize < Settings.Default.MinimumDiskSpaceToDownloadExport)
                        {
                            string message = string.Format(PhoenixStrings.ExportLowDiskSpaceMessage, drive.Name);
                            // The OK button's command sets UserExportDownloadAction to Cancel. The
                            // field is read right after this call, and the download stops only if
                            // it already holds Cancel at that point; otherwise the loop breaks and
                            // the download goes ahead.
                            _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.LowDiskSpace, message, new DialogButtonModel[] { new DialogButtonModel(PhoenixStrings.OkButton, new RelayCommand(() => { UserExportDownloadAction = ExportDownloadActions.Cancel; })) }));
                            if (UserExportDownloadAction != ExportDownloadActions.Cancel)
                            {
                                break;
                            }
                            return;
                        }
                        break;
                    }
                    else if (drive.IsReady && drive.Name == driveName)
                    {
                        if (drive.DriveType == DriveType.Removable || drive.DriveType == DriveType.CDRom)
                        {
                            if (drive.TotalFreeSpace - export.Size - directorySize < Settings.Default.MinimumExternalDiskSpaceToDownloadExport)
                            {
                                string message = string.Format(PhoenixStrings.ExportLowDiskSpaceMessage, drive.Name);
                                _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.LowDiskSpace, message, new DialogButtonModel[] { new DialogButtonModel(PhoenixStrings.OkButton, new RelayCommand(() => { UserExportDownloadAction = ExportDownloadActions.Cancel; })) }));
                                if (UserExportDownloadAction != ExportDownloadActions.Cancel)
                                {
                                    break;
                                }
                                return;
                            }
                            break;
                        }
                    }
                }
                // The chosen path and the window manager are stored on the model before the
                // download starts.
                export.DownloadFilePath = downloadPath;
                export.GlobalWindowManager = _globalWindowManager;
            }
            else
            {
                return;
            }

            // The dialog path always sets downloadPath, so this guard returns only if the file
            // name somehow ends up empty.
            if (string.IsNullOrEmpty(downloadPath))
            {
                return;
            }

            // A new worker is created for each download; RunWorkerAsync runs WorkerDoWork on a
            // pool thread with the request as its argument.
            var worker = CreateBackgroundWorker();
            var downloadRequest = new DownloadExportRequest(downloadPath, export, option);
            worker.RunWorkerAsync(downloadRequest);

        }

        /// <summary>
        /// Written only by the low-disk-space dialog's OK command and read in
        /// ExecuteDownloadExportCommand.
        /// </summary>
        private ExportDownloadActions UserExportDownloadAction;

        /// <summary>
        /// Progress and cancellation flags are set on the worker, but only DoWork is attached here.
        /// </summary>
        private BackgroundWorker CreateBackgroundWorker()
        {
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += WorkerDoWork;
            return worker;
        }

        /// <summary>
        /// Passes the request to the download manager; the returned task is not awaited, so DoWork
        /// returns as soon as the call starts.
        /// </summary>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            DownloadExportRequest request = (DownloadExportRequest)e.Argument;
            _exportDownloadManager.DownloadExportAsync(request);
        }

        /// <summary>
        /// Exports without a CancellationToken have no download to cancel, so nothing is shown for
        /// them; confirming calls Cancel on the export's token.
        /// </summary>
        private void ExecuteCancelDownloadExportCommand(ExportedDataSetModel export)
        {
            if (export.CancellationToken != null)
            {
                ConfirmationDialogViewModel.ShowDialog(
                    PhoenixStrings.CancelDownloadingExportConfirmationDescription,
                    export.Name,
                    async () =>
                    {
                        export.CancellationToken.Cancel();
                    }, null);
            }
        }

        /// <summary>
        /// Buttons stay disabled until the retry call finishes. The finally block restores them
        /// from dialog state instead of setting them to true, so an open dialog still keeps them
        /// disabled.
        /// </summary>
        private async Task ExecuteRetryExportCommand(ExportedDataSetModel export)
        {
            // Prevent rapid clicking of the retry button.
            IsButtonEnabled = false;
            try
            {
                bool exportRetryInProgress = await _exportSerenityManager.RetryExportPlaylist(export);
                if (!exportRetryInProgress)
                {
                    ShowInfoMessage(PhoenixStrings.ExportRetryFailedMessage);
                }
            }
            finally
            {
                SetIsButtonEnabledState();
            }
        }

        /// <summary>
        /// A convenience helper to display messages if needed.  Does not overwrite the current user message.
        /// </summary>
        /// <param name="msg"></param>
        private void ShowInfoMessage(string msg)
        {
            if (msg.HasValue() && string.Equals(InfoMessage, msg))
            {
                InfoMessage = null;
            }

            InfoMessage = msg;
        }


        /// <summary>
        /// Cancelling an in-progress export permanently deletes it on the server and then reloads
        /// the list.
        /// </summary>
        private void ExecuteCancelExportCommand(ExportedDataSetModel export)
        {
            ConfirmationDialogViewModel.ShowDialog(
                PhoenixStrings.CancelExportConfirmationDescription,
                export.Name,
                async () =>
                {
                    await _exportSerenityManager.DeleteExportAsync(export.Export);
                    await LoadExportArchiveList();
                }, null);
        }

        private void ExecuteViewTrashBinCommand()
        {
            _globalWindowManager.ShowExportsTrashBinWindow();
        }

        /// <summary>
        /// Where is lazy. It is evaluated at Any() and again by each foreach inside the
        /// confirmation action, so the exports acted on are the failed ones present when the user
        /// confirms.
        /// </summary>
        private void ExecuteDeleteAllFailedExportsCommand()
        {
            var failedExports = _exportArchiveListThreadSafe.Where(e => e.Status == ExportStatus.Failed);

            if (failedExports == null || !failedExports.Any())
            {
                return;
            }

            ConfirmationDialogViewModel.ShowDialog(
                PhoenixStrings.DeleteAllFailedExportsConfirmationDescription,
                string.Empty,
                async () =>
                {
                    // Every export is attempted even after a failure, and at most one error dialog
                    // is shown.
                    bool displayError = false;
                    if (!ConfirmationDialogViewModel.ActionModifierCheckBoxIsChecked)
                    {
                        foreach (var export in failedExports)
                        {
                            var wasExportTrashed = HttpUtil.IsSuccessStatusCode(await _exportSerenityManager.TrashExportAsync(export.Export));

                            if (!wasExportTrashed)
                            {
                                displayError = true;
                            }
                        }
                    }
                    else
                    {
                        foreach (var export in failedExports)
                        {
                            var wasExportDeleted = await _exportSerenityManager.DeleteExportAsync(export.Export);

                            if (!wasExportDeleted)
                            {
                                displayError = true;
                            }
                        }
                    }
                    if (displayError)
                    {
                        _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel(
                                PhoenixStrings.ErrorLabel,
                                PhoenixStrings.ExportDeleteFailed,
                                null,
                                300));
                    }

                    await LoadExportArchiveList();
                },
                noAction: null,
                actionModifierText: PhoenixStrings.DeleteExportPermanentlyButton);
        }

        /// <summary>
        /// Same flow as deleting failed exports, but it acts on the snapshot of exports selected
        /// when the command ran; nothing is shown when none are selected.
        /// </summary>
        private void ExecuteDeleteSelectedExportsCommand()
        {
            var selectedExports = GetSelectedExports();

            if (selectedExports == null || !selectedExports.Any())
            {
                return;
            }

            ConfirmationDialogViewModel.ShowDialog(
                PhoenixStrings.DeleteSelectedExportsConfirmationDescription,
                string.Empty,
                async () =>
                {
                    bool displayError = false;
                    if (!ConfirmationDialogViewModel.ActionModifierCheckBoxIsChecked)
                    {
                        foreach (var export in selectedExports)
                        {
                            var wasExportTrashed = HttpUtil.IsSuccessStatusCode(await _exportSerenityManager.TrashExportAsync(export.Export));

                            if (!wasExportTrashed)
                            {
                                displayError = true;
                            }
                        }
                    }
                    else
                    {
                        foreach (var export in selectedExports)
                        {
                            var wasExportDeleted = await _exportSerenityManager.DeleteExportAsync(export.Export);

                            if (!wasExportDeleted)
                            {
                                displayError = true;
                            }
                        }
                    }
                    if (displayError)
                    {
                        _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel(
                                PhoenixStrings.ErrorLabel,
                                PhoenixStrings.ExportDeleteFailed,
                                null,
                                300));
                    }

                    await LoadExportArchiveList();
                },
                noAction: null,
                actionModifierText: PhoenixStrings.DeleteExportPermanentlyButton);
        }


        /// <summary>
        /// Unregisters from the messenger, stops and drops the timer and detaches the dialog
        /// handlers before the base cleanup; once the timer is dropped it cannot be started again.
        /// </summary>
        public override void Cleanup()
        {
            Messenger.Default.Unregister(this);

            if (_requestExportsTimer != null)
            {
                _requestExportsTimer.Stop();
                _requestExportsTimer.IsEnabled = false;
                _requestExportsTimer = null;
            }

            if (ExportEditDialogViewModel != null)
            {
                ExportEditDialogViewModel.PropertyChanged -= ExportEditDialogViewModel_PropertyChanged;
            }

            if (ConfirmationDialogViewModel != null)
            {
                ConfirmationDialogViewModel.PropertyChanged -= ConfirmationDialogViewModel_PropertyChanged;
            }
            base.Cleanup();
        }


        /// <summary>
        /// Re-runs OnFilter over the whole view; it is called directly, by the delayer after
        /// typing, and after tag lookups.
        /// </summary>
        private void FilterCollection()
        {
            ExportsView.Refresh();
        }

        /// <summary>
        /// Items that are not export models always pass. While any tag is selected, an export
        /// without a clip from a tagged data source is hidden first. After that, empty or hint text
        /// passes everything; otherwise name, owner name, camera name or camera number must contain
        /// the text, ignoring case.
        /// </summary>
        private bool OnFilter(object item)
        {
            var export = item as ExportedDataSetModel;

            if (export == null)
            {
                return true;
            }

            // Lazy projection over the clips, enumerated once by the tag check and again by the
            // text match.
            var cameras = export.Export.ExportClips.Select(clip => new { CameraName = clip.DataSourceName, CameraNumber = clip.DataSourceNumber, CameraId = clip.DataSourceId});
            if (cameras != null)
            {
                bool tagFilterFound = false;
                foreach (var camera in cameras)
                {
                    if (SelectedTags.Count > 0 && _tagFilteredDataSources.Contains(camera.CameraId))
                    {
                        tagFilterFound = true;
                        break;
                    }
                }

                if (SelectedTags.Count > 0 && !tagFilterFound)
                {
                    return false;
                }
            }

            if (FilterText.IsNullOrEmpty() || FilterText.Equals(PhoenixStrings.ExportArchiveFilterHint))
            {
                return true;
            }

            var comparison = StringComparison.CurrentCultureIgnoreCase;

            if (!string.IsNullOrEmpty(export.Name) && export.Name.IndexOf(_filterText, comparison) >= 0)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(export.OwnerFriendlyName) && export.OwnerFriendlyName.IndexOf(_filterText, comparison) >= 0)
            {
                return true;
            }

            if (cameras != null)
            {
                foreach (var camera in cameras)
                {
                    if (!string.IsNullOrEmpty(camera.CameraName) && camera.CameraName.IndexOf(_filterText, comparison) >= 0)
                    {
                        return true;
                    }

                    if (camera.CameraNumber.HasValue)
                    {
                        // Numbers are matched as text, so a filter of "12" matches camera number
                        // 112.
                        if (camera.CameraNumber.Value.ToString().IndexOf(_filterText, comparison) >= 0)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Loads all tags, keeps the public ones or those the user owns, collapses them and
        /// publishes the result to Tags.
        /// </summary>
        private async Task RefreshTags()
        {
            List<CollapsedOCCTagsModel> tagModels = (await _securityManager.Repository.Tags.GetAll())
                .Select(serTag => new OCCTagModel(serTag))
                .ToList()
                .Where(t => t.IsPublic || t.IsOwner)
                .ToList()
                .CollapseTags()
                .ToList();

            this.Tags = tagModels;
        }

        /// <summary>
        /// Runs through the throttling delayer. It clears the ID list, looks up data sources for
        /// the selected tags' strings, then refreshes the view and HasFilter. With no tags selected
        /// the list stays empty, and OnFilter ignores the tag check.
        /// </summary>
        private void SelectedTagsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            //filter
            _filterDelayer.Execute(async () =>
            {
                _tagFilteredDataSources.Clear();
                if (SelectedTags.Count > 0)
                {
                    var filteredList =
                        await _securityManager.Repository.GetDataSourcesByTagAsync(SelectedTags.Select(t => t.ToString()).ToList());
                    _tagFilteredDataSources.AddRange(filteredList.Select(ds => ds.ID));
                }
                FilterCollection();
                RefreshFilterState();
            });
        }

        /// <summary>
        /// Clearing the text queues its own delayed refresh, and clearing the tags triggers
        /// SelectedTagsChanged; the direct refresh here updates the view at once.
        /// </summary>
        private void ExecuteClearFilterCommand()
        {
            FilterText = null;
            SelectedTags.Clear();
            FilterCollection();
        }

        /// <summary>
        /// Clears only the text; selected tags stay in effect.
        /// </summary>
        private void ExecuteClearFilterTextCommand()
        {
            FilterText = null;
        }

        /// <summary>
        /// Compares with the export archive hint string, matching the check in OnFilter.
        /// </summary>
        private void RefreshFilterState()
        {
            if ((!string.IsNullOrEmpty(FilterText) && FilterText != PhoenixStrings.ExportArchiveFilterHint) ||
                (SelectedTags != null && SelectedTags.Count() > 0))
            {
                HasFilter = true;
            }
            else
            {
                HasFilter = false;
            }
        }

    }
}
