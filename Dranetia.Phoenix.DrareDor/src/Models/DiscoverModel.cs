/*
 * Copies a discovery's start time, progress flags and counts into settable properties.
 */
using System;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DiscoverModel
    {
        public DiscoverModel(ISerDiscovery serDiscovery)
        {
            // A null discovery gives a null start time, false for both flags and zero for each
            // count.
            Initiated = serDiscovery?.Initiated;
            IsDiscovering = serDiscovery?.IsDiscovering ?? false;
            IsInitializing = serDiscovery?.IsInitializing ?? false;
            TotalDiscovered = serDiscovery?.NumDiscovered ?? 0;
            TotalInitialized = serDiscovery?.NumInitialized ?? 0;
            TotalFailedToInitialize = serDiscovery?.NumInitializationErrors ?? 0;
        }

        public DateTime? Initiated { get; set; }
        public bool IsDiscovering { get; set; }
        public bool IsInitializing { get; set; }
        public int TotalDiscovered { get; set; }
        public int TotalInitialized { get; set; }
        public int TotalFailedToInitialize { get; set; }
    }
}
