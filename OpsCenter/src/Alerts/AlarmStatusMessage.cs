/*
 * Carries one data source's alarm status from AlarmManager to subscribers of the default
 * Messenger, with every property set once in the constructor. AlarmCount and AlertCount are full
 * totals, but Alarms may be capped or null, so a consumer needing every alarm should read
 * AlertStatus.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using NodaTime;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Phoenix.UI.Alerts.Models;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// This class is sent from the AlarmManager to the DataSource targeted by the AlarmStatusRequestMessage.DataSource.ID
    /// </summary>
    public class AlarmStatusMessage : MessageBase
    {
        public string DataSourceID { get; private set; }
        public int AlarmCount { get; private set; }
        /// <summary>
        /// Null when no status is stored for the data source; otherwise capped, so its count can be
        /// below AlarmCount.
        /// </summary>
        public List<IAlert> Alarms { get; private set; }
        public int AlertCount { get; private set; }
        public bool IsNew { get; private set; }
        /// <summary>
        /// Null for change notifications; set when the message answers a request.
        /// </summary>
        public AlarmStatusRequestMessage RequestMessage { get; private set; }

        /// <summary>
        /// Contains ALL of the alarms for the associated data source.
        /// </summary>
        public DataSourceAlertStatusModel AlertStatus { get; private set; }

        public AlarmStatusMessage(
            string dataSourceID, 
            int alarmCount, 
            List<IAlert> alarms, 
            int alertCount, 
            bool isNew, 
            DataSourceAlertStatusModel alertStatus,
            AlarmStatusRequestMessage requestMessage)
        {
            DataSourceID = dataSourceID;
            AlarmCount = alarmCount;
            Alarms = alarms;
            AlertCount = alertCount;
            IsNew = isNew;
            RequestMessage = requestMessage;
            AlertStatus = alertStatus;
        }
    }
}
