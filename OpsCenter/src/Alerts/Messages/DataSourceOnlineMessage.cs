/*
 * Message carrying the ID of a data source for online notices; the ID is set once in the
 * constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class DataSourceOnlineMessage : MessageBase
    {
        public string DataSourceID
        {
            get;
            private set;
        }

        public DataSourceOnlineMessage(string dataSourceID)
        {
            DataSourceID = dataSourceID;
        }
    }
}
