/*
 * Copies a Serenity monitor's name, number, layout text and cells into the shared model type when
 * constructed, and keeps the source monitor only so that Id can be read from it.
 */
using System.Linq;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Class used for storing monitor formation in a Serenity-independent way
    /// </summary>
    public class MonitorModel : Common.Model.MonitorModel
    {
        private readonly ISerMonitor _internalMonitor;

        public MonitorModel(ISerMonitor monitor)
        {
            _internalMonitor = monitor;
            if (monitor != null)
            {
                Name = monitor.Name;
                Number = monitor.Number;
                Layout = monitor.Layout.ToString();
                // A null cell array yields an empty list, and each cell index moves from 1-based
                // to 0-based, so Serenity cell 1 becomes index 0, tagged with the monitor's Id.
                Cells = (monitor.Cells ?? new ISerMonitorCell[0])
                    .Select(c => new Common.Model.MonitorCellModel { MonitorId = monitor.Id, Index = c.Index - 1, DataSourceId = c.DataSourceId }) // 1 based -> 0 based
                    .ToList();
            }
        }

        public override string Id 
        { 
            get
            {
                return _internalMonitor.Id;
            }
        }
    }
}
