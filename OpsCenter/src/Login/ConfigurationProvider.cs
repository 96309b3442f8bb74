using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Provides configuration models the OpsCenter clients can consume.
    /// </summary>
    public class ConfigurationProvider : IConfigurationProvider
    {
        private readonly ILoginManager _loginManager;
        private readonly ISerRepository _repository;

        // This dictionary acts as a cache for already built configuration models.  This helps to ease the
        // performance hit since all of the configuration models have to be regenerated.
        private readonly Dictionary<string, SystemConfigurationModel> _cachedConfigs;

        /// <summary>
        /// Initializes a new configuration provider.
        /// </summary>
        /// <param name="securityManager"></param>
        /// <param name="loginManager"></param>
        /// <param name="messenger"></param>
        public ConfigurationProvider(ISecurityManager securityManager, ILoginManager loginManager, IMessenger messenger)
        {
            _loginManager = loginManager;
            _repository = securityManager.Repository;
            _cachedConfigs = new Dictionary<string, SystemConfigurationModel>();
            // The cache is cleared on logoff so a later session does not get models built for the
            // previous user.
            messenger.Register<UserLogoffMessage>(this, UserLoggedOff);
        }

        /// <inheritdoc/>
        public SystemConfigurationModel GetSystemConfiguration(string systemId)
        {
            // Rejects null, empty or whitespace-only IDs, all reported as an
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(systemId))
            {
                throw new ArgumentNullException(nameof(systemId));
            }

            if (!_cachedConfigs.TryGetValue(systemId, out SystemConfigurationModel response))
            {
                // First throws InvalidOperationException if the system is not connected; nothing
                // is cached in that case.
                var systemModel = _repository.ConnectionStore.GetConnectedSites().First(s => string.Equals(s.SystemId, systemId, StringComparison.CurrentCultureIgnoreCase));
                // Also throws if no configured site matches the connected system.
                response = _loginManager.ConfigurationModel.Sites.First(s => s.MatchesSystemModel(systemModel));
                _cachedConfigs[systemId] = response;
            }

            return response;
        }

        /// <inheritdoc/>
        public ConfigurationModel GetOpsCenterConfiguration()
        {
            // Not cached; always returns the login manager's current model.
            return _loginManager.ConfigurationModel;
        }       

        private void UserLoggedOff(UserLogoffMessage msg)
        {
            _cachedConfigs.Clear();
        }
    }
}
