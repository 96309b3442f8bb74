/*
 * Tab view model for trying out OCC messaging and device dialogs. The constructor subscribes to
 * SelectDeviceMessage through the OCC manager and wires two commands. One command sends a generic
 * test message; the other builds a SelectDeviceMessage from a random device in the master list and
 * passes it to the manager's TestMessageReceived. Received device selections are written, newest
 * first, into the Log collection. TestEditDeviceDialog waits for an authorized device and opens
 * its settings editor modally. Cleanup removes the message subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.NamedPipes;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;

namespace Dranetia.Phoenix.DrareDor.Tabs.Test
{
    public class TestViewModel : TabViewModelBase
    {
        public TestViewModel(
            IOCCManager occManager,
            IDeviceListManager deviceListManager,
            IGlobalWindowManager globalWindowManager,
            IClientService clientService,
            IDispatcher dispatcher,
            IAppEnvironment appEnvironment,
            ICacheManager cacheManager,
            IDriverListManager driverManager,
            ISchedulerFactory schedulerFactory,
            IAppResourceHelper appResourceHelper,
            IModalDialogService modalDialogService,
            IMessenger messenger,
            IClientServiceRouter clientServiceRouter)
            : base(null)
        {
            _occManager = occManager;
            _deviceListManager = deviceListManager;
            _globalWindowManager = globalWindowManager;
            _clientService = clientService;
            _dispatcher = dispatcher;
            _appEnvironment = appEnvironment;
            _cacheManager = cacheManager;
            _driverManager = driverManager;
            _schedulerFactory = schedulerFactory;
            _appResourceHelper = appResourceHelper;
            _modalDialogService = modalDialogService;
            _messenger = messenger;
            _clientServiceRouter = clientServiceRouter;

            // Paired with UnregisterForMessages in Cleanup; without Cleanup the OCC manager keeps
            // calling into this instance.
            _occManager.RegisterForMessages<SelectDeviceMessage>(this, SelectDeviceMessageReceived);

            SendNamedPipesMessageCommand = new RelayCommand(ExecuteSendNamedPipesMessageCommand);
            TestDeviceSelectionFromOccCommand = new RelayCommand(ExecuteTestDeviceSelectionFromOccCommand);

            // Fixed sample names; nothing else in this class changes Templates.
            Templates.Add("Report template");
            Templates.Add("Camera template");
            Templates.Add("User template");
            Templates.Add("Storage template");
        }

        #region Test Edit Device

        /// <summary>
        /// Polls the master list every 500 ms for an authorized device. loopCount rises before the
        /// check, so the loop runs with counts 1 to 11: eleven tries, about 5.5 seconds in all.
        /// </summary>
        private async void TestEditDeviceDialog()
        {
            DrareDorDeviceModel device = null;
            int loopCount = 0;

            do
            {
                loopCount++;
                await Task.Delay(500);

                device = _deviceListManager.MasterList.FirstOrDefault(d => d.Authorized == true);
            } while (device == null && loopCount <= 10);
            // If no authorized device appears within those tries, nothing is shown.
            if (device != null)
            {
                // Hands the injected services and the found device to the editor view model, and
                // titles the window with the device's display name.
                var viewModel = new DeviceSettingsEditorWindowViewModel(_globalWindowManager, _clientService, _dispatcher, _schedulerFactory, device, _appEnvironment, _cacheManager, _driverManager, _appResourceHelper, _messenger, _clientServiceRouter)
                {
                    Title = device.DisplayName
                };
                var result = _modalDialogService.ShowModalDialog<DeviceSettingsEditorWindow>(viewModel);
            }
        }

        #endregion // Test Edit Device

        #region Commands

        public ICommand SendNamedPipesMessageCommand { get; private set; }

        /// <summary>
        /// Builds a selection message from a random device's ID, IP address and serial number,
        /// leaving DataSourceID null; if Random yields null, nothing is sent.
        /// </summary>
        private void ExecuteTestDeviceSelectionFromOccCommand()
        {
            DrareDorDeviceModel randomDevice = _deviceListManager.MasterList.Random();
            if (randomDevice == null)
            {
                return;
            }

            SelectDeviceMessage message = new()
            {
                DataSourceID = null,
                DeviceID = randomDevice.DeviceID,
                IPAddress = randomDevice.IPAddress,
                SerialNumber = randomDevice.SN
            };
            // Goes through TestMessageReceived rather than SendMessage.
            _occManager.TestMessageReceived(message);
        }

        public ICommand TestDeviceSelectionFromOccCommand { get; private set; }

        #endregion // Commands

        #region Properties

        /// <summary>
        /// Always visible, whatever site state exists.
        /// </summary>
        public override bool ShowTab => true;

        public ObservableCollection<string> Templates { get; } = [];

        /// <summary>
        /// Newest entries sit at index 0, because LogMessage inserts at the front.
        /// </summary>
        public ObservableCollection<string> Log { get; } = [];

        #endregion // Properties

        #region Private Fields

        private readonly IOCCManager _occManager;
        private readonly IDeviceListManager _deviceListManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IClientService _clientService;
        private readonly IDispatcher _dispatcher;
        private readonly IAppEnvironment _appEnvironment;
        private readonly ICacheManager _cacheManager;
        private readonly IDriverListManager _driverManager;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IAppResourceHelper _appResourceHelper;
        private readonly IModalDialogService _modalDialogService;
        private readonly IMessenger _messenger;
        private readonly IClientServiceRouter _clientServiceRouter;

        #endregion // Private Fields

        public override void Cleanup()
        {
            base.Cleanup();
            // Removes every message registration held for this instance, including the
            // SelectDeviceMessage handler.
            _occManager.UnregisterForMessages(this);
        }

        #region Private Functions

        /// <summary>
        /// Sends a fixed text message with 5000 as the second argument of SendMessage.
        /// </summary>
        private async void ExecuteSendNamedPipesMessageCommand()
        {
            GenericMessage message = new()
            {
                Message = "Test Message"
            };

            await _occManager.SendMessage(message, 5000);
        }

        private void LogMessage(string msg)
        {
            // Runs the insert through DispatchHelper with the current Application instead of
            // changing the bound collection directly.
            DispatchHelper.DispatchIfNeeded(System.Windows.Application.Current, () => { Log.Insert(0, msg); });
        }

        private void SelectDeviceMessageReceived(SelectDeviceMessage msg)
        {
            // Records the local time of receipt, the message's runtime type, its connection ID and
            // its device ID.
            LogMessage(
                $"Timestamp={DateTime.Now}: Received {msg.GetType()} message from connection {msg.ConnectionID}: DeviceID={msg.DeviceID}");
        }

        #endregion // Private Functions
    }
}
