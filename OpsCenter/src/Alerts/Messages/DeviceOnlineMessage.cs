/*
 * Wraps one event in an MVVM Light message for device online notices; the event reference is fixed
 * at construction.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class DeviceOnlineMessage : MessageBase
    {
        public ISerEvent SerEvent
        {
            get;
            private set;
        }

        public DeviceOnlineMessage(ISerEvent serEvent)
        {
            SerEvent = serEvent;
        }
    }
}
