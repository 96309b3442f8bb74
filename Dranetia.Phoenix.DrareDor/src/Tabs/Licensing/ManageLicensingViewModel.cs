/*
 * View model for a licensing tab that loads license features, system license events and the server
 * time from the Serenity client service into lists shown through collection views. It lets the
 * user activate a license through a dialog or an uploaded .bin file, download a saved request
 * file, and remove a pending entitlement; each successful change reloads the lists. A daily timer,
 * also fired when the selected site changes, reloads the data and shows expiration warning
 * dialogs. The results of those dialogs are stored as snooze times and disabled-warning keys, both
 * prefixed with the current system id, held in shared collections and written back to the app
 * environment.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Dialogs.ExpirationWarning;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Utils;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.Licensing
{
    public class ManageLicensingViewModel : TabViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Backing list for LicenseCollectionView, created in the constructor as a
        /// List&lt;FeatureModel&gt;. ExecuteLoadLicensingDetails clears and refills this same
        /// instance instead of replacing it, because the collection view wraps it.
        /// </summary>
        internal IList _licenseMasterDetails;
        /// <summary>
        /// Snooze category names; GetSnoozedWarningKey prefixes them with the system id, so each
        /// system has its own snooze time for system-level and feature-level warnings.
        /// </summary>
        private const string SNOOZE_LICENSE_SUP_WARNINGS_KEY = "SnoozeLicenseSupExpirationWarnings";
        private const string SNOOZE_LICENSE_FEATURE_WARNINGS_KEY = "SnoozeLicenseFeatureExpirationWarnings";
        private const int SNOOZE_LICENSE_WARNINGS_DAYS = 7;

        private readonly ISerenityClientService _serClient;
        private readonly ISiteListManager _siteManager;
        private readonly IUserListManager _userManager;
        private readonly IGlobalWindowManager _windowMgr;
        /// <summary>
        /// Backing list for the license event view; the constructor sorts that view by Time, newest
        /// first.
        /// </summary>
        private readonly List<LicenseSupEventModel> _licenseSupEvents = new List<LicenseSupEventModel>();
        private readonly IAppEnvironment _appEnvironment;
        /// <summary>
        /// While true, ConfigureTabWarningIcon clears ShowTabHeaderIcon and returns without
        /// checking any features.
        /// </summary>
        private readonly bool _dontShowExpirationWarningsOnTab = true;
        private ListCollectionView _licenseCollectionView;
        private ListCollectionView _licenseSupEventCollectionView;
        private string _fileName;
        /// <summary>
        /// Prefix for snooze and disable keys. It starts empty and is replaced from the selected
        /// site; a null SystemId turns the keys into "/" followed by the category or feature name.
        /// </summary>
        private string _systemId = string.Empty;
        private DateTime _serverTime;
        /// <summary>
        /// Runs ExpiredTimerCallback once a day on the UI scheduler; see the constructor.
        /// </summary>
        private readonly KeyedPeriodicTimer _expiredLicenseCheckTimer;
        private readonly PropertyObserver<ISiteListManager> _siteManagerPropertyObserver;
        private bool _isLicenseDetailsPanelExpanded;
        /// <summary>
        /// Keys of feature warnings the user dismissed, read from the app environment and written
        /// back to it after each change and in Cleanup.
        /// </summary>
        private readonly List<string> _disabledExpirationWarnings;
        /// <summary>
        /// Maps a snooze key to the UTC time until which that warning category stays hidden.
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTime> _snoozedWarningMessageKeys;
        #endregion

        #region .Ctor
        public ManageLicensingViewModel(
            IGlobalWindowManager windowMgr,
            ISerenityClientService serClient,
            IUserListManager userManager,
            ISiteListManager siteManager,
            ISchedulerFactory schedulerFactory,
            IAppEnvironment appEnvironment)
            : base(siteManager)
        {
            _windowMgr = windowMgr;
            _serClient = serClient;
            _userManager = userManager;
            _siteManager = siteManager;
            _appEnvironment = appEnvironment;
            // Each command wraps one private Execute method below; only the upload command has a
            // CanExecute guard.
            LoadAllLicensingDetails = new AsyncDelegateCommand(ExecuteLoadLicensingDetails);
            AddLicenseCommand = new AsyncDelegateCommand(ExecuteAddLicenseCommand);
            DownloadBinFileCommand = new AsyncDelegateCommand<string>(ExecuteDownloadBinFileCommand);
            RemovePendingEntitlementCommand = new AsyncDelegateCommand<string>(ExecuteRemovePendingEntitlementCommand);
            ViewActivationInstructionsCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteViewInstructionsCommand);
            ViewLicenseDetailsCommand = new AsyncDelegateCommand(ExecuteViewLicenseDetailsCommandAsync);
            ChooseFileCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteChooseFileCommand);
            UploadFileCommand = new AsyncDelegateCommand(ExecuteUploadFileCommand, CanExecuteUploadFileCommand);

            _licenseMasterDetails = new List<FeatureModel>();
            LicenseSummary = new LicenseSummaryModel();
            _fileName = PhoenixStrings.NoFileChosenLabel;
            _licenseSupEventCollectionView = new ListCollectionView(_licenseSupEvents);
            // Sorting by Time descending puts the newest event at the top of the list.
            _licenseSupEventCollectionView.SortDescriptions.Add(new SortDescription(@"Time", ListSortDirection.Descending));
            // When there is no running WPF Application, Current is null and the header icon stays
            // null.
            HeaderIcon = System.Windows.Application.Current?.FindResource("Warning16x14WarnAImage") as System.Windows.Media.ImageSource;
            HeaderRightIconTooltip = PhoenixStrings.LicenseAtNearExpirationTooltip;
            _disabledExpirationWarnings = _appEnvironment.DisabledExpirationWarnings;
            _snoozedWarningMessageKeys = _appEnvironment.SnoozedWarningMessageKeys;
            _isLicenseDetailsPanelExpanded = _appEnvironment.IsExpandedLicenseDetailPanel;

            _expiredLicenseCheckTimer = new KeyedPeriodicTimer(this, schedulerFactory.GetUIScheduler());
            _expiredLicenseCheckTimer.Interval = TimeSpan.FromDays(1);
            // The async lambda awaits the callback, and the callback stops and restarts the timer
            // so runs do not overlap.
            _expiredLicenseCheckTimer.Elapsed += async (o, e) => { await ExpiredTimerCallback(_expiredLicenseCheckTimer); };

            if (_siteManager != null)
            {
                // Every change of SelectedSite updates the system id and runs a fresh expiration
                // check; without a site manager no observer is made, which is why Cleanup tests
                // for null.
                _siteManagerPropertyObserver = new PropertyObserver<ISiteListManager>(_siteManager).RegisterHandler(x => x.SelectedSite, x =>
                {
                    HandleSelectedSiteChanged();
                });
            }
        }

        #endregion

        #region IManageLicensingViewModel Members

        public IAsyncCommand LoadAllLicensingDetails { get; private set; }
        public IAsyncCommand AddLicenseCommand { get; private set; }
        public IAsyncCommand<string> DownloadBinFileCommand { get; private set; }
        public IAsyncCommand<string> RemovePendingEntitlementCommand { get; private set; }
        public GalaSoft.MvvmLight.Command.RelayCommand ViewActivationInstructionsCommand { get; private set; }
        public AsyncDelegateCommand ViewLicenseDetailsCommand { get; private set; }

        public ICommand ChooseFileCommand { get; private set; }

        public IAsyncCommand UploadFileCommand { get; private set; }

        /// <summary>
        /// The tab is hidden when there is no site manager or it lacks the view permission.
        /// </summary>
        public override bool ShowTab => _siteManager?.HasLicenseTabViewPermission ?? false;

        public override bool ShowTabHeader => true;

        /// <summary>
        /// Created on first access; it wraps _licenseMasterDetails, so a Refresh after a reload is
        /// enough to show new rows.
        /// </summary>
        public ICollectionView LicenseCollectionView
        {
            get
            {
                if (_licenseCollectionView == null)
                {
                    _licenseCollectionView = new ListCollectionView(_licenseMasterDetails);
                }
                return _licenseCollectionView;
            }
        }

        public ICollectionView LicenseSupEventCollectionView
        {
            get
            {
                if (_licenseSupEventCollectionView == null)
                {
                    _licenseSupEventCollectionView = new ListCollectionView(_licenseSupEvents);
                }
                return _licenseSupEventCollectionView;
            }
        }

        public LicenseSummaryModel LicenseSummary { get; set; }

        public string FileName
        {
            get => _fileName;
			set
			{
                // FileDisplayName is derived from FileName, so its change is raised here as well.
                Set(ref _fileName, value);
                NotifyPropertyChanged(@"FileDisplayName");
            }
		}
        /// <summary>
        /// Shows only the file part of the chosen path, e.g. a full path ending in "a.bin" shows as
        /// "a.bin"; a null FileName falls back to the no-file label.
        /// </summary>
        public string FileDisplayName => Path.GetFileName(FileName ?? PhoenixStrings.NoFileChosenLabel);

        public DateTime ServerTime
        {
            get => _serverTime;
            set => Set(ref _serverTime, value);
        }

        public bool IsLicenseDetailsPanelExpanded
        {
            get => _isLicenseDetailsPanelExpanded;
            set
            {
                // Set returns true only when the value actually changed, so the app environment is
                // written only on a real toggle.
                if(Set(ref _isLicenseDetailsPanelExpanded, value))
                {
                    _appEnvironment.IsExpandedLicenseDetailPanel = _isLicenseDetailsPanelExpanded;
                }
            }
        }

        #endregion

        #region IViewModelBase

        /// <summary>
        /// Releases the site observer and the timer, then writes the disabled and snoozed warning
        /// state back and saves it so it is kept between sessions.
        /// </summary>
        public override void Cleanup()
        {
            if (_siteManagerPropertyObserver != null)
            {
                _siteManagerPropertyObserver.UnregisterHandler(x => x.SelectedSite);
            }
            _expiredLicenseCheckTimer.Dispose();
            _appEnvironment.DisabledExpirationWarnings = _disabledExpirationWarnings;
            _appEnvironment.SnoozedWarningMessageKeys = _snoozedWarningMessageKeys;
            _appEnvironment.Save();
            base.Cleanup();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fetches the system license first, then the feature list, then the server time, and only
        /// then refills the lists and summary. ServerTime falls back to local UtcNow when the time
        /// call returns null, and later expiration checks compare against it.
        /// </summary>
        private async Task ExecuteLoadLicensingDetails()
        {
            LicenseSummary.LicenseSup = await _serClient.GetLicenseSupAsync();
            var licensingFeatureList = await _serClient.GetLicenseDetailsAsync();

            var time = await _serClient.GetConfigTimeAsync();
            ServerTime = LicenseSummary.ServerTime = time?.ServerTime ?? DateTime.UtcNow;
            // Cleared in place because the collection views hold these list instances.
            _licenseMasterDetails.Clear();
            _licenseSupEvents?.Clear();
            var licenseSupEvents = LicenseSummary?.LicenseSup?.LicenseSupEvents;
            if (licenseSupEvents != null)
            {
                _licenseSupEvents.AddRange(licenseSupEvents);
            }

            foreach (var license in licensingFeatureList)
            {
                _licenseMasterDetails.Add(license);
            }
            // The summary is recalculated from the new features before the tab icon reads it
            // through FeaturesNearOrAtExpiration.
            LicenseSummary.UpdateLicenseSummary(licensingFeatureList);
            ConfigureTabWarningIcon();
            LicenseCollectionView.Refresh();
            LicenseSupEventCollectionView.Refresh();
            // Raised so bindings read the event view again after its contents were replaced.
            NotifyPropertyChanged(nameof(LicenseSupEventCollectionView));
        }

        /// <summary>
        /// Reload is async void, so callers such as the upload and remove commands go on without
        /// waiting for the reload to finish.
        /// </summary>
        public override async void Reload()
        {
            await ExecuteLoadLicensingDetails();
        }


        private async Task ExecuteAddLicenseCommand()
        {
            var result = _windowMgr.ShowAddLicenseActivationWindow();
            // Only a successful activation reloads; any other result leaves the lists unchanged.
            if (result == AutoLicenseResultType.SUCCESS)
            {
                await ExecuteLoadLicensingDetails();
            }
        }

        private void ExecuteChooseFileCommand()
        {
            try
            {
                // The dialog is limited to .bin files; an empty or whitespace result, as on
                // cancel, keeps the current FileName.
                var result = _windowMgr.ShowOpenFileDialog(PhoenixStrings.SelectUploadLicenseFileLabel, ".bin", ".bin (*.bin)|*.bin", null);
                FileName = string.IsNullOrWhiteSpace(result) ? FileName : result;
            }
            catch (Exception ex)
            {
                Log.WarnException(@"Error to select the file for license activation", ex);
            }
        }

        /// <summary>
        /// Uploads the chosen file. On success it reloads, resets FileName (which makes
        /// CanExecuteUploadFileCommand false again) and broadcasts LicenseUpdatedMessage. On
        /// failure it shows the server's error text if there is any, otherwise a generic message.
        /// Exceptions are only logged.
        /// </summary>
        private async Task ExecuteUploadFileCommand()
        {
            try
            {

                var apiResponse = await _serClient.UploadLicenseFile(FileName);
                if (apiResponse?.IsSuccess == true)
                {
                    Reload();
                    FileName = PhoenixStrings.NoFileChosenLabel;

                    //Message to update license icon in banner
                    Messenger.Default.Send(new LicenseUpdatedMessage());
                }
                else
                {
                    if (apiResponse != null)
                    {
                        var errorMessage = SerenityResponseExtensions.GetErrorMessages(apiResponse);
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            _windowMgr.ShowErrorDialog(PhoenixStrings.ManualActivateLicenseLabel, errorMessage);
                            // Returns here so the generic error dialog is not shown after the
                            // specific one.
                            return;
                        }
                    }

                    _windowMgr.ShowErrorDialog(PhoenixStrings.ManualActivateLicenseLabel, PhoenixStrings.ErrorLicensingMessage);
                }
            }
            catch (Exception exception)
            {
                Log.WarnException(@"Error to upload file for license activation", exception);
            }
        }
        /// <summary>
        /// Upload is allowed only when a real file was chosen, not while FileName is blank or still
        /// the no-file label.
        /// </summary>
        private bool CanExecuteUploadFileCommand() => !string.IsNullOrWhiteSpace(FileName) && FileName != PhoenixStrings.NoFileChosenLabel;
        private async Task ExecuteDownloadBinFileCommand(string activationId)
        {
            // Download the saved License Request bin file
            try
            {
                // A new request helper is made for each download and given the window manager and
                // client.
                var downloadRequest = new Dranetia.Phoenix.DrareDor.Tabs.Licensing.LicensingRequest(_windowMgr, _serClient);
                await downloadRequest.DownloadLicensingBinFile(activationId);
            }
            catch (Exception exception)
            {
                Log.WarnException(@"Error occurred when downloading licensing request file.", exception);
            }
        }

        private async Task ExecuteRemovePendingEntitlementCommand(string activationId)
        {
            // Exceptions from the delete are not caught here; the reload runs only after the
            // delete completes.
            await _serClient.DeleteFeatureById(activationId);
            Reload();
        }

        private void ExecuteViewInstructionsCommand()
        {
            _windowMgr.ShowActivationInstructionsWindow();
        }

        /// <summary>
        /// Shows a renewal message for the selected license summary, and only when both it and
        /// LicenseSup exist. With both counts present, e.g. CatchUpCount 2 and
        /// ExtensionOneYearCount 3, the one-, two- and three-year channel figures are 5, 8 and 11.
        /// Otherwise a generic renewal text is used.
        /// </summary>
        private async Task ExecuteViewLicenseDetailsCommandAsync()
        {
            var featureModel = LicenseSummary?.SelectedLicenseSummary;
            var licenseSup = LicenseSummary?.LicenseSup;
            if (featureModel != null && licenseSup != null)
            {
                var channelCount = await GetChannelCountAsync();

                string message;
                if (licenseSup.ExtensionOneYearCount != null && licenseSup.CatchUpCount != null)
                {
                    // Days remaining are measured from ServerTime and truncated toward zero, e.g.
                    // 10.7 days gives 10. A past or missing expiration gives 0, which selects the
                    // expired message.
                    var daysUntilLicenseExpires = featureModel.Expiration?.Subtract(ServerTime).TotalDays ?? 0;
                    var days = (int)daysUntilLicenseExpires;
                    days = days > 0 ? days : 0;

                    var oneYearChannels = licenseSup.CatchUpCount + licenseSup.ExtensionOneYearCount;
                    var twoYearChannels = licenseSup.CatchUpCount + (licenseSup.ExtensionOneYearCount * 2);
                    var threeYearChannels = licenseSup.CatchUpCount + (licenseSup.ExtensionOneYearCount * 3);

                    if (days == 0)
                    {
                        message = string.Format(PhoenixStrings.LicenseExpiredDetailsMessage, channelCount, oneYearChannels, twoYearChannels, threeYearChannels, licenseSup.CatchUpCount);
                    }
                    else
                    {
                        message = string.Format(PhoenixStrings.LicenseExpiringDetailsMessage, days, channelCount, oneYearChannels, twoYearChannels, threeYearChannels);
                    }
                }
                else
                {
                    message = PhoenixStrings.LicenseRenewGenericMessage;
                }

                ((ICommonGlobalWindowManager)_windowMgr).ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(PhoenixStrings.LicenseDetailsTitle, message, PhoenixStrings.SoftwareUpgradeLicenseLabel,
                        new DialogButtonModel[] { new DialogButtonDefault(PhoenixStrings.OkButton, null, null) })
                    {
                        // The dialog has a single OK button and a fixed width of 520.
                        DialogWidth = 520
                    });
            }
        }

        /// <summary>
        /// Counts data sources matching all three filters: video type, enabled and commissioned.
        /// </summary>
        private async Task<int> GetChannelCountAsync()
        {
            var minMap = new Dictionary<string, string>
            {
                {"type", "video"},
                {"enabled", "true"},
                {"commissioned", "true"}
            };

            // Uses the concrete SerenityClientService, so _serClient must be that type; with `as`,
            // any other type gives null here.
            var client = _serClient as SerenityClientService;
            return await client.GetDataSourcesCountAsync(minMap);
        }

        /// <summary>
        /// Stops the timer while it reloads and shows dialogs, then starts it again, so the next
        /// daily tick counts from the end of this pass.
        /// </summary>
        private async Task ExpiredTimerCallback(KeyedPeriodicTimer timer)
        {
            timer.Stop();
            await ExecuteLoadLicensingDetails();
            ConfigureTabWarningIcon();
            // Expiration dialogs appear only when ConfigureTabWarningIcon has turned the header
            // icon on.
            if (ShowTabHeaderIcon)
            {
                ShowExpirationDialogs();
            }
            timer.Start();
        }

        /// <summary>
        /// Stores the snooze end time and saves right away, so the snooze is kept even if Cleanup
        /// never runs.
        /// </summary>
        private void SnoozeWarningMessage(string warningKey, DateTime until)
        {
            _snoozedWarningMessageKeys.AddOrUpdate(warningKey, until);
            _appEnvironment.SnoozedWarningMessageKeys = _snoozedWarningMessageKeys;
            _appEnvironment.Save();
        }

        private bool IsWarningMessageSnoozed(string warningKey)
        {
            if (_snoozedWarningMessageKeys != null)
            {
                // A missing key returns DateTime.MinValue, which is always earlier than now, so an
                // unknown key counts as not snoozed.
                var snoozeUntilTime = _snoozedWarningMessageKeys.Find(warningKey, DateTime.MinValue);
                // Snooze times are stored as UtcNow plus 7 days, so a warning snoozed now stays
                // hidden for the next 7 days.
                if (DateTime.UtcNow < snoozeUntilTime)
                {
                    //skip this license alert
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits near-expiration features into system warnings and feature warnings, skipping any
        /// category that is snoozed for this system. A feature the user disabled stays hidden only
        /// while it is expired; once it is no longer expired, its key is removed and it is
        /// considered again. Only non-pending features with Used above zero produce a feature
        /// warning.
        /// </summary>
        private void ShowExpirationDialogs()
        {
            var nearExpirationList = LicenseSummary.FeaturesNearOrAtExpiration();
            var systemWarnings = new List<LicenseExpirationModel>();
            var featureWarnings = new List<LicenseExpirationModel>();

            bool skipSystemWarnings = IsWarningMessageSnoozed(GetSnoozedWarningKey(SNOOZE_LICENSE_SUP_WARNINGS_KEY));
            bool skipFeatureWarnings = IsWarningMessageSnoozed(GetSnoozedWarningKey(SNOOZE_LICENSE_FEATURE_WARNINGS_KEY));
            foreach (var item in nearExpirationList)
            {
                if (item.IsSupFeature)
                {
                    if (!skipSystemWarnings)
                    {
                        // System warnings are never dismissible.
                        systemWarnings.Add(FeatureToLicenseExpiration(item, false));
                    }
                }
                else if (!skipFeatureWarnings)
                {
                    var disableWarningKey = GetDisableWarningKey(item.Name.ToString());
                    // Expiration is compared with the server's time, not the local clock; a null
                    // expiration never counts as expired.
                    var isExpired = item.Expiration != null && item.Expiration < ServerTime;
                    if (_disabledExpirationWarnings.Contains(disableWarningKey))
                    {
                        if (isExpired)
                        {
                            // Do not display a warning when a user has disabled a license expiration warning.
                            continue;
                        }
                        else
                        {
                            // The license is renewed; show the expiration warning for this license.
                            _disabledExpirationWarnings.Remove(disableWarningKey);
                        }
                    }
                    if (item.Pending == false)
                    {
						if (item.Used > 0)
						{
							// Only expired features are created dismissible, so only they can
							// later be disabled.
							featureWarnings.Add(FeatureToLicenseExpiration(item, isExpired));
						}
					}
				}
            }

            // System License expiration warning dialog
            if (systemWarnings.Count > 0 &&
                _windowMgr.ShowSupExpirationWarningWindow(systemWarnings, false, true))
            {
                SnoozeWarningMessage(GetSnoozedWarningKey(SNOOZE_LICENSE_SUP_WARNINGS_KEY), DateTime.UtcNow.AddDays(SNOOZE_LICENSE_WARNINGS_DAYS));
            }

            bool showExpirationIcon = false;
            // System License and license unit expiration warning dialog
            if (featureWarnings.Count > 0)
            {
                if (_windowMgr.ShowFeatureExpirationWarningWindow(featureWarnings, true, true))
                {
                    SnoozeWarningMessage(GetSnoozedWarningKey(SNOOZE_LICENSE_FEATURE_WARNINGS_KEY), DateTime.UtcNow.AddDays(SNOOZE_LICENSE_WARNINGS_DAYS));
                }

                // Each warning whose Dismissed flag is set gets a disable key, so its expired
                // feature is skipped in later passes.
                foreach (var warning in featureWarnings)
                {
                    if (warning.Dismissed)
                    {
                        var warningKey = GetDisableWarningKey(warning.Name);
                        _disabledExpirationWarnings.Add(warningKey);
                        showExpirationIcon = true;
                    }
                }

                // The flag is set only when a key was added; the list is then saved and the tab
                // icon recalculated.
                if (showExpirationIcon)
                {
                    _appEnvironment.DisabledExpirationWarnings = _disabledExpirationWarnings;
                    _appEnvironment.Save();
                    ConfigureTabWarningIcon();
                }
            }
        }

        /// <summary>
        /// Resets the header icon, then, unless _dontShowExpirationWarningsOnTab is set, shows it
        /// for any system feature near or at expiration, or any other such feature unless it is
        /// both disabled and expired.
        /// </summary>
        private void ConfigureTabWarningIcon()
        {
            ShowTabHeaderIcon = false;

            if (_dontShowExpirationWarningsOnTab)
            {
                return;
            }
            var list = LicenseSummary.FeaturesNearOrAtExpiration();
            foreach (FeatureModel feature in list)
            {
                if (feature.IsSupFeature)
                {
                    ShowTabHeaderIcon = true;
                    // A system feature always shows the icon, so the scan can stop at the first
                    // one.
                    break;
                }
                else
                {
                    var isExpired = feature.Expiration != null && feature.Expiration < ServerTime;
                    if (!(_disabledExpirationWarnings.Contains(GetDisableWarningKey(feature.Name.ToString())) && isExpired))
                    {
                        ShowTabHeaderIcon = true;
                    }
                }
            }
        }

        private string GetSnoozedWarningKey(string category)
        {
            // For a system id "S1" the system category key is
            // "S1/SnoozeLicenseSupExpirationWarnings".
            return $"{_systemId}/{category}";
        }

        private string GetDisableWarningKey(string featureName)
        {
            // Uses the same "systemId/name" form as the snooze keys, so a dismissal applies only
            // to the current system.
            return $"{_systemId}/{featureName}";
        }

        private void HandleSelectedSiteChanged()
        {
            _systemId = _siteManager?.SelectedSite?.SystemId;
            // Runs the same reload and warning pass as the daily timer, so data and warnings match
            // the newly selected system.
            ExpiredTimerCallback(_expiredLicenseCheckTimer).RunAsync();
        }

        private LicenseExpirationModel FeatureToLicenseExpiration(FeatureModel feature, bool isDismissible)
        {
            // A pending feature shows the pending label in place of its description.
            return new LicenseExpirationModel(feature.Name.ToString(),
                (feature.Pending) ? PhoenixStrings.PendingLabel : feature.Description,
                feature.SystemName,
                feature.Expiration,
                isDismissible);
        }
        #endregion
    }
}
