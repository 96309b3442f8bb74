using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    /// <summary>
    /// Holds our virtual monitors within our physical, logical combination of monitors
    /// </summary>
    public class MonitorManager : IMonitorManager
    {
        private readonly IList<Monitor> _monitors;
        public IEnumerable<Monitor> Monitors => _monitors;

        /// <summary>
        /// Throws if any two detected screens overlap.
        /// </summary>
        public MonitorManager(IMonitorProvider monitorProvider)
        {
            _monitors = monitorProvider.GetMonitors().ToList();

            if (!VerifyMonitors(_monitors))
                throw new ArgumentException("Monitors are invalid. Check the configuration.", "monitors");
        }

        /// <summary>
        /// Verifies the monitors are proper singleton monitors with no overlap
        /// </summary>
        /// <param name="monitorList">The monitor list.</param>
        /// <returns>
        ///   <c>true</c> if [has overlap] [the specified monitor list]; otherwise, <c>false</c>.
        /// </returns>
        public bool VerifyMonitors(IList<Monitor> monitorList)
        {
            foreach (var monitor in monitorList)
            {
                /* For each twice-listed monitor, verify they do not intersect. If any overlap, return false. */
                var monitorConfigList = monitorList.Except(new[] { monitor }).ToList();
                if (monitorConfigList.Any(m => m.Intersection(monitor) != Rect.Empty))
                {
                    return false;
                }
            }

            return true;
        }

        public IEnumerable<Tuple<Monitor, Rect>> GetIntersections(Rect region)
        {
            foreach (var monitor in Monitors)
            {
                var intersection = monitor.Intersection(region);

                /* Add this intersection if it exists */
                if (intersection != Rect.Empty)
                    yield return Tuple.Create(monitor, intersection);
            }
        }
    }
}
