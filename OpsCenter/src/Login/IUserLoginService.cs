/*
 * Logs a user in by name and masked password, or to a site, and logs out. It also receives notice
 * of a successful server login or site connect and disconnect, and checks time across systems.
 * Login results go to a callback with a bool and callback parameters.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Login
{
    public interface IUserLoginService : IHaveLoginState
    {
        Task AttemptLogin(string userName, IHaveMaskedText passwordProvider, Func<bool, LoginCallbackParams, Task> callback);
        Task AttemptLogin(SystemModel site, Func<bool, LoginCallbackParams, Task> callback);
        Task AttemptLogout(SystemModel site = null);
        Task LoginToServerSucceeded(ISerSystem serSystem, ISerUser serUser);
        Task ConnectToSystemSucceeded(SystemModel site);
        Task DisconnectToSystemSucceeded(SystemModel site);
        Task CheckTimeOnSystemsAsync();
    }
}
