/*
 * Loads and saves the configuration, reports the current user and the login view state, and checks
 * admin credentials. It also handles logout, application shutdown and the workstation id.
 * LoginViewState lists the possible login view states.
 */
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Login
{
    public interface ILoginManager
    {
        void LoadConfiguration();
        bool SaveConfiguration(ConfigurationModel newConfiguration);
        ConfigurationModel ConfigurationModel { get; set; }
        bool IsConfigured { get; }
        ISerUser CurrentUser { get; }
        bool IsAdminCredentials(string username, string password);
        LoginViewState ViewState { get; set; }

        void ApplicationShuttingDown();

        void UserLoggedOut(LoginViewState viewState);

        string GetWorkstationId();
    }
    public enum LoginViewState
    {
        LoginCredentials,
        LoggedIn,
        SharedDisplay,
        Ready
    }
}
