/*
 * Message describing a change to a data source's name, its number or both. Each constructor sets
 * HasNameChanged and HasNumberChanged to match the values it was given and nulls the other value.
 * Receivers should test the flags rather than null, because a null name or number passed in can
 * itself be the change.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class DataSourceModifiedMessage : MessageBase
    {
        public string DataSourceID { get; private set; }
        public string DataSourceName { get; private set; }

        public int? DataSourceNumber { get; private set; }

        public bool HasNameChanged { get; private set; }
        public bool HasNumberChanged { get; private set; }

        public DataSourceModifiedMessage(string dataSourceID, string name)
        {
            DataSourceID = dataSourceID;
            DataSourceName = name;
            DataSourceNumber = null;

            HasNameChanged = true;
            HasNumberChanged = false;
        }

        public DataSourceModifiedMessage(string dataSourceID, int? number)
        {
            DataSourceID = dataSourceID;
            DataSourceNumber = number;
            DataSourceName = null;

            HasNumberChanged = true;
            HasNameChanged = false;
        }

        /// <summary>
        /// Both flags are true here, even when the name or number argument is null.
        /// </summary>
        public DataSourceModifiedMessage(string dataSourceID, string name, int? number)
        {
            DataSourceID = dataSourceID;
            DataSourceName = name;
            DataSourceNumber = number;

            HasNameChanged = true;
            HasNumberChanged = true;
        }
    }
}
