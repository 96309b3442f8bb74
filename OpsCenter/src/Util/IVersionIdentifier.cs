namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Operations to identify different versions software and hardware
    /// </summary>
    public interface IVersionIdentifier
    {
        /// <summary>
        /// gets the file version for Immersion and the Immersion server (if connected)
        /// </summary>
        /// <param name="registryVersionSubKey">gets the registryVersionSubKey.</param>
        /// <param name="registryVersionValueName">gets the registryVersionValueName</param>
        /// <returns>the version for Immersion and IServer</returns>
        string GetVersionInfo(string registryVersionSubKey, string registryVersionValueName);
    }
}
