/*
 * Message carrying the ID of a data source for offline notices; the ID is set once in the
 * constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class DataSourceOfflineMessage : MessageBase
    {
        public string DataSourceID
        {
            get;
            private set;
        }

        public DataSourceOfflineMessage(string dataSourceID)
        {
            DataSourceID = dataSourceID;
        }
    }
}
