using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// The view model of the local administrator's log-in dialog that guards the workstation configuration
    /// (UserViewModel). <see cref="DialogResult"/> turns true, and the dialog closes, only when the user name and
    /// password match the local administrator's in the configuration file.
    /// </summary>
    public class AdminLoginWindowViewModel : SeViewModelBase
    {
        private readonly ILoginManager _loginManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private string _username;
        private bool? _dialogResult;

        public AdminLoginWindowViewModel(ILoginManager loginManager, IGlobalWindowManager globalWindowManager)
        {
            _loginManager = loginManager;
            _globalWindowManager = globalWindowManager;
            LoginCommand = new RelayCommand<IHaveMaskedText>(ExecuteLoginCommand);
        }

        public string Username
        {
            get => _username;
            set => Set(ref _username, value);
        }

        public bool? DialogResult
        {
            get => _dialogResult;
            private set => Set(ref _dialogResult, value);
        }

        /// <summary>The parameter is the password box, so the password never travels through a binding.</summary>
        public RelayCommand<IHaveMaskedText> LoginCommand { get; }

        private void ExecuteLoginCommand(IHaveMaskedText passwordProvider)
        {
            if (_loginManager.IsAdminCredentials(Username, passwordProvider?.MaskedText))
            {
                DialogResult = true;
                return;
            }

            _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.LoginFailedDialogTitle,
                PhoenixStrings.WorkstationConfigLoginFailedDialogMessage, new DialogButtonCancel(PhoenixStrings.OkButton, null)), (ISerWindow)null);
            passwordProvider?.Clear();
        }
    }
}
