/*
 * Wraps one event in an MVVM Light message for device offline notices; the event reference is
 * fixed at construction.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class DeviceOfflineMessage : MessageBase
    {
        public ISerEvent SerEvent
        {
            get;
            private set;
        }

        public DeviceOfflineMessage(ISerEvent serEvent)
        {
            SerEvent = serEvent;
        }
    }
}
