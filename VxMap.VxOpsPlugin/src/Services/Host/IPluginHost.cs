/*
 * Host operations the plugin needs: closing, auth token, base URI.
 */
namespace VxMap.VxOpsPlugin.Services.Host
{
    internal interface IPluginHost
    {
        void RequestClose();
        string GetAuthToken();
        string GetBaseUri();
    }
}
