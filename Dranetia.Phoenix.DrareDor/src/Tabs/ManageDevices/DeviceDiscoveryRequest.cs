using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// A request to discover devices.
    /// </summary>
    public class DeviceDiscoveryRequest : SeObservableObject, IWantDiscoveryUpdates, IDisposable
    {
        private readonly IClientService _clientService;
        private readonly IDeviceListManager _deviceListManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISiteListManager _siteManager;
        private readonly IRemoteDiscoveryService _remoteDiscoveryService;
        private readonly bool _advancedMode;

        private int _deviceFoundCount;
        private CancellationTokenSource _discoverDevicesCancellationTokenSource;
        private bool _isDiscoveringDevices;
        private string _deviceDiscoveryStatus;
        
        /// <summary>
        /// Initializes an instance of <see cref="DeviceDiscoveryRequest" /> class.
        /// </summary>
        /// <param name="deviceListManager">Device list manager</param>
        /// <param name="clientService">Client service</param>
        /// <param name="globalWindowManager">Global window manager</param>
        /// <param name="siteManager">Site manager</param>
        /// <param name="remoteDiscoveryService">Remote discovery service</param>
        /// <param name="advancedMode">Advanced mode</param>
        /// <param name="siteID">Site ID</param>
        public DeviceDiscoveryRequest(IDeviceListManager deviceListManager, IClientService clientService, IGlobalWindowManager globalWindowManager, ISiteListManager siteManager, IRemoteDiscoveryService remoteDiscoveryService, bool advancedMode, string siteID)
        {
            _deviceListManager = deviceListManager;
            _clientService = clientService;
            _advancedMode = advancedMode;
            _globalWindowManager = globalWindowManager;
            _siteManager = siteManager;
            _remoteDiscoveryService = remoteDiscoveryService;
            SiteId = siteID;
            
            // Sets the initial status text, so a new request already shows the finished wording
            // with a zero count.
            UpdateDeviceDiscoveryStatus();
        }
        
        /// <summary>
        /// Number of devices found so far.
        /// </summary>
        public int DevicesFoundCount
        {
            get => _deviceFoundCount;
            internal set
            {
                // The status text is rebuilt only when the count actually changes, because Set
                // returns false for an equal value.
                if (Set(ref _deviceFoundCount, value))
                    UpdateDeviceDiscoveryStatus();
            }
        }

        /// <summary>
        /// Gets ID of the site to discover a device from (VSA - this should contain single LUS).
        /// VX - this should contain single remote service system.
        /// </summary>
        public string SiteId { get; }

        /// <summary>
        /// Gets discover summary model created from a discovery process.
        /// </summary>
        public DiscoverSummaryModel DiscoverySummary { get; private set; }

        /// <summary>
        /// Gets or sets cancellation token that should be used to cancel the discovery process.
        /// </summary>
        public CancellationTokenSource DiscoverDevicesCancellationTokenSource
        {
            get => _discoverDevicesCancellationTokenSource;
            internal set => Set(ref _discoverDevicesCancellationTokenSource, value);
        }

        /// <summary>
        /// Gets whether discovery process is in currently running.
        /// </summary>
        public bool IsDiscoveringDevices
        {
            get => _isDiscoveringDevices;
            internal set
            {
                // Switching between running and finished changes the wording, so the status text
                // is rebuilt whenever this flag flips.
                if (Set(ref _isDiscoveringDevices, value))
                    UpdateDeviceDiscoveryStatus();
            }
        }

        /// <summary>
        /// Gets text that contains information about currently running discovery process or latest discovery result.
        /// </summary>
        public string DeviceDiscoveryStatus
        {
            get => _deviceDiscoveryStatus;
            internal set => Set(ref _deviceDiscoveryStatus, value);
        }

        /// <summary>
        /// Gets whether device discovery request is currently running.
        /// </summary>
        public bool IsExecuting { get; private set; }

        /// <summary>
        /// Gets whether device discovery request is currently running.
        /// However if request is running remotly within VX this will continue to return false until connection is completed. 
        /// <remarks>
        /// This is required so that Results view can handle automatic navigation on discover navigation.
        /// </remarks>
        /// </summary>
        public async Task<bool> EnsureDiscovering()
        {
            // On a VX system the local flag is not consulted; the remote service's model decides
            // whether discovery is running.
            if (_siteManager.IsVxSystemSelected)
            {
                var deviceDiscoveryStatus = await _remoteDiscoveryService.GetDiscoverModel(true);

                return deviceDiscoveryStatus.IsDiscovering;
            }

            return IsDiscoveringDevices;
        }

        /// <summary>
        /// Executes device discovery request.
        /// </summary>
        public async Task Execute()
        {
            // Re-entrant calls are ignored, so a second Execute while one is pending returns at
            // once without showing another window.
            if (IsExecuting)
                return;

            IsExecuting = true;

            try
            {
                // Subscribe and ensure connection to remote discovery service if we are on VX.
                _remoteDiscoveryService.SubscribeToDiscoverChanges(this);
                // Waits for the remote service connection before choosing the request, so remote
                // updates can reach this instance.
                await _remoteDiscoveryService.ConnectingTask;

                // Advanced mode lets the user pick the request in a window; otherwise a multicast
                // request is built with both flags true.
                var request = _advancedMode
                    ? _globalWindowManager.ShowDiscoverDeviceWindow()
                    : new DiscoverByMulticastRequest(true, true);

                // A null request means the window produced nothing, so no discovery runs and the
                // status text is left unchanged.
                if (request != null)
                    await ProcessDiscoverDevicesInput(request);
            }
            finally
            {
                // Reset in finally so a failure while connecting or discovering does not block
                // later Execute calls.
                IsExecuting = false;
            }
        }

        private async Task ProcessDiscoverDevicesInput(IInvokeDiscoveryRequest request)
        {
            // A new token source is created for every run.
            DiscoverDevicesCancellationTokenSource = new CancellationTokenSource();

            var summaryNote = string.Empty;

            // The count is cleared before the flag is set, so the status text briefly reads as
            // finished with zero and then as running with zero.
            DevicesFoundCount = 0;
            IsDiscoveringDevices = true;

            try
            {
                // The progress callback updates the count while the request runs, and each change
                // refreshes the running status text.
                var summary = await request.Execute(_clientService, count => DevicesFoundCount = count, DiscoverDevicesCancellationTokenSource);
                if (summary.SummaryNote != null)
                    summaryNote = summary.SummaryNote;
            }
            catch (DataTypes.Exceptions.ServiceUnavailableException)
            {
                // An unavailable service is reported in a dialog and leaves the summary note
                // empty, unlike other failures, which set a failure note.
                var dialog = new ConfirmationDialogViewModel(
                    PhoenixStrings.DiscoveryServiceUnavailableTitle,
                    PhoenixStrings.DiscoveryServiceUnavailableText);
                _globalWindowManager.ShowConfirmationDialog(dialog);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to discover device.", ex);
                summaryNote = PhoenixStrings.DeviceDiscoverFailedErrorMessage;
            }
            finally
            {
                // For LUS discovery results are available after process is completed.
                // For RS discovery results are available in real-time while process is going - results are available via discovery updates.
                if (!_siteManager.IsVxSystemSelected)
                    IsDiscoveringDevices = false;

                // Create discover summary.
                var availableDevices = _deviceListManager.MasterList
                    .Where(device => device.LocallyDiscovered || 
                                     (_siteManager.SelectedSite != null && _siteManager.SelectedSite.SystemId.Equals(device.SiteId)));
                 
                Log.Debug($"DFC - availableDevices: {availableDevices.Count()}");
                
                DiscoverySummary = new DiscoverSummaryModel(
                    summaryNote,
                    availableDevices.Count(device => device.DeviceType == DeviceType.VXCamera),
                    availableDevices.Count(device => device.DeviceType == DeviceType.VidiusCamera),
                    availableDevices.Count(device => device.DeviceType == DeviceType.OutSight)
                );
                
                // Replaces the running status text with the summary, whichever way the request
                // ended.
                DeviceDiscoveryStatus = DiscoverySummary.Summary;
                _globalWindowManager.ShowDiscoverSummaryWindow(DiscoverySummary);
            }
        }

        private void UpdateDeviceDiscoveryStatus()
        {
            // One device gets its own label; any other count, including zero, uses the formatted
            // plural label.
            if (IsDiscoveringDevices)
                DeviceDiscoveryStatus = DevicesFoundCount == 1 ? 
                    PhoenixStrings.Found1DeviceSoFarLabel : 
                    string.Format(PhoenixStrings.FoundXDevicesSoFarLabel, DevicesFoundCount);
            else
                DeviceDiscoveryStatus = DevicesFoundCount == 1 ?
                    PhoenixStrings.SearchFinishedFound1DeviceLabel :
                    string.Format(PhoenixStrings.SearchFinishedFoundXDevicesLabel, DevicesFoundCount);
        }

        public void Dispose()
        {
            // Stops remote updates from reaching this instance once it is disposed.
            _remoteDiscoveryService.UnsubscribeToDiscoverChanges(this);
        }

        /// <inheritdoc />
        public void OnDiscoveryStatusChange(DiscoverModel model)
        {
            // A null model is ignored, so the current count and flag stay as they are.
            if (model == null)
            {
                return;
            }

            // The count is applied before the flag, so the status text reflects the latest total
            // when the wording switches.
            DevicesFoundCount = model.TotalDiscovered;
            IsDiscoveringDevices = model.IsDiscovering;
        }

        /// <inheritdoc />
        public void OnDiscoveryStarted()
        {
            IsDiscoveringDevices = true;
        }
       
        /// <inheritdoc />
        public void OnInitializationStarted()
        {
            // We don't need to do anything here.
        }

        public void OnInitializationCompleted()
        {
            // We don't need to do anything here.
        }

        /// <inheritdoc />
        public void OnDiscoveryScanCompleted()
        {
            IsDiscoveringDevices = false;
        }
    }
}
