/*
 * Pairs an event with the ID of the data source it concerns. Unlike the other messages here, it
 * does not derive from MessageBase, so it has no Sender or Target.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class DataSourceRelatedEventReceivedMessage
    {
        public ISerEvent SerEvent
        {
            get;
            private set;
        }

        public string DataSourceId
        {
            get;
            private set;
        }

        public DataSourceRelatedEventReceivedMessage(string dataSourceId, ISerEvent serEvent)
        {
            DataSourceId = dataSourceId;
            SerEvent = serEvent;
        }
    }
}
