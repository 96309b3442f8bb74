using System;
using System.Linq;
using System.Reactive.Linq;
using Framework.Models;

namespace Framework.Services
{
    public partial class ThirdPartyLayerRepository
    {
        /// <summary>
        /// Runs the manifest search once: each valid manifest becomes a layer model in
        /// DiscoveredPlugins, which completes when the search ends, or fails after DiscoveryTimeout
        /// or on an error.
        /// </summary>
        private void StartDiscovery()
        {
            GetManifests()
                .Where(m => !ReferenceEquals(m, LayerManifest.InvalidManifest))
                .Select(CreateLayerModel)
                .Timeout(DiscoveryTimeout)
                .Subscribe(DiscoveredPlugins.OnNext, DiscoveredLayerFailure, DiscoveredPlugins.OnCompleted);
        }
    }
}
