/*
 * Implements IConfigurationFileService by forwarding each load and save to
 * ConfigurationFileHelper. The file name it reports is fixed.
 */
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Login.Services
{
    public class ConfigurationFileService : IConfigurationFileService
    {
        public string ConfigurationFilename => "Configuration.xml";

        /// <summary>
        /// The forceReadFromDisc flag is passed to the helper unchanged.
        /// </summary>
        public ConfigurationModel LoadConfiguration(bool forceReadFromDisc = false)
        {
            return ConfigurationFileHelper.LoadConfiguration(forceReadFromDisc);
        }

        public bool SaveConfiguration(ConfigurationModel newConfiguration)
        {
            return ConfigurationFileHelper.SaveConfiguration(newConfiguration);
        }
    }
}
