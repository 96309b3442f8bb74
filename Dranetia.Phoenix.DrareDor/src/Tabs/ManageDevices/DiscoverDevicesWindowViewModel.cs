/*
 * Lets the user pick a device discovery method and builds the discovery request for it. The
 * constructor creates one child view model per method and starts an asynchronous load of the
 * available methods. That load skips the IP range method when the client service reports it
 * unsupported. The selected index picks an entry from that list, and that entry picks the child
 * view model. The chosen child validates input for the discover command and produces the request
 * stored in Result before the window closes.
 */
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Common;
    using Common.Constants;
    using Common.Extensions;
    using Common.Interfaces;
    using Common.ViewModel;
    using GalaSoft.MvvmLight.CommandWpf;
    using Models.Interface;
    using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Discovery;
    using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
    using Services;

    public class DiscoverDevicesWindowViewModel : CommonViewModelBase
    {
        /// <summary>
        /// A position in AvailableDiscoveryMethods, not an enum value; when the IP range method is
        /// skipped, every method after it moves up one position.
        /// </summary>
        private int _selectedDiscoveryMethodIndex;
        private readonly IClientService _clientService;

        public DiscoverDevicesWindowViewModel(IDriverListManager driverListManager, IClientService clientService)
        {
            this.QuickDiscoveryViewModel = new QuickDiscoveryViewModel();
            this.DiscoverByHostViewModel = new DiscoverByHostViewModel(driverListManager);
            this.DiscoverByIpRangeViewModel = new DiscoverByIpRangeViewModel(driverListManager);

            this.DeviceDiscoverCommand = new RelayCommand<ICloseable>(this.ExecuteDeviceDiscoverCommand, this.CanExecuteDeviceDiscoverCommand);
            this.AvailableDiscoveryMethods = new ObservableCollection<DiscoveryMethod>();
            this._clientService = clientService;

            // The load runs unawaited from the constructor; LoadedTask exposes it so callers can
            // wait until the method list is filled.
            this.LoadedTask = this.LoadDiscoveryMethods();
        }

        public RelayCommand<ICloseable> DeviceDiscoverCommand { get; private set; }

        public Task LoadedTask { get; }

        public ObservableCollection<DiscoveryMethod> AvailableDiscoveryMethods { get; set; }

        /// <summary>
        /// ElementAt throws ArgumentOutOfRangeException for an index outside the loaded list, so
        /// this relies on the load having added the entry first.
        /// </summary>
        public DiscoveryMethod SelectedDiscoveryMethod => this.AvailableDiscoveryMethods.ElementAt(this.SelectedDiscoveryMethodIndex);

        public int SelectedDiscoveryMethodIndex
        {
            get => this._selectedDiscoveryMethodIndex;
            set
            {
                // Set returns true only on a real change, so the derived SelectedDiscoveryMethod
                // is announced only then.
                if (this.Set(ref this._selectedDiscoveryMethodIndex, value))
                {
                    this.NotifyPropertyChanged(nameof(this.SelectedDiscoveryMethod));
                }
            }
        }

        public IInvokeDiscoveryRequest Result { get; private set; }

        public QuickDiscoveryViewModel QuickDiscoveryViewModel { get; }

        public DiscoverByIpRangeViewModel DiscoverByIpRangeViewModel { get; }

        public DiscoverByHostViewModel DiscoverByHostViewModel { get; }

        public IDiscoveryViewModel CurrentlySelectedViewModel
        {
            get
            {
                // HostScan and DiscoveryByIpRange map to their own view models; every other enum
                // value falls through to quick discovery.
                switch (this.SelectedDiscoveryMethod)
                {
                    case DiscoveryMethod.HostScan:
                        return this.DiscoverByHostViewModel;
                    case DiscoveryMethod.DiscoveryByIpRange:
                        return this.DiscoverByIpRangeViewModel;
                    default:
                        return this.QuickDiscoveryViewModel;
                }
            }
        }

        private async Task LoadDiscoveryMethods()
        {
            // Enum.GetValues returns values sorted by numeric value, which fixes the order the
            // methods are listed in.
            foreach (DiscoveryMethod discoveryMethod in Enum.GetValues(typeof(DiscoveryMethod)))
            {
                if (discoveryMethod == DiscoveryMethod.DiscoveryByIpRange &&
                    !await this._clientService.IsDiscoveryByIpRangeSuported())
                {
                    continue;
                }

                this.AvailableDiscoveryMethods.Add(discoveryMethod);
            }
            this.NotifyPropertyChanged(nameof(AvailableDiscoveryMethods));
        }

        public override void Cleanup()
        {
            this.IsCleanedUp = true;
            this.DiscoverByIpRangeViewModel.Cleanup();
            this.DiscoverByHostViewModel.Cleanup();
            this.QuickDiscoveryViewModel.Cleanup();
            base.Cleanup();
        }

        /// <summary>
        /// Discover is enabled only when the active child view model's ValidateObject passes; a
        /// null view model gives false.
        /// </summary>
        private bool CanExecuteDeviceDiscoverCommand(ICloseable window) => this.CurrentlySelectedViewModel?.ValidateObject() ?? false;

        public void ExecuteDeviceDiscoverCommand(ICloseable window)
        {
            // Result stays null until this runs, so closing the window any other way leaves no
            // request.
            this.Result = this.CurrentlySelectedViewModel.GetInvokeDiscoveryRequest();

            window?.Close();
        }
    }
}
