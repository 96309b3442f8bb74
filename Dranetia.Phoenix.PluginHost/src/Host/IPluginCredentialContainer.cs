using Functional.Option;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>Keeps the credentials a plug-in asks the client to store for it.</summary>
    public interface IPluginCredentialContainer
    {
        void SavePassword(string passwordKey, string credentials);

        Option<string> GetSavedPassword(string passwordKey);
    }
}
