/*
 * Confirms replacing one device with another and carries out the replacement. The constructor
 * starts loading all data storages and sets HasNSMs once any of them has the NSM storage type;
 * until that finishes HasNSMs stays false. ReplaceCommand calls ReplaceDevice with the two device
 * IDs. It turns each kind of failure into ErrorText and a log entry, and closes the window only on
 * success. CanCancel and CanReplace both return false while InProgress is true.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Serenity.Exceptions;
using System;
using System.Threading.Tasks;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    public class ReplaceDeviceConfirmationDialogViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serenityClient;
        private DrareDorDeviceModel _newDevice;
        private DrareDorDeviceModel _oldDevice;
        private bool _inProgress;
        private bool _hasNsms;
        private string _errorText;

        public ReplaceDeviceConfirmationDialogViewModel(ISerenityClientService serenityClient)
        {
            _serenityClient = serenityClient;
            CancelCommand = new RelayCommand<ICloseable>(Cancel, CanCancel);
            ReplaceCommand = new AsyncDelegateCommand<ICloseable>(Replace, CanReplace);
            _serenityClient.GetAllDataStorages().ContinueWith(result =>
            {
                HasNSMs = result.Result.Any(ds => ds.StorageType == Common.Model.DataStorageType.NSM);
            }).RunAsync();
        }

        public RelayCommand<ICloseable> CancelCommand { get; }
        public AsyncDelegateCommand<ICloseable> ReplaceCommand { get; }
        /// <summary>
        /// ConfirmationText and NsmWarningText are computed from both devices and have no setters,
        /// so each device setter announces them as well.
        /// </summary>
        public DrareDorDeviceModel OldDevice { get => _oldDevice; set { Set(ref _oldDevice, value); NotifyPropertyChanged(nameof(ConfirmationText)); NotifyPropertyChanged(nameof(NsmWarningText)); } }
        public DrareDorDeviceModel NewDevice { get => _newDevice; set { Set(ref _newDevice, value); NotifyPropertyChanged(nameof(ConfirmationText)); NotifyPropertyChanged(nameof(NsmWarningText)); } }
        /// <summary>
        /// Only CancelCommand's CanExecute is refreshed here.
        /// </summary>
        public bool InProgress { get => _inProgress; set { Set(ref _inProgress, value); CancelCommand.RaiseCanExecuteChanged(); } }
        public string ErrorText { get => _errorText; set => Set(ref _errorText, value); }
        public bool HasNSMs { get => _hasNsms; private set => Set(ref _hasNsms, value); }
        /// <summary>
        /// The null-conditional names let the text be formatted before the devices are assigned; a
        /// missing name fills its slot with an empty string.
        /// </summary>
        public string ConfirmationText => string.Format(PhoenixStrings.ReplaceDeviceConfirmationTextFormat, OldDevice?.Name, NewDevice?.Name);
        public string NsmWarningText => string.Format(PhoenixStrings.ReplaceDeviceNsmWarningFormat, OldDevice?.Name, NewDevice?.Name);

        private bool CanCancel(ICloseable arg)
        {
            return !InProgress;
        }

        private bool CanReplace(ICloseable obj)
        {
            return !InProgress;
        }

        private void Cancel(ICloseable window)
        {
            // Cancel reports DialogResult false, whereas a successful Replace closes the window
            // without setting DialogResult.
            window.DialogResult = false;
            window.Close();
        }

        private async Task Replace(ICloseable window)
        {
            try
            {
                // ErrorText is cleared so a retry does not keep showing the previous failure while
                // it runs.
                InProgress = true;
                ErrorText = null;
                await _serenityClient.ReplaceDevice(OldDevice.ID, NewDevice.ID);
                window.Close();
            }
            catch (Serenity.Exceptions.DeviceNotFoundException ex)
            {
                SetErrorText(PhoenixStrings.ReplaceDeviceFailedNoDevice);
                Log.Info($"Could not find device with ID {ex.DeviceId}");
            }
            catch (NotSupportedException)
            {
                SetErrorText(PhoenixStrings.ReplaceDeviceFailedNotSupported);
                Log.Info("Could not replace device. Not supported.");
            }
            catch (SerenityException e)
            {
                // Service failures place a reason inside ReplaceDeviceFailedSpecificFormat; for a
                // SerenityException the reason is its HTTP code, e.g. code 404 gives "Call failed
                // with code (404)".
                SetErrorText($"Call failed with code ({e.HttpCode})");
                Log.Error("Serenity error when replacing device", e);
            }
            catch (Exception e)
            {
                // An exception that wraps a SerenityException is reported by the inner HTTP code,
                // as above. Any other error gets the generic message, without the specific-reason
                // format.
                if (e.InnerException is SerenityException innerException)
                {
                    SetErrorText($"Call failed with code ({innerException.HttpCode})");
                    Log.Error("Serenity error when replacing device", innerException);
                }
                else
                {
                    ErrorText = PhoenixStrings.ReplaceDeviceFailedGeneric;
                    Log.Error("Error replacing camera", e);
                }
            }
            finally
            {
                // Runs on success and failure alike, so the commands become available again
                // whether or not the window closed.
                InProgress = false;
            }
        }

        private void SetErrorText(string reason)
        {
            ErrorText = string.Format(PhoenixStrings.ReplaceDeviceFailedSpecificFormat, reason);
        }
    }
}
