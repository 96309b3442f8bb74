// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a monitor of a device (a workstation's
// screen that shows video), its cells and the data source each shows.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public class StoreMonitor : ModifiableResource, ISerMonitor
    {
        private CellLayout _layout;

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

        /// <summary>Setting the layout makes its cells anew, empty.</summary>
        public CellLayout Layout
        {
            get => _layout;
            set
            {
                _layout = value;
                Cells = Enumerable.Range(1, CellCount(value)).Select(i => (ISerMonitorCell)new Cell(this, i)).ToArray();
            }
        }

        public Task<ISerDevice> GetDeviceAsync() => Task.FromResult<ISerDevice>(Store.Devices().FirstOrDefault(d => d.Id == DeviceId));

        /// <summary>Shows the data source in the cell (1-based); the monitor keeps which source each cell shows.</summary>
        public Task<bool> LoadDataSourceAsync(int cellIndex, string dataSourceId, int? speed, DateTime? startTime)
        {
            var cell = Cells.FirstOrDefault(c => c.Index == cellIndex);
            if (cell == null)
            {
                return Task.FromResult(false);
            }

            cell.DataSourceId = dataSourceId;
            return SaveAsync();
        }

        internal override bool SaveToStore()
        {
            if (Number.HasValue && Store.Monitors().Any(m => m != this && m.Number == Number))
            {
                throw new NonUniqueSerPropertyException($"Monitor number {Number} is in use.") { PropertyName = "number" };
            }

            LastModified = DateTime.UtcNow;
            return Store.Save(this, Store.MonitorList, "monitor", Id, null);
        }

        internal override bool DeleteFromStore() => Store.Delete(this, Store.MonitorList, "monitor", Id);

        private static int CellCount(CellLayout layout)
        {
            switch (layout)
            {
                case CellLayout.Layout2x2:
                case CellLayout.Quad:
                case CellLayout.Quadruple:
                    return 4;
                case CellLayout.Quad3X3:
                    return 9;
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

            public Task<bool> SaveAsync() => _monitor.SaveAsync();
        }
    }
}
