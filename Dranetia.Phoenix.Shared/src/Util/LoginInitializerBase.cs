using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Serenity.Exceptions;

namespace Dranetia.Phoenix.Shared.Util
{
    /// <summary>
    /// Logs in to a system and initializes the session; a refused login whose password must be changed goes
    /// through the change-password dialog, any other refusal is shown to the user.
    /// </summary>
    public abstract class LoginInitializerBase
    {
        protected readonly ISchedulerFactory schedulerFactory;

        protected LoginInitializerBase(ISchedulerFactory schedulerFactory)
        {
            this.schedulerFactory = schedulerFactory;
        }

        public abstract Task<bool> LoginAndInitialize(SystemModel systemModel);

        protected abstract Task<bool> Authenticate(SystemModel systemModel);

        /// <summary>Shows the change-password dialog; true when the password was changed.</summary>
        protected abstract Task<bool> PerformChangePassword(ChangePasswordWindowViewModel changePasswordViewModel, SystemModel systemModel);

        protected abstract void ShowFailedMessage(string errorMessage, string title);

        protected virtual ChangePasswordWindowViewModel GetChangePasswordWindowViewModel(SerenityException serenityException, SystemModel systemModel)
        {
            return new ChangePasswordWindowViewModel(schedulerFactory, serenityException.SerenityError, systemModel.Username,
                systemModel.SystemListDisplayName ?? systemModel.Name, true);
        }

        /// <summary>
        /// Handles a refused login: true when the password was changed, false (after showing why) otherwise.
        /// </summary>
        protected async Task<bool> HandleLoginException(SerenityException serenityException, SystemModel systemModel)
        {
            if (serenityException?.SerenityError?.CanChangePassword == true)
            {
                return await PerformChangePassword(GetChangePasswordWindowViewModel(serenityException, systemModel), systemModel);
            }

            ShowFailedMessage(serenityException?.Message ?? PhoenixStrings.LoginFailedDialogMessage, PhoenixStrings.LoginFailedDialogTitle);
            return false;
        }

        protected void ShowLoginFailedMessage(string errorMessage) => ShowFailedMessage(errorMessage, PhoenixStrings.LoginFailedDialogTitle);
    }
}
