namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Passing null as systemId gives the current site.
    /// </summary>
    public interface IConfigurationProvider
    {
        /// <summary>
        /// Returns the current server configuration passed at login for a specific site
        /// </summary>
        /// <param name="systemId">Site to return the configuration for, or Null to return for current site</param>
        SystemConfigurationModel GetSystemConfiguration(string systemId);

        /// <summary>
        /// Returns the current OpsCenter Configuration
        /// </summary>
        /// <returns>The OpsCenter configuration</returns>
        ConfigurationModel GetOpsCenterConfiguration();
    }
}
