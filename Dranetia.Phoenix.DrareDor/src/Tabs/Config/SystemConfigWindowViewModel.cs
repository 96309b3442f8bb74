/*
 * Backs a dialog for the company and system names. On load it stores the window, fetches the
 * company name and asks the server whether the name may still be set. Save then sets the company
 * name once, updates the system name and, if that succeeds, the device name, and closes.
 * CompanyName and SystemName changes re-raise CanSave so bindings re-check it.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    internal class SystemConfigWindowViewModel : CommonViewModelBase
    {
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serClient;

        /// <summary>
        /// Accepts one or more letters, digits or &amp; _ . # : $ @ -, or the empty string, so
        /// clearing the field is allowed.
        /// </summary>
        private const string COMPANY_NAME_REG_EX = @"^[0-9A-Za-z&_.#:$@\-]+$|^$";

        private bool _isCompanyNameSet;
        private string _companyName;
        private string _systemName;
        private string _siteAddress;
        private ICloseable _window;

        public SystemConfigWindowViewModel(
            IGlobalWindowManager windowMgr,
            ISerenityClientService serClient)
        {
            _windowMgr = windowMgr;
            _serClient = serClient;
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
            SaveCommand = new AsyncDelegateCommand(ExecuteSaveCommand);
            LoadedCommand = new RelayCommand<object>(ExecuteLoadedCommand);
        }

        #region Commands

        public RelayCommand CancelCommand { get; private set; }
        public AsyncDelegateCommand SaveCommand { get; private set; }
        public RelayCommand<object> LoadedCommand { get; private set; }
        #endregion

        #region Members
        public bool CanSave
        {
            get
            {
                // Requires a non-blank system name of at most 64 characters and a non-blank
                // company name; a 65-character system name gives false.
                return !string.IsNullOrWhiteSpace(SystemName) && SystemName.Length <= 64 && !string.IsNullOrWhiteSpace(CompanyName);
            }
        }
        public bool IsCompanyNameSet
        {
            get => _isCompanyNameSet;
            private set
            {
                if (Set(ref _isCompanyNameSet, value))
                {
                    NotifyPropertyChanged(nameof(CanSave));
                }
            }
        }
        public string CompanyName
        {
            get => _companyName;
            set
            {
                // No Spaces allowed in any text field
                value = Regex.Replace(value, @"\s+", string.Empty);

                // A value that fails the pattern, such as Acme!, is ignored and the previous name
                // stays.
                if (Regex.IsMatch(value, COMPANY_NAME_REG_EX))
                {
                    if (Set(ref _companyName, value))
                    {
                        NotifyPropertyChanged(nameof(CanSave));
                    }
                }
            }
        }

        public string SystemName
        {
            get => _systemName;
            set
            {
                if (Set(ref _systemName, value))
                {
                    NotifyPropertyChanged(nameof(CanSave));
                }
            }
        }

        public string SiteAddress
        {
            get => _siteAddress; 
            set => Set(ref _siteAddress,value);
        }

        #endregion
        #region Methods
        /// <summary>
        /// Stores the window passed by the Loaded event for CloseWindow; an argument that is not
        /// ICloseable leaves it null.
        /// </summary>
        private async void ExecuteLoadedCommand(object window)
        {
            _window = window as ICloseable;

            await CheckCompanyName();
        }

        private void ExecuteCancelCommand()
        {
            CloseWindow();
        }

        private async Task ExecuteSaveCommand()
        {
            // The name is sent only while it is not marked set and the field is not blank. A
            // failed call leaves IsCompanyNameSet false, so the next save tries again.
            if (!IsCompanyNameSet && !string.IsNullOrWhiteSpace(CompanyName))
            {
                IsCompanyNameSet = await _serClient.SetCompanyNameAsync(CompanyName);
            }

            // A blank name or a failed set shows the dialog and keeps the window open without
            // touching the system name.
            if (!IsCompanyNameSet)
            {
                _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    PhoenixStrings.SetCompanyNameFailedDialogTitle,
                    PhoenixStrings.SetCompanyNameFailedMessage,
                    new DialogButtonDefault(PhoenixStrings.OkButton, null)));
                return;
            }

            if (!string.IsNullOrWhiteSpace(SystemName))
            {
                // The device name is updated only after the system-name update reports success;
                // the window closes either way.
                if (await _serClient.UpdateSystemName(SystemName))
                {
                    await _serClient.UpdateSystemDeviceNameAsync(SystemName);
                }
            }

            CloseWindow();
        }
        private async Task CheckCompanyName()
        {
            CompanyName = await _serClient.GetCompanyNameAsync();

            // Inverted: when the server no longer allows setting the name, it counts as already
            // set and save skips the set call.
            IsCompanyNameSet = !(await _serClient.CanSetCompanyNameAsync());
        }

        /// <summary>
        /// Close the dialog
        /// </summary>
        private void CloseWindow()
        {
            if (_window != null)
            {
                _window.Close();
            }
        }
        #endregion
    }
}
