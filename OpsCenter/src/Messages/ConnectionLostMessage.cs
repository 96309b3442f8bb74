using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Message indicates connection to server is lost.
    /// </summary>
    public class ConnectionLostMessage : MessageBase
    {
        /// <summary>
        /// Null when the parameterless constructor is used.
        /// </summary>
        public string IpAddress { get; private set; }

        public ConnectionLostMessage()
        {
        }

        public ConnectionLostMessage(string ipAddress)
        {
            IpAddress = ipAddress;
        }
    }
}
