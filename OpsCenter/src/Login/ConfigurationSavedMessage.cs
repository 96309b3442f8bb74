using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Login
{
    // Message to tell OpsCenter that the configuration has been saved and may require an update.
    public class ConfigurationSavedMessage : MessageBase
    {
        /// <summary>
        /// Carries the model that was just saved.
        /// </summary>
        public ConfigurationModel Configuration
        {
            get; set;
        }

        public ConfigurationSavedMessage(ConfigurationModel configuration)
        {
            Configuration = configuration;
        }
    }
}
