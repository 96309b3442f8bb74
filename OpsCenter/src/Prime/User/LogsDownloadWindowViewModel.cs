/*
 * Drives the support-logs download dialog, in which the user picks a target zip path, may ask for
 * server logs and presses OK. ExecuteOkCommand clears old server logs and then either zips logs at
 * once through GetLogsNow or, in single-site mode with server logs wanted, asks the first
 * connected system to produce logs. In that case it polls the system on the injected scheduler
 * until a newer completed log appears or the poll limit is hit. EndPolling stops the periodic
 * subscription before collecting and zipping. GetLogsNow closes the dialog and clears
 * GatheringLogs, which toggles whether OK can run.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Interfaces.Tooltip;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.User
{
    public class LogsDownloadWindowViewModel : SeViewModelBase
    {
        /// <summary>
        /// Default folder for the zip: the machine-wide application data folder plus a Dranetia
        /// subfolder.
        /// </summary>
        public static readonly string CommonAppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dranetia");

        private const int POLL_SECONDS = 5;
        private const int MAX_POLLING_SECONDS = 35;

        private static readonly TimeSpan POLL_INTERVAL = TimeSpan.FromSeconds(POLL_SECONDS);

        readonly ICommonGlobalWindowManager _globalWindowManager;
        readonly LogToSupportHelper _logToSupportHelper;

        ICloseable _closeable;
        ISerSystem _pollingSystem;
        readonly ISecurityManager _securityManager;
        readonly IScheduler _scheduler;

        readonly int _maxPollCount;

        /// <summary>
        /// UTC time of the server log request; Poll accepts only logs initiated after it, and
        /// GetSystemLogs receives it.
        /// </summary>
        DateTime _logRequestedDateTime;
        /// <summary>
        /// Starts as Disposable.Empty so StopPolling can dispose it before any polling has begun.
        /// </summary>
        IDisposable _pollSubscription = Disposable.Empty;
        int _pollCount;

        bool _gatheringLogs;
        bool _includeServerLogs;
        string _zippedSupportFileNamePath;
        bool _isSsaMode;

        public LogsDownloadWindowViewModel(
            ICommonGlobalWindowManager globalWindowManager, LogToSupportHelper logToSupportHelper,
            ISecurityManager securityManager,
            bool useMultipleSites,
            IScheduler scheduler)
        {
            _globalWindowManager = globalWindowManager;
            _logToSupportHelper = logToSupportHelper;
            _securityManager = securityManager;
            _scheduler = scheduler;

            OkCommand = new RelayCommand<ICloseable>(ExecuteOkCommand, CanExecuteOkCommand);
            GetFileNameCommand = new RelayCommand(ExecuteGetFileNameCommand);

            string file = _logToSupportHelper.GetDefaultSupportLogsFileName();
            ZippedSupportFileNamePath = Path.Combine(CommonAppDataFolder, file);

            // Single-site mode is the only mode in which server logs are requested and polled.
            IsSsaMode = !useMultipleSites;
            // 35 / 5 = 7 polls, which at a 5-second interval caps the wait at about 35 seconds.
            _maxPollCount = MAX_POLLING_SECONDS / POLL_SECONDS;
        }

        private void GetFileName(string zippedLogFile)
        {
            SaveFileDialog myDialog = new SaveFileDialog
            {
                FileName = Path.GetFileName(zippedLogFile),
                OverwritePrompt = false,
                InitialDirectory = Path.GetDirectoryName(zippedLogFile),
                Filter = @"zip files (*.zip)|*.zip|gzip files (*.gz)|*.gz|All files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true
            };

            // Cancelling the dialog leaves the current path unchanged; OverwritePrompt is off, so
            // picking an existing file raises no prompt.
            if (myDialog.ShowDialog() == DialogResult.OK)
            {
                ZippedSupportFileNamePath = myDialog.FileName;
            }
        }

        private void ExecuteGetFileNameCommand()
        {
            GetFileName(ZippedSupportFileNamePath);
        }

        private bool CanExecuteOkCommand(ICloseable closeable)
        {
            return GatheringLogs == false;
        }

        /// <summary>
        /// The handler is async void, so nothing awaits it, and exceptions are caught here.
        /// </summary>
        private async void ExecuteOkCommand(ICloseable closeable)
        {
            GatheringLogs = true;
            _closeable = closeable;

            try
            {
                // Server logs from an earlier request are cleared before each run.
                _logToSupportHelper.ClearServerLogs();

                if (IncludeServerLogs && IsSsaMode)
                {
                    var systems = _securityManager.Repository.ConnectionStore.GetConnectedSystems();
                    // Only the first connected system is asked for logs; with none connected,
                    // success stays false and the code falls back below.
                    _pollingSystem = systems.FirstOrDefault();
                    bool success = false;

                    if (_pollingSystem != null)
                    {
                        _logRequestedDateTime = DateTime.UtcNow;

                        success = await _logToSupportHelper.RequestSystemLogs(_pollingSystem);
                        if (success)
                        {
                            // Once polling starts, the method returns with GatheringLogs still
                            // true; the dialog closes later from EndPolling.
                            StartPolling();
                        }
                    }

                    if (!success)
                    {
                        // The request failed or no system was connected, so logs are collected
                        // immediately.
                        await GetLogsNow();
                    }
                }
                else
                {
                    await GetLogsNow();
                }
            }
            catch (Exception e)
            {
                // Errors from the request or rethrown from GetLogsNow end up here: the user sees
                // an error dialog, OK is re-enabled and the window closes.
                Log.DebugException(e);
                _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    PhoenixStrings.LogsErrorTitle, PhoenixStrings.LogsErrorText,
                    new DialogButtonCancel(PhoenixStrings.CloseButton)));
                GatheringLogs = false;
                _closeable?.Close();
            }
        }

        private async Task GetLogsNow()
        {
            try
            {
                // Server logs are fetched from the polling system using the request time, then all
                // logs are zipped to the chosen path.
                if (IncludeServerLogs)
                {
                    await _logToSupportHelper.GetSystemLogs(_pollingSystem, _logRequestedDateTime);
                }

                await _logToSupportHelper.ZipAllLogFiles(ZippedSupportFileNamePath);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
                // Rethrown so the caller can show the error dialog; the finally block still closes
                // the window and clears GatheringLogs.
                throw;
            }
            finally
            {
                _closeable?.Close();
                GatheringLogs = false;
            }
        }

        private void StartPolling()
        {
            // The counter is reset and any earlier subscription disposed before a new schedule
            // fires every POLL_INTERVAL.
            _pollCount = 0;
            StopPolling();
            _pollSubscription = Scheduler.SchedulePeriodic(_scheduler, POLL_INTERVAL, Poll);
        }

        /// <summary>
        /// Each tick fetches the system device and scans its logs. Polling ends when a finished log
        /// newer than the request appears, when the device is null, or when _pollCount reaches
        /// _maxPollCount; e.g. on the 8th tick _pollCount is 7, equal to the limit.
        /// </summary>
        private async void Poll()
        {
            bool ending = false;
            try
            {
                var systemDevice = await _pollingSystem.GetSystemDeviceAsync();
                if (systemDevice != null && _pollCount < _maxPollCount)
                {
                    var serLogs = await systemDevice.GetSerLogs();
                    foreach (var log in serLogs.Logs)
                    {
                        // A log is finished when it was initiated after the request and Completed
                        // is no longer DateTime.MinValue.
                        if (log.Initiated > _logRequestedDateTime && log.Completed != DateTime.MinValue)
                        {
                            ending = true;
                            await EndPolling();
                        }
                    }
                }
                else
                {
                    // Something went wrong, or we've timed out
                    ending = true;
                    await EndPolling();
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
                // ending prevents a second EndPolling when the failure came from EndPolling
                // itself.
                if (!ending)
                {
                    try
                    {
                        await EndPolling();
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                    }
                }
            }
            finally
            {
                // The count grows on every tick, failed ones included, so the limit still ends
                // polling when device calls throw.
                _pollCount++;
            }
        }

        private async Task EndPolling()
        {
            // Stopping first keeps later ticks from starting another collection while logs are
            // gathered.
            StopPolling();
            await GetLogsNow();
        }

        private void StopPolling()
        {
            _pollSubscription.Dispose();
        }

        public RelayCommand<ICloseable> OkCommand { get; private set; }

        public RelayCommand GetFileNameCommand { get; private set; }

        public bool GatheringLogs
        {
            get { return _gatheringLogs; }
            set
            {
                Set(() => GatheringLogs, ref _gatheringLogs, value);
                // Makes OkCommand re-check CanExecuteOkCommand, so OK is disabled while logs are
                // gathered.
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IncludeServerLogs
        {
            get { return _includeServerLogs; }
            set { Set(() => IncludeServerLogs, ref _includeServerLogs, value); }
        }

        public string ZippedSupportFileNamePath
        {
            get { return _zippedSupportFileNamePath; }
            set { Set(() => ZippedSupportFileNamePath, ref _zippedSupportFileNamePath, value); }
        }

        public bool IsSsaMode
        {
            get { return _isSsaMode; }
            set { Set(() => IsSsaMode, ref _isSsaMode, value); }
        }
    }
}
