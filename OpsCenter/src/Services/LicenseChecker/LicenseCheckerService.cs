/*
 * Watches license expirations on connected systems and shows warning dialogs. A check starts when
 * system connections change, or from a one-shot hourly timer that re-arms itself while a user is
 * logged in. The timer pass only rechecks systems not checked in the last day, tracked per system
 * ID in _systemCheckTimes. Each batch runs under a single-slot semaphore and merges the results
 * for each system into one CheckLicensesInfo. It then shows up to three dialogs: Sup, dismissible
 * features and non-dismissible features. Login and logoff cancel a running batch, and dismissed
 * feature warnings are stored through the workspace manager and left out of later checks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Dialogs.ExpirationWarning;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using System.Timers;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Services.LicenseChecker
{
    /// <summary>
    /// Holds the licenses from a check that need a warning, split into Sup and feature lists. Add
    /// appends another instance's entries, so several systems are reported in one dialog per kind.
    /// </summary>
    internal class CheckLicensesInfo
    {
        public IList<LicenseExpirationModel> SupLicenses { get; } = new List<LicenseExpirationModel>();

        public IList<LicenseExpirationModel> FeatureLicenses { get; } = new List<LicenseExpirationModel>();

        /// <summary>
        /// Nothing is de-duplicated: adding the same info twice lists its licenses twice.
        /// </summary>
        public void Add(CheckLicensesInfo checkLicensesInfo)
        {
            SupLicenses.AddRange(checkLicensesInfo.SupLicenses);
            FeatureLicenses.AddRange(checkLicensesInfo.FeatureLicenses);
        }


    }

    public class LicenseCheckerService : SeManagerBase, ILicenseCheckerService
    {
        private readonly ICustomUiComponent _customUiComponent;
        private readonly ILoginManager _loginManager;
        private readonly IDispatcher _dispatcher;
        private readonly IWorkspaceManager _workspaceManager;
        /// <summary>
        /// Last successful check time for each system ID, in UTC. The timer pass always rechecks a
        /// system with no entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTimeOffset> _systemCheckTimes;
        /// <summary>
        /// AutoReset is false, so the timer fires once per Start. RecheckLicenses restarts it when
        /// it finishes, so passes never overlap and each one begins an hour after the previous one
        /// ends.
        /// </summary>
        private readonly System.Timers.Timer _repeatCheckTimer;
        /// <summary>
        /// Single-slot gate: only one batch of checks and dialogs runs at a time, and later batches
        /// wait for it.
        /// </summary>
        private readonly SemaphoreSlim _lock;
        /// <summary>
        /// Source for the batch currently inside CheckLicensesForSystems, or null. Login and logoff
        /// cancel it to stop that batch's remaining dialogs.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// A license within 30 days of expiry, or already past it, gets a warning.
        /// </summary>
        private static readonly TimeSpan EXPIRATION_WARNING_TIMESPAN = TimeSpan.FromDays(30);
        /// <summary>
        /// Minimum gap between timer-driven rechecks of one system.
        /// </summary>
        private static readonly TimeSpan REPEAT_WARNING_TIMESPAN = TimeSpan.FromDays(1);
        private static readonly TimeSpan REPEAT_CHECK_TIMER_INTERVAL = TimeSpan.FromHours(1);

        public LicenseCheckerService(ISecurityManager securityManager,
            IMessenger messenger,
            ICustomUiComponent customUiComponent,
            ILoginManager loginManager,
            IDispatcher dispatcher,
            IWorkspaceManager workspaceManager) 
            : base(securityManager, messenger)
        {
            _customUiComponent = customUiComponent;
            _loginManager = loginManager;
            _dispatcher = dispatcher;
            _workspaceManager = workspaceManager;
            _systemCheckTimes = new ConcurrentDictionary<string, DateTimeOffset>();
            _repeatCheckTimer = new System.Timers.Timer(REPEAT_CHECK_TIMER_INTERVAL.TotalMilliseconds);
            _repeatCheckTimer.Elapsed += HourlyTimer_Elapsed;
            _repeatCheckTimer.AutoReset = false;
            _lock = new SemaphoreSlim(1);
        }

        protected override void OnUserLoggedIn(UserLoginMessage msg)
        {
            base.OnUserLoggedIn(msg);
            // Cancels any batch left over from the previous session before the timer is armed for
            // the new user.
            _cancellationTokenSource?.Cancel();
            _repeatCheckTimer.Start();
        }

        protected override void OnUserLoggedOff(UserLogoffMessage msg)
        {
            base.OnUserLoggedOff(msg);
            _repeatCheckTimer.Stop();
            _cancellationTokenSource?.Cancel();
        }

        protected override async Task SystemConnectionsChanged(IList<SystemConnectionChangedMessage> msgs)
        {
            // Ignores the change when no site is connected at all.
            if (Repository.ConnectionStore.GetConnectedSites().Any())
            {
                var systemsWhoConnectedChanged = new List<SystemModel>();
                foreach (var msg in msgs)
                {
                    // Only messages that carry a connected system trigger a check; messages with a
                    // null ConnectedSystem are skipped.
                    if (msg.ConnectedSystem != null)
                    {
                        systemsWhoConnectedChanged.Add(msg.ConnectedSystem);
                    }
                }

                if (systemsWhoConnectedChanged.Any())
                {
                    await CheckLicensesForSystems(systemsWhoConnectedChanged);
                }
            }
        }

        private void HourlyTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            if (IsUserLoggedIn)
            {
                // Runs without waiting, because RecheckLicenses re-arms the timer itself. After
                // logoff the timer stays stopped until the next login.
                RecheckLicenses().RunAsync();
            }
        }

        private async Task RecheckLicenses()
        {
            try
            {
                var systemsToCheck = new List<SystemModel>();

                var connectedSites = Repository.ConnectionStore.GetConnectedSites();
                foreach (var connectedSite in connectedSites)
                {
                    // Example: a site last checked 23 hours ago is skipped, while one checked 25
                    // hours ago, or never, is rechecked.
                    if (_systemCheckTimes.TryGetValue(connectedSite.SystemId, out DateTimeOffset lastSystemHourlyCheckTime))
                    {
                        var timeSinceLastHourlyCheck = DateTimeOffset.UtcNow - lastSystemHourlyCheckTime;
                        if (timeSinceLastHourlyCheck >= REPEAT_WARNING_TIMESPAN)
                        {
                            systemsToCheck.Add(connectedSite);
                        }
                    }
                    else
                    {
                        systemsToCheck.Add(connectedSite);
                    }
                }

                if (systemsToCheck.Any())
                {
                    await CheckLicensesForSystems(systemsToCheck);
                }
            }
            finally
            {
                // The timer is re-armed in finally, so an exception in the pass does not end the
                // hourly schedule. It is skipped after logoff so the timer stays stopped.
                if (IsUserLoggedIn)
                {
                    _repeatCheckTimer.Start();
                }
            }
        }

        private async Task CheckLicensesForSystems(IList<SystemModel> systems)
        {
            // Waits for any earlier batch, including its dialogs, to finish before starting.
            await _lock.WaitAsync();
            try
            {
                // Each batch gets a fresh source, which is published so that login and logoff can
                // cancel it.
                var cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource = cancellationTokenSource;

                try
                {
                    var combinedCheckLicensesInfo = new CheckLicensesInfo();

                    foreach (var system in systems)
                    {
                        var checkLicensesInfo = await CheckLicensesForSystem(system);
                        // If the batch was cancelled partway through the loop, the gathered
                        // results are dropped and nothing is shown.
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            return;
                        }

                        if (checkLicensesInfo != null)
                        {
                            combinedCheckLicensesInfo.Add(checkLicensesInfo);
                        }
                    }

                    ProcessCheckLicensesInfo(combinedCheckLicensesInfo, cancellationTokenSource.Token);
                }
                finally
                {
                    // Disposes this batch's source and clears the field only if it still refers to
                    // that source.
                    cancellationTokenSource.Dispose();
                    if (_cancellationTokenSource == cancellationTokenSource)
                    {
                        _cancellationTokenSource = null;
                    }
                }
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Wraps CheckLicenses for one system. On success it records the check time; on any
        /// exception it logs and returns null. A failing system therefore does not stop the batch,
        /// and it is not marked as checked.
        /// </summary>
        private async Task<CheckLicensesInfo> CheckLicensesForSystem(SystemModel system)
        {
            try
            {
                var checkLicensesInfo = await CheckLicenses(system);
                _systemCheckTimes.AddOrUpdate(system.SystemId, DateTimeOffset.UtcNow);
                return checkLicensesInfo;
            }
            catch (Exception e)
            {
                Log.WarnException("Error checking licenses", e);
            }

            return null;
        }

        /// <summary>
        /// Shows dialogs in a fixed order: Sup, then dismissible features, then non-dismissible
        /// features. Cancellation is checked after each dialog, which skips the rest, and the
        /// resulting exception is swallowed here.
        /// </summary>
        private void ProcessCheckLicensesInfo(CheckLicensesInfo checkLicensesInfo, CancellationToken cancelToken)
        {
            try
            {
                if (checkLicensesInfo.SupLicenses.Any())
                {
                    ShowWarningDialog(checkLicensesInfo.SupLicenses, ExpirationWarningDialogType.Sup);
                    cancelToken.ThrowIfCancellationRequested();
                }

                if (checkLicensesInfo.FeatureLicenses.Any())
                {
                    // The split uses IsDismissible, which CheckLicenses sets only for features
                    // already past their expiry.
                    var dismissableFeatures = checkLicensesInfo.FeatureLicenses.Where(l => l.IsDismissible)
                                                                               .ToList();
                    if (dismissableFeatures.Any())
                    {
                        ShowWarningDialog(dismissableFeatures, ExpirationWarningDialogType.FeatureDismissible);
                        cancelToken.ThrowIfCancellationRequested();
                    }

                    var nonDismissableFeatures = checkLicensesInfo.FeatureLicenses.Where(l => !l.IsDismissible)
                                                                                  .ToList();
                    if (nonDismissableFeatures.Any())
                    {
                        ShowWarningDialog(nonDismissableFeatures, ExpirationWarningDialogType.FeatureNonDismissible);
                        cancelToken.ThrowIfCancellationRequested();
                    }
                }
            }
            catch (OperationCanceledException)
            {

            }
        }

        /// <summary>
        /// Reads UseMultipleSites so the dialog shows system names only in multi-site setups, then
        /// runs the dialog through the dispatcher.
        /// </summary>
        private void ShowWarningDialog(IList<LicenseExpirationModel> licenses, ExpirationWarningDialogType dialogType)
        {
            var showSystemNames = _loginManager.ConfigurationModel.UseMultipleSites;
            _dispatcher.Dispatch(() =>
            {
                _customUiComponent.ShowExpirationWarningDialog(licenses, showSystemNames, dialogType);
                // Only the dismissible feature dialog is followed by a scan for dismissed
                // licenses.
                if (dialogType == ExpirationWarningDialogType.FeatureDismissible)
                {
                    HandleDismissedWarnings(licenses);
                }
            });
        }

        /// <summary>
        /// Stores each dismissed warning under its system and feature key. CheckLicenses checks the
        /// same key and leaves those features out of later warnings.
        /// </summary>
        private void HandleDismissedWarnings(IList<LicenseExpirationModel> licenses)
        {
            foreach (var license in licenses)
            {
                if (license.IsDismissible && license.Dismissed)
                {
                    var warningKey = GetFeatureWarningKey(license);
                    _workspaceManager.DisableWarningMessage(warningKey);
                }
            }
        }

        private async Task<CheckLicensesInfo> CheckLicenses(SystemModel system)
        {
            var checkLicensesInfo = new CheckLicensesInfo();

            // A system the repository cannot resolve yields an empty result rather than an error.
            var serSystem = Repository.GetSystem(system);
            if (serSystem != null)
            {
                var serLicense = await serSystem.GetLicenseAsync();

                var licenseSup = serLicense?.LicenseSup;

                // Compares expirations with the server's clock when it reports a time, and falls
                // back to local UTC otherwise.
                var checkTime = await GetServerTime(serSystem) ?? DateTime.UtcNow;

                //check Sup expiration
                if (licenseSup != null && IsExpiringSoon(licenseSup.Expiration, checkTime))
                {
                    // A Sup entry is never dismissible (the fifth argument is false) and carries
                    // no feature ID.
                    var supExpiration = new LicenseExpirationModel(PhoenixStrings.SupLicenseDescription, //'name'
                                                                   PhoenixStrings.SupLicenseDescription,
                                                                   system.Name,
                                                                   licenseSup.Expiration,
                                                                   false,
                                                                   serSystem.ID,
                                                                   null);
                    checkLicensesInfo.SupLicenses.Add(supExpiration);
                }

                // check feature expiration
                if ((serLicense?.Features.Count ?? 0) > 0)
                {
                    foreach (var licenseFeature in serLicense.Features)
                    {
                        // A feature gets a warning only if it is not pending, is not a Sup
                        // feature, is in use (Used above zero) and is expiring soon.
                        if (!licenseFeature.Pending &&
                            !licenseFeature.IsSupFeature() &&
                            licenseFeature.Used > 0 &&
                            IsExpiringSoon(licenseFeature.Expiration, checkTime))
                        {
                            var supExpiration = new LicenseExpirationModel(licenseFeature.Name, // 'name'
                                                                           licenseFeature.GetFeatureDescription(),
                                                                           system.Name,
                                                                           licenseFeature.Expiration,
                                                                           false,
                                                                           serSystem.ID,
                                                                           licenseFeature.Id);
                            // Expired features become dismissible, while those still valid but
                            // within 30 days do not. Example: 10 days past expiry gives
                            // dismissible, and 5 days before expiry gives non-dismissible.
                            supExpiration.IsDismissible = IsExpired(licenseFeature.Expiration, checkTime);

                            //show the warning panel unless this is a dismissed warning
                            var showWarning = true;
                            // Only dismissible warnings can have been disabled, so only they are
                            // checked against the workspace manager.
                            if (supExpiration.IsDismissible)
                            {
                                var warningKey = GetFeatureWarningKey(supExpiration);
                                if (_workspaceManager.IsWarningMessageDisabled(warningKey))
                                {
                                    showWarning = false;
                                }
                            }

                            if (showWarning)
                            {
                                checkLicensesInfo.FeatureLicenses.Add(supExpiration);
                            }
                        }
                    }
                }
            }

            return checkLicensesInfo;
        }

        private string GetFeatureWarningKey(LicenseExpirationModel item)
        {
            // The key pairs system ID with feature ID, so dismissing a feature on one system does
            // not hide it on another.
            return $"FeatureExpirationWarning:SystemID={item.SystemId},FeatureID={item.FeatureId}";
        }

        private async Task<DateTime?> GetServerTime(ISerSystem serSystem)
        {
            // Prefers the cluster config time when a cluster config exists, then the plain config.
            // Returns null when neither exists.
            var configVx = await serSystem.GetConfigVxClusterAsync();
            if (configVx != null)
            {
                var configTime = await configVx.GetConfigTimeAsync();
                return configTime.Time;
            }

            var serConfig = await serSystem.GetConfigAsync();
            if (serConfig != null)
            {
                var configTime = await serConfig.GetConfigTimeAsync();
                return configTime.Time;
            }

            return null;
        }

        private bool IsExpiringSoon(DateTime? expiration, DateTime checkTime)
        {
            // Example: an expiry 20 days after checkTime gives 20 ≤ 30, so true. An expiry already
            // past gives a negative span, also true. A license with no expiration date never
            // warns.
            return expiration.HasValue && expiration.Value - checkTime <= EXPIRATION_WARNING_TIMESPAN;
        }

        private bool IsExpired(DateTime? expiration, DateTime checkTime)
        {
            // Strictly after expiry: at the exact expiry instant the license does not yet count as
            // expired.
            return expiration.HasValue && checkTime > expiration.Value;
        }

        /// <summary>
        /// Login state is read from the login manager each time rather than tracked here.
        /// </summary>
        private bool IsUserLoggedIn => _loginManager.CurrentUser != null;
    }
}
