/*
 * Carries an event together with the alarm index it relates to, as an MVVM Light message; both
 * values are set in the constructor and are read-only afterwards.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class AlarmIndexRelatedEventReceivedMessage : MessageBase
    {
        public ISerEvent SerEvent
        {
            get;
            private set;
        }
        public int AlarmIndex
        {
            get;
            private set;
        }

        public AlarmIndexRelatedEventReceivedMessage(int alarmIndex, ISerEvent serEvent)
        {
            AlarmIndex = alarmIndex;
            SerEvent = serEvent;
        }
    }
}
