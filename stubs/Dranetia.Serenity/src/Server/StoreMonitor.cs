// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a monitor of a device (a workstation's
// screen that shows video), its cells and the data source each shows.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Newtonsoft.Json;

    public class StoreMonitor : ModifiableResource, ISerMonitor
    {
        private CellLayout _layout;
        private Original _saved;

        internal StoreMonitor(SerenityStore store, string deviceId)
        {
            Store = store;
            Id = Guid.NewGuid().ToString();
            DeviceId = deviceId;
            Cells = new ISerMonitorCell[0];
        }

        public string Id { get; internal set; }

        public string DeviceId { get; }

        public string Name { get; set; }

        public int? Number { get; set; }

        public DateTime? LastModified { get; private set; }

        public ISerMonitorCell[] Cells { get; private set; }

        /// <summary>Setting the layout makes its cells anew, empty (cells of the store's own monitor, on a copy too).</summary>
        public CellLayout Layout
        {
            get => _layout;
            set
            {
                _layout = value;
                Cells = Enumerable.Range(1, CellCount(value)).Select(i => (ISerMonitorCell)new Cell((StoreMonitor)(Origin ?? this), i)).ToArray();
            }
        }

        public Task<ISerDevice> GetDeviceAsync() => Task.FromResult<ISerDevice>(Store.Devices().FirstOrDefault(d => d.Id == DeviceId)?.HandedTo(Holder));

        /// <summary>Shows the data source in the cell (1-based); the monitor keeps which source each cell shows.</summary>
        public Task<bool> LoadDataSourceAsync(int cellIndex, string dataSourceId, int? speed, DateTime? startTime)
        {
            var cell = Cells.FirstOrDefault(c => c.Index == cellIndex);
            if (cell == null)
            {
                return Task.FromResult(false);
            }

            cell.DataSourceId = dataSourceId;
            return Task.FromResult(CellModified(cell, speed, startTime));
        }

        internal override bool SaveToStore()
        {
            if (Number.HasValue && Store.Monitors().Any(m => m != this && m.Number == Number))
            {
                throw new NonUniqueSerPropertyException($"Monitor number {Number} is in use.") { PropertyName = "number" };
            }

            LastModified = DateTime.UtcNow;
            var added = !Store.Monitors().Contains(this);
            var properties = Properties(added ? Name : _saved?.name);
            if (!added)
            {
                properties["new_layout"] = Layout.ToString();
                properties["new_name"] = Name;
                properties["new_number"] = Number;
                properties["mod_original"] = JsonConvert.SerializeObject(_saved);
            }

            // Saved with the monitor: the next save tells what it was.
            _saved = new Original { layout = Layout.ToString(), name = Name, number = Number?.ToString() };
            Store.Save(this, Store.MonitorList, null, Id, null);
            Store.Publish(added ? "admin/monitor_added" : "admin/monitor_modified", Id, null, null, properties);
            return true;
        }

        internal override bool DeleteFromStore()
        {
            var removed = Store.Delete(this, Store.MonitorList, null, Id);
            if (removed)
            {
                Store.Publish("admin/monitor_removed", Id, null, null, Properties(Name));
            }

            return removed;
        }

        /// <summary>
        /// Keeps what the cell now shows on the run's latest state, the monitor (the store's own and this handle) modified now,
        /// and tells subscribers ("admin/monitor_cell_modified", index 1-based).
        /// </summary>
        private bool CellModified(ISerMonitorCell cell, int? speed, DateTime? startTime)
        {
            var shown = cell.DataSourceId;
            Store.Change(() =>
            {
                cell.DataSourceId = shown;
                return ((StoreMonitor)(Origin ?? this)).LastModified = LastModified = DateTime.UtcNow;
            });

            var properties = Properties(Name);
            properties["monitor_cell_index"] = cell.Index;
            properties["new_data_source_id"] = cell.DataSourceId;
            if (speed.HasValue)
            {
                properties["new_speed"] = speed.Value;
            }

            if (startTime.HasValue)
            {
                properties["new_time"] = startTime.Value;
            }

            Store.Publish("admin/monitor_cell_modified", Id, null, null, properties);
            return true;
        }

        private Dictionary<string, object> Properties(string name) =>
            new Dictionary<string, object> { ["monitor_id"] = Id, ["monitor_name"] = name };

        private static int CellCount(CellLayout layout)
        {
            switch (layout)
            {
                case CellLayout.Layout2x2:
                case CellLayout.Quad:
                case CellLayout.Quadruple:
                case CellLayout.FOUR:
                    return 4;
                case CellLayout.Quad3X3:
                case CellLayout.NINE:
                    return 9;
                case CellLayout.SIXTEEN:
                    return 16;
                default:
                    return 1;
            }
        }

        private class Cell : ISerMonitorCell
        {
            private readonly StoreMonitor _monitor;

            public Cell(StoreMonitor monitor, int index)
            {
                _monitor = monitor;
                Index = index;
            }

            public int Index { get; }

            public string DataSourceId { get; set; }

            public Task<bool> SaveAsync() => Task.FromResult(_monitor.CellModified(this, null, null));
        }

        /// <summary>The monitor as last saved, which a modified event gives as "mod_original".</summary>
        private class Original
        {
            public string layout;
            public string name;
            public string number;
        }
    }
}
