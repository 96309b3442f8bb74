using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// DataSourceAlertStatusModel contains all of the alerts related to a given DataSource.
    /// It also tracks which alarms are needNack and need to be taken care of.
    /// 
    /// Created by AlarmManager.
    /// </summary>
    public class DataSourceAlertStatusModel
    {
        /// <summary>
        /// Storing the data source id instead of the DataSourceModel itself to save memory
        /// </summary>
        public string DataSourceID { get; private set; }

        /// <summary>
        /// List of alerts.  These have acknowledgment_needed = true.
        /// </summary>
        public List<IAlert> Alarms { get; private set; }
        
        /// <summary>
        /// List of all alerts related to the data source
        /// </summary>
        public List<IAlert> Alerts { get; private set; }

        /// <summary>
        /// Is this a status for a new Alarm?
        /// </summary>
        public bool IsNew { get; set; } = true;

        /// <summary>
        /// Alarms should stay a subset of Alerts; AlarmManager adds every alarm to both lists.
        /// </summary>
        public DataSourceAlertStatusModel(string dataSourceID)
        {
            DataSourceID = dataSourceID;
            Alarms = new List<IAlert>();
            Alerts = new List<IAlert>();
        }
    }

    /// <summary>
    /// Queued recount request for one data source; it uses reference equality, so two requests with
    /// the same ID are separate entries.
    /// </summary>
    public class AlarmPendingUpdate
    {
        public string DataSourceID { get; set; }

        /// <summary>
        /// Defaults to true, so an update built without setting IsNew is reported as new.
        /// </summary>
        public bool IsNew { get; set; } = true;
    }
}
