using Dranetia.Serenity.Interfaces;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    using Dranetia.Phoenix.UI.Login;

    using Dranetia.Serenity.Interfaces.Custom;
    using System.Windows;

    /// <summary>
    /// Login, logoff and exit flow for the current user session.
    /// </summary>
    public interface IUserSession
    {
        /// <summary>
        /// Exit application after prompting.
        /// </summary>
        void PromptToExitApplication(Window ownerWindow);

        /// <summary>
        /// Prompt the user to log off.
        /// </summary>
        void PromptToLogOff();

        /// <summary>
        /// Log off and return to login screen.
        /// </summary>
        Task LogOff();

        /// <summary>
        /// Log in to a new system and user.
        /// </summary>
        /// <param name="system">Serenity System.</param>
        /// <param name="user">Serenity User.</param>
        Task UserLoggedIn(ISerSystem system, ISerUser user);

        /// <summary>
        /// Log off and return to login screen.
        /// </summary>
        /// <param name="viewState">Determines which login view state to display login screen in. If not supplied login view state will default to 'LoginCredentials'
        /// Current view states are
        /// LoginCredentials: Will display login screen on the "Server" and "Prime User" screens.
        /// SystemResetLocalAdmin: Will display login screen on the "Local Admin" screen.
        /// LocalAdminRetry: Will display login screen on the "Wrong Local Admin Creds" screen.
        /// </param>
        Task UserLoggedOut(LoginViewState viewState = LoginViewState.LoginCredentials);
    }
}
