/*
 * Backs the delete-options dialog. The caller sets AvailableDeleteOption, the user toggles
 * RemoveFromVxToolbox, and the confirmation command works out Result and closes the window passed
 * as its parameter. Result starts as CANCEL, so closing the window without confirming reports a
 * cancel.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;


namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public class DeleteOptionSelectionWindowViewModel : CommonViewModelBase
    {
        public DeleteOptionSelectionWindowViewModel(ISiteListManager siteManager)
        {
            _siteManager = siteManager;
            Result = DeviceDeleteOptions.CANCEL;
            ConfirmationCommand = new RelayCommand<ICloseable>(ExecuteConfirmationCommand);
        }

        public RelayCommand<ICloseable> ConfirmationCommand { get; private set; }

        public string SelectedSiteName
        {
            get
            {
                // Null propagation yields an empty name when there is no site manager or no
                // selected site.
                return _siteManager?.SelectedSite?.Name ?? string.Empty;
            }
        }

        public bool RemoveFromVxToolbox
        {
            get => _removeFromVxToolbox;
            set
            {
                Set(ref _removeFromVxToolbox, value);
            }
        }

        public DeviceDeleteOptions AvailableDeleteOption
        {
            get
            {
                return _availableDeleteOption;
            }
            set
            {
                Set(ref _availableDeleteOption, value);
            }
        }

        public DeviceDeleteOptions Result { get; private set; }

        private void ExecuteConfirmationCommand(ICloseable window)
        {
            // With BOTH available and RemoveFromVxToolbox false, Result narrows to VX_SYSTEM; in
            // every other case the available option is passed through unchanged.
            Result = AvailableDeleteOption == DeviceDeleteOptions.BOTH && !RemoveFromVxToolbox ? DeviceDeleteOptions.VX_SYSTEM : AvailableDeleteOption;
            // Close is called directly on the parameter, so the command must be given the window.
            window.Close();
        }

        private readonly ISiteListManager _siteManager;
        private DeviceDeleteOptions _availableDeleteOption;
        private bool _removeFromVxToolbox;

    }
}
