/*
 * Message naming the data source IDs to refresh; the set is kept as the reference passed in,
 * behind a get-only property.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class DataInterfaceRefreshMessage : MessageBase
    {
        public ISet<string> DataSourceIDs { get; }

        public DataInterfaceRefreshMessage(ISet<string> dataSourceIDs)
        {
            DataSourceIDs = dataSourceIDs;
        }
    }
}
