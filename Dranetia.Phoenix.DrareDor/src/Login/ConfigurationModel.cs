/*
 * Exposes the server address as the HostName and Port application settings joined by a colon; for
 * example, host "srv" and port 5000 read back as "srv:5000".
 */
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Login
{
    /// <summary>
    /// Configuration Model Class
    /// </summary>
    public class ConfigurationModel: SeObservableObject
    {
        string _serverAddress;
        public string ServerAddress
        {
            get
            {
                return Properties.Settings.Default.HostName + ":" + Properties.Settings.Default.Port;
            }
            set
            {
                Set(ref _serverAddress, value, nameof(ServerAddress));
            }
        }
    }
}
