/*
 * An MVVM Light messenger message carrying an NTP server name, which can only be set at
 * construction.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    using GalaSoft.MvvmLight.Messaging;

    public class NtpChangedMessage : MessageBase
    {
        public NtpChangedMessage(string ntpServer)
        {
            NtpServer = ntpServer;
        }

        public string NtpServer
        {
            get;
            private set;
        }
    }
}
