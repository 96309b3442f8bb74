/*
 * Reads and writes the configuration file; forceReadFromDisc requests a read from disk.
 */
namespace Dranetia.Phoenix.UI.Login.Services
{
    public interface IConfigurationFileService
    {
        string ConfigurationFilename { get; }
        ConfigurationModel LoadConfiguration(bool forceReadFromDisc = false);
        bool SaveConfiguration(ConfigurationModel newConfiguration);
    }
}
