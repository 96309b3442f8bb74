/*
 * Drives the VX Elevate tab. Its commands connect with a token, disconnect, toggle enabled and
 * open support. The current connection state lives in Config, which a background refresh replaces
 * each time it is signaled. Refreshes are requested when the tab is activated, when the user
 * cancels a disable, and when the event service reports matching events for a selected VX system.
 * When a refresh sees the status change while the tab is not active, it dispatches a dialog that
 * describes the change. Server calls log their exceptions instead of letting them escape.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.VxElevate
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using GongSolutions.Wpf.DragDrop.Utilities;
    using Dranetia.Phoenix.Common;
    using Dranetia.Phoenix.Common.Commands;
    using Dranetia.Phoenix.Common.Dialogs;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.Common.Threading;
    using Dranetia.Phoenix.DrareDor.Services;
    using Dranetia.Phoenix.DrareDor.Services.WindowManager;
    using Dranetia.Phoenix.DrareDor.Tabs.VxElevate.Models;
    using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
    using Dranetia.Serenity.Enums;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reactive.Disposables;
    using System.Threading.Tasks;
    using System.Windows.Input;

    public class VxElevateTabViewModel : TabViewModelBase
    {
        #region Constants

        private const string VXELEVATE_HYPERLINK = "https://portal.vxcloud.example";
        /// <summary>
        /// Tokens must be longer than this many characters before Connect can run.
        /// </summary>
        private const int MIN_CONNECTION_TOKEN_LENGTH = 50;

        #endregion

        #region Private Members

        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISiteListManager _siteManager;
        private readonly ISerenityClientService _serenityClient;
        private readonly ISerenityEventService _serenityEventService;
        private readonly SignalThread _configUpdater;
        /// <summary>
        /// Set by OnActivated and cleared by OnDeactivated; status-change dialogs are raised only
        /// while it is false.
        /// </summary>
        private bool _isTabActivated;
        /// <summary>
        /// Lets the first successful refresh take its status as the baseline instead of comparing
        /// against the placeholder.
        /// </summary>
        private bool _isFirstLoad = true;
        private int _selectedTabIndex;
        /// <summary>
        /// Starts as a placeholder with status Unavailable until the first refresh replaces it.
        /// </summary>
        private DrareDorConfigVxConnectionModel _config = new DrareDorConfigVxConnectionModel();
        private bool _connectionProcessing;
        private string _connectionToken;
        /// <summary>
        /// Starts empty so the first Dispose in OnSelectedSiteChanged has nothing to release.
        /// </summary>
        private IDisposable _eventSubscription = Disposable.Empty;

        #endregion

        #region Public Members

        public VxElevateTabViewModel(IGlobalWindowManager windowMgr, ISiteListManager siteManager, ISerenityClientService serenityClient, IMessenger messenger, IDispatcher dispatcher, ISerenityEventService serenityEventService) : base(siteManager)
        {
            _windowMgr = windowMgr;
            _siteManager = siteManager;
            _serenityClient = serenityClient;
            _serenityEventService = serenityEventService;

            messenger.Register<SelectedSiteChangedMessage>(this, OnSelectedSiteChanged);

            // Connect can execute only when IsConnectionTokenPotentiallyValid returns true.
            this.ConnectVxElevate = new AsyncDelegateCommand(this.ExecuteConnectVxElevate, this.IsConnectionTokenPotentiallyValid);
            this.DisconnectVxElevate = new AsyncDelegateCommand(this.ExecuteDisconnectVxElevate);
            // Hands the support address to Process.Start, which opens it with the system's default
            // handler.
            this.OpenVxElevateSupport = new RelayCommand(() => Process.Start(VXELEVATE_HYPERLINK));
            this.ToggleEnabled = new AsyncDelegateCommand(this.ExecuteToggleEnabled);

            _configUpdater = new SignalThread(async () =>
            {
                try
                {
                    // Captured before the fetch so the new status can be compared against the one
                    // that was showing before.
                    var previousStatus = this.Config.Status;
                    var config = await _serenityClient.GetVxConnectionConfigAsync();

                    // Replacing the whole model, rather than its fields, raises the Config change
                    // for bindings.
                    this.Config = config;

                    // On the first load there is no real previous status. Without this, the
                    // placeholder's Unavailable would be compared against, say, a fetched Enabled,
                    // and a dialog would pop at startup.
                    if (this._isFirstLoad)
                    {
                        this._isFirstLoad = false;
                        previousStatus = this.Config.Status;
                    }

                    if (!_isTabActivated && previousStatus != this.Config.Status)
                    {
                        // The dialog is marshalled through the dispatcher, and Config is read when
                        // the dispatched action runs rather than at this point.
                        dispatcher.Dispatch(() => this.ShowConnectionStatusDialog(this.Config, previousStatus));
                    }
                }
                catch (Exception ex)
                {
                    // A failed fetch leaves Config unchanged, and _isFirstLoad stays true until a
                    // fetch succeeds.
                    Log.WarnException(ex);
                }
            });

            _configUpdater.Start();
        }

        public IAsyncCommand ConnectVxElevate { get; }

        public IAsyncCommand DisconnectVxElevate { get; }

        public ICommand OpenVxElevateSupport { get; }

        public IAsyncCommand ToggleEnabled { get; }

        public override bool ShowTab
        {
            // The tab is visible only when the site manager reports VX Elevate permission.
            get { return _siteManager.HasVxElevatePermission; }
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { Set(ref _selectedTabIndex, value); }
        }

        public DrareDorConfigVxConnectionModel Config
        {
            get { return _config; }
            set { Set(ref _config, value); }
        }

        public bool ConnectionProcessing
        {
            get { return _connectionProcessing; }
            set { Set(ref _connectionProcessing, value); }
        }

        public string ConnectionToken
        {
            get { return _connectionToken; }
            set { Set(ref _connectionToken, value); }
        }

        #endregion

        #region Private Methods

        private bool IsConnectionTokenPotentiallyValid()
        {
            // A 50-character token fails this check; a 51-character token passes.
            return !string.IsNullOrEmpty(this.ConnectionToken) && this.ConnectionToken.Length > MIN_CONNECTION_TOKEN_LENGTH;
        }

        private async Task ExecuteConnectVxElevate()
        {
            try
            {
                this.ConnectionProcessing = true;
                // The token is cleared only when the service reports success; on false or on an
                // exception it stays so the user can retry.
                if (await _serenityClient.VxConnectionConfigConnectAsync(this.ConnectionToken))
                {
                    this.ConnectionToken = null;
                }
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
            finally
            {
                // Runs on success, failure and exception alike, so the processing flag never stays
                // set.
                this.ConnectionProcessing = false;
            }
        }

        private async Task ExecuteDisconnectVxElevate()
        {
            try
            {
                var configVx = this.Config;
                // A Declined connection is removed without asking. Otherwise, only an explicit
                // true from the dialog continues; Cancel or a null result returns.
                if (configVx.Status != ConnectionStatus.Declined && _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                                                                                          PhoenixStrings.VxElevateDeleteConnectionDialogHeader,
                                                                                                          PhoenixStrings.VxElevateDeleteConnectionInfoMsg,
                                                                                                          new DialogButtonDefault(
                                                                                                              PhoenixStrings.DeleteButtonText),
                                                                                                          new DialogButtonCancel(PhoenixStrings.CancelButton)))
                   != true)
                {
                    return;
                }

                // Processing is flagged only after confirmation; the finally block still resets it
                // on an early return, which leaves it false.
                this.ConnectionProcessing = true;
                this.ConnectionToken = null;
                await _serenityClient.VxConnectionConfigDisconnectAsync();
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
            finally
            {
                this.ConnectionProcessing = false;
            }
        }

        /// <summary>
        /// Swallows and logs its own exceptions, so callers never see a failed enable.
        /// </summary>
        private async Task EnableVxElevate()
        {
            try
            {
                await _serenityClient.VxConnectionConfigEnableAsync();
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
        }

        /// <summary>
        /// Like EnableVxElevate, a failure here is only logged.
        /// </summary>
        private async Task DisableVxElevate()
        {
            try
            {
                await _serenityClient.VxConnectionConfigDisableAsync();
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
        }

        private async Task ExecuteToggleEnabled()
        {
            try
            {
                DrareDorConfigVxConnectionModel configVx = this.Config;
                // Enabled asks before disabling. Every other status, Disabled or not, goes
                // straight to enable.
                if (configVx.Status == ConnectionStatus.Enabled)
                {
                    switch (_windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                                                  PhoenixStrings.VxElevateDisableConnectionHeader,
                                                                  PhoenixStrings.VxElevateDisableConnectionInfoMsg,
                                                                  400,
                                                                  new DialogButtonCancel(),
                                                                  new DialogButtonModel(PhoenixStrings.DisableButton))))
                    {
                        // Only an explicit true disables.
                        case true:
                            await this.DisableVxElevate();
                            break;
                        default:
                            // On Cancel or a dialog closed without a result, a refresh is
                            // requested so Config is reloaded from the service.
                            _configUpdater.Signal();
                            break;
                    }
                }
                else if (configVx.Status == ConnectionStatus.Disabled)
                {
                    await this.EnableVxElevate();
                }
                else
                {
                    await this.EnableVxElevate();
                }
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
        }

        /// <summary>
        /// The event names passed to ListenForEvents; a matching event triggers a refresh.
        /// </summary>
        private static readonly ISet<string> SITUATIONS_OF_INTEREST = new HashSet<string>
                                                                     {
                                                                         "admin/config_vx_connection_modified"
                                                                     };

        internal override void OnActivated()
        {
            base.OnActivated();
            // Marks the tab active and pulls fresh state, so changes found by this refresh raise
            // no dialog.
            this.ActOnTabActivation();
        }

        internal override void OnDeactivated()
        {
            base.OnDeactivated();
            // Once inactive, refreshes that see a status change will raise a dialog again.
            _isTabActivated = false;
        }

        private void ActOnTabActivation()
        {
            _isTabActivated = true;
            _configUpdater.Signal();
        }

        private void OnSelectedSiteChanged(SelectedSiteChangedMessage msg)
        {
            // Any earlier subscription is released first, so at most one listener exists at a
            // time.
            _eventSubscription.Dispose();

            // The tab re-subscribes only when the selected site is a VX system and the tab is
            // shown; otherwise it stays unsubscribed until the next site change.
            if (msg.IsVxSystemSelected && this.ShowTab)
            {
                _eventSubscription =
                    _serenityEventService.ListenForEvents(
                        SITUATIONS_OF_INTEREST,
                        _configUpdater.Signal,
                        _configUpdater.Signal);
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Stops the refresh worker.
            _configUpdater.Dispose();
        }

        /// <summary>
        /// Picks a dialog from the new status and, for some cases, the previous status or the
        /// status reason. Combinations that match no case, such as Enabled after Unavailable or
        /// Declined with another reason, show nothing.
        /// </summary>
        private void ShowConnectionStatusDialog(DrareDorConfigVxConnectionModel config, ConnectionStatus previousStatus)
        {
            switch (config.Status)
            {
                // Enabling to Enabled means the connection was approved, so the dialog names the
                // connected organization.
                case ConnectionStatus.Enabled when previousStatus == ConnectionStatus.Enabling:

                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                                          PhoenixStrings.VxElevateConnectionApprovedDialogHeader,
                                                          string.Format(PhoenixStrings.VxElevateConnectionApprovedInfo, this.Config.ConnectedOrganizationName),
                                                          new DialogButtonDefault(PhoenixStrings.OkButton)));

                    break;

                // Disabled to Enabled is a re-enable, shown without an organization name.
                case ConnectionStatus.Enabled when previousStatus == ConnectionStatus.Disabled:

                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                                          PhoenixStrings.VxElevateConnectionEnabledDialogHeader,
                                                          PhoenixStrings.VxElevateConnectionEnabledInfo,
                                                          new DialogButtonDefault(PhoenixStrings.OkButton)));

                    break;

                // For Declined, the dialog is chosen from StatusReason instead of the previous
                // status.
                case ConnectionStatus.Declined when config.StatusReason == ConnectionStatusReason.CustomerRejected:

                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                                          PhoenixStrings.VxElevateConnectionDeniedDialogHeader,
                                                          PhoenixStrings.VxElevateConnectionDeniedInfo,
                                                          new DialogButtonDefault(PhoenixStrings.OkButton)));

                    break;

                case ConnectionStatus.Declined when config.StatusReason == ConnectionStatusReason.Removed:

                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                                          PhoenixStrings.VxElevateConnectionRemovedDialogHeader,
                                                          PhoenixStrings.VxElevateConnectionRemovedDialogBody,
                                                          new DialogButtonDefault(PhoenixStrings.OkButton)));

                    break;

                // Any arrival at Disabled, whatever the previous status, is reported as a remote
                // disable.
                case ConnectionStatus.Disabled:

                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                                          PhoenixStrings.VxElevateConnectionDisabledRemotelyDialogHeader,
                                                          PhoenixStrings.VxElevateConnectionDisabledRemotelyDialogBody,
                                                          new DialogButtonDefault(PhoenixStrings.OkButton)));

                    break;
            }
        }
        #endregion
    }
}
