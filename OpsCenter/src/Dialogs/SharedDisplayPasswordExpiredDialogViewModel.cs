/*
 * Backs the dialog reporting an expired shared display password, which has one change-password
 * button that is always enabled. Pressing it opens a change-password window for the shared mode
 * user on the current system. On success, the new password is stored in the login configuration
 * and saved. It is then broadcast as an ExpiredPasswordChangedMessage on the default messenger.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class SharedDisplayPasswordExpiredDialogViewModel : ConfirmationDialogViewModel
    {
        private readonly ILoginManager _loginManager;
        private readonly ICustomUiComponent _customUiComponent;
        private readonly ISchedulerFactory _schedulerFactory;

        public SharedDisplayPasswordExpiredDialogViewModel(ILoginManager loginManager, ICustomUiComponent customUiComponent, ISchedulerFactory schedulerFactory) 
            : base(PhoenixStrings.PasswordExpiredSharedDisplayTitle, PhoenixStrings.PasswordExpiredSharedDisplayText, 525)
        {
            _loginManager = loginManager;
            _customUiComponent = customUiComponent;
            _schedulerFactory = schedulerFactory;
            SetButtons( new DialogButtonModel(PhoenixStrings.PasswordExpiredSharedDisplayButtonText, new RelayCommand(ExecuteChangePasswordButton, CanExecuteChangePasswordButton)));
        }

        public ISerError SerenityError { get; set; }
        public ISerSystem System { get; set; }

        private bool CanExecuteChangePasswordButton()
        {
            return true;
        }

        private void ExecuteChangePasswordButton()
        {
            try
            {
                // SerenityError and System are read at this point, so they should be set before
                // the button is pressed. A null System passes a null system name.
                var changePasswordWindowViewModel = new ChangePasswordWindowViewModel(_schedulerFactory, SerenityError, _loginManager.ConfigurationModel.SharedModeUsername, System?.Name, true);
                _customUiComponent.ShowChangePasswordWindow(changePasswordWindowViewModel);
                // ShowSuccessMessage is read as soon as ShowChangePasswordWindow returns, so the
                // outcome comes from the view model's state at that moment.
                if (changePasswordWindowViewModel.ShowSuccessMessage)
                {
                    // The configuration is updated and saved before the message is sent, so
                    // receivers get a password that is already saved.
                    _loginManager.ConfigurationModel.SharedModePassword = changePasswordWindowViewModel.NewPassword;
                    _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);

                    var passwordMessage = new ExpiredPasswordChangedMessage(new SimpleMaskedText((changePasswordWindowViewModel.NewPassword)),
                        _loginManager.ConfigurationModel.SharedModeUsername);
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(passwordMessage);
                }
            }
            catch (Exception exception)
            {                
                // Any failure, including one while saving or sending, is logged at debug level and
                // not rethrown.
                Log.DebugException(exception);
            }
        }
    }
}
