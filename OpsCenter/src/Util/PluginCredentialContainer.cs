/*
 * Reads and writes plugin passwords by key in the workspace manager's SavedPluginPasswords
 * collection.
 */
using Functional.Option;
using Dranetia.Phoenix.PluginHost.Host;

namespace Dranetia.Phoenix.UI.Util
{
    public class PluginCredentialContainer : IPluginCredentialContainer
    {
        private readonly IWorkspaceManager _workspaceManager;

        public PluginCredentialContainer(IWorkspaceManager workspaceManager)
        {
            _workspaceManager = workspaceManager;
        }

        public Option<string> GetSavedPassword(string passwordKey)
        {
            var password = string.Empty;
            // A found key yields an Option holding the stored value; a missing key yields
            // default(Option<string>) rather than null.
            if (_workspaceManager.SavedPluginPasswords.TryGetValue(passwordKey, out password))
            {
                return Option.Create(password);
            }
            return default(Option<string>);
        }

        public void SavePassword(string passwordKey, string credentials)
        {
            // Saving under an existing key overwrites the previous value, so each key holds at
            // most one credential string.
            if (_workspaceManager.SavedPluginPasswords.ContainsKey(passwordKey))
            {
                _workspaceManager.SavedPluginPasswords[passwordKey] = credentials;
            }
            else
            {
                _workspaceManager.SavedPluginPasswords.Add(passwordKey, credentials);
            }
        }
    }
}
