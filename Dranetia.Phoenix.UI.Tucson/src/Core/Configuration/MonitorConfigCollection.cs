using System;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    /// <summary>
    /// Portion of MonitorConfigRepository.  This helps with XML serialization of the monitors.
    /// </summary>
    public class MonitorConfigCollection : ObservableCollection<MonitorConfig>, ICloneable
    {
        /// <summary>
        /// Deep copy: every element is cloned, so changes to the copy leave the live configs alone.
        /// </summary>
        public object Clone()
        {
            var returnCollection = new MonitorConfigCollection();

            foreach (var monitorConfig in this)
            {
                returnCollection.Add((MonitorConfig)monitorConfig.Clone());
            }

            return returnCollection;
        }
    }
}
