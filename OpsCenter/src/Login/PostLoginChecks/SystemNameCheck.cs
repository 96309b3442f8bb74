/*
 * After login, copies the connected system's name into the alias of the saved site whose server
 * address equals the login address, and saves the configuration only when that alias changed. The
 * work runs synchronously and Run returns an already completed task; systems whose ID is
 * LOCAL_ADMIN are skipped.
 */
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Login.PostLoginChecks
{
    public class SystemNameCheck : ISystemCheck
    {
        private readonly ILoginManager _loginManager;

        public SystemNameCheck(ILoginManager loginManager)
        {
            _loginManager = loginManager;
        }

        public Task Run(ISerSystem serSystem, string serverAddress)
        {
            if (serSystem.ID == "LOCAL_ADMIN")
            {
                return Task.CompletedTask;
            }

            CheckSystemName(serSystem, serverAddress);

            return Task.CompletedTask;
        }

        private void CheckSystemName(ISerSystem serSystem, string serverAddress)
        {
            var site = _loginManager.ConfigurationModel.Sites.FirstOrDefault(s => s.ServerAddress == serverAddress);

            if (site != null && site.ServerAlias != serSystem.Name)
            {
                site.ServerAlias = serSystem.Name;

                // The current site is given the same alias when its address matches, so both
                // records agree before saving.
                if (_loginManager.ConfigurationModel.CurrentSite.ServerAddress == site.ServerAddress)
                {
                    _loginManager.ConfigurationModel.CurrentSite.ServerAlias = serSystem.Name;
                }

                _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);
            }
        }
    }
}
