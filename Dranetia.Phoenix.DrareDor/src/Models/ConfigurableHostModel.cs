/*
 * Holds a host address and two configuration flags as bindable properties, and each setter hands
 * the new value and the property's name to the inherited Set. A new instance starts with an empty
 * address, counts as configured, and is marked as not requiring configuration.
 */
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <inheritdoc />
    public class ConfigurableHostModel : SeObservableObject
    {
        private string _hostAddress;
        private bool _isConfigured;
        private bool _isConfigurationRequired;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigurableHostModel()
        {
            // Starting from an empty string rather than null keeps HostAddress non-null until a
            // caller assigns null.
            HostAddress = string.Empty;
            IsConfigured = true;
            IsConfigurationRequired = false;
        }
        
        /// <inheritdoc cref="IConfigurableHost.HostAddress" />
        public string HostAddress { get => _hostAddress; set => Set(ref _hostAddress, value, nameof(HostAddress)); }

        /// <inheritdoc cref="IConfigurableHost.IsConfigured" />
        public bool IsConfigured { get => _isConfigured; set => Set(ref _isConfigured, value, nameof(IsConfigured)); }
        
        /// <inheritdoc cref="IConfigurableHost.IsConfigurationRequired" />
        public bool IsConfigurationRequired { get => _isConfigurationRequired; set => Set(ref _isConfigurationRequired, value, nameof(IsConfigurationRequired)); }
    }
}
