using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Shared.Dialogs
{
    /// <summary>
    /// The change-password dialog shown when a server refuses a login because the account's password must be
    /// changed: it takes the current and the new password (twice) and changes it through the refusing server.
    /// </summary>
    public class ChangePasswordWindowViewModel : SeObservableObject
    {
        private readonly ISerError _error;
        private string _errorMessage;
        private bool _showSuccessMessage;

        public ChangePasswordWindowViewModel(ISchedulerFactory schedulerFactory, ISerError error, string userName,
            string systemName, bool isExpired)
        {
            SchedulerFactory = schedulerFactory;
            _error = error;
            UserName = userName;
            SystemName = systemName;
            SendExpiredPasswordChangedMessage = isExpired;
            ChangePasswordCommand = new AsyncDelegateCommand<ICloseable>(ExecuteChangePassword);
            CancelCommand = new AsyncDelegateCommand<ICloseable>(window =>
            {
                CloseWindow(window);
                return Task.FromResult(0);
            });
        }

        protected ISchedulerFactory SchedulerFactory { get; }

        public string UserName { get; }

        public string SystemName { get; }

        public bool SendExpiredPasswordChangedMessage { get; }

        /// <summary>The password boxes; the view hands them over so the secrets are never bound.</summary>
        public IHaveMaskedText CurrentPasswordBox { get; set; }

        public IHaveMaskedText NewPasswordBox { get; set; }

        public IHaveMaskedText ConfirmPasswordBox { get; set; }

        /// <summary>The new password once the change went through.</summary>
        public string NewPassword { get; private set; }

        public bool ShowSuccessMessage
        {
            get => _showSuccessMessage;
            protected set => Set(ref _showSuccessMessage, value);
        }

        /// <summary>Whether the dialog itself shows the success text (a caller may confirm in its own way).</summary>
        public virtual bool ShowSuccessMessageLabel => true;

        public string ErrorMessage
        {
            get => _errorMessage;
            protected set => Set(ref _errorMessage, value);
        }

        public IAsyncCommand<ICloseable> ChangePasswordCommand { get; }

        public IAsyncCommand<ICloseable> CancelCommand { get; }

        /// <summary>
        /// Changes the password through the refusing server. Throws when the new passwords differ or the
        /// server refuses the change.
        /// </summary>
        protected async Task InvokeChangePassword()
        {
            var current = CurrentPasswordBox?.MaskedText;
            var newPassword = NewPasswordBox?.MaskedText;
            if (string.IsNullOrEmpty(newPassword) || newPassword != ConfirmPasswordBox?.MaskedText)
            {
                throw new InvalidOperationException("The new passwords do not match.");
            }

            if (_error == null && _user == null)
            {
                throw new InvalidOperationException("No server asked for a password change.");
            }

            ErrorMessage = null;
            await (_user != null ? _user.ChangePassword(current, newPassword) : _error.ChangePassword(UserName, current, newPassword));
            NewPassword = newPassword;
            ShowSuccessMessage = true;
        }

        /// <summary>Shows the failure; the boxes keep their text so the user can correct it.</summary>
        protected void HandleCatch(Exception exception, IHaveMaskedText newPasswordBox, IHaveMaskedText currentPasswordBox)
        {
            ShowSuccessMessage = false;
            ErrorMessage = exception?.Message;
        }

        protected virtual void CloseWindow(ICloseable window)
        {
            window?.Close();
        }

        private async Task ExecuteChangePassword(ICloseable window)
        {
            try
            {
                await InvokeChangePassword();
                CloseWindow(window);
            }
            catch (Exception exception)
            {
                HandleCatch(exception, NewPasswordBox, CurrentPasswordBox);
            }
        }

        /// <summary>
        /// A change the signed-in user asks for: the password is changed through the user's own account.
        /// </summary>
        public ChangePasswordWindowViewModel(ISchedulerFactory schedulerFactory, ISerUser user, bool isExpired)
            : this(schedulerFactory, null, user?.Name, null, isExpired)
        {
            _user = user;
        }

        private readonly ISerUser _user;
    }
}
