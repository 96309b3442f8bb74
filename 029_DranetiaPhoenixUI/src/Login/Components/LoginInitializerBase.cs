using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Dialogs;

namespace Dranetia.Phoenix.UI.Login.Components
{
    /// <summary>
    /// The base of the log-in initializers: logs in to a system, asks for a new password where one is due, and
    /// tells the user when it failed.
    /// </summary>
    public abstract class LoginInitializerBase
    {
        protected LoginInitializerBase(ISchedulerFactory schedulerFactory)
        {
            SchedulerFactory = schedulerFactory;
        }

        protected ISchedulerFactory SchedulerFactory { get; }

        public abstract Task<bool> LoginAndInitialize(SystemModel systemModel);

        protected abstract Task<bool> Authenticate(SystemModel systemModel);

        protected abstract Task<bool> PerformChangePassword(ChangePasswordWindowViewModel changePasswordViewModel, SystemModel systemModel);

        protected abstract void ShowFailedMessage(string errorMessage, string title);
    }
}
