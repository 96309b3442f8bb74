/*
 * Keeps a list of open callout containers and, when features are updated, hands each container the
 * new instance of the feature it shows; containers leave the list when their UI unloads or on
 * Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EsriImpl.Models;
using VxMap.API.Models;

namespace EsriImpl.Services.Binding
{
    internal class CalloutBindingUpdater
    {
        private readonly List<CalloutContainerModel> _calloutContainers;

        public CalloutBindingUpdater()
        {
            _calloutContainers = new List<CalloutContainerModel>();
        }

        public void TrackUpdatesFor(CalloutContainerModel calloutContainer)
        {
            // Dropping the container on unload stops later updates from reaching closed callouts.
            calloutContainer.UI.Unloaded += (s, e) =>
            {
                _calloutContainers.Remove(calloutContainer);
            };
            _calloutContainers.Add(calloutContainer);
        }

        public void OnFeaturesUpdated(IReadOnlyCollection<Feature> updatedFeatures)
        {
            if (!_calloutContainers.Any()) return;

            foreach (var updatedFeature in updatedFeatures)
            {
                foreach (var calloutContainer in _calloutContainers)
                {
                    // Matching relies on Feature.Equals, so the updated instance replaces an older
                    // one it equals.
                    if (calloutContainer.Feature.Equals(updatedFeature))
                    {
                        calloutContainer.Feature = updatedFeature;
                    }
                }
            }
        }

        public void Clear()
        {
            _calloutContainers.Clear();
        }
    }
}
