using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>
    /// One cell of a monitor (a video wall output): its 0-based index, the data source it shows, and the playback
    /// speed and time when it plays recorded video.
    /// </summary>
    public class MonitorCellModel : SeObservableObject
    {
        private string _dataSourceId;
        private double? _speed;
        private DateTime? _time;

        public string MonitorId { get; set; }

        public string SystemId { get; set; }

        public int Index { get; set; }

        public string DataSourceId
        {
            get => _dataSourceId;
            set => Set(ref _dataSourceId, value);
        }

        public double? Speed
        {
            get => _speed;
            set => Set(ref _speed, value);
        }

        public DateTime? Time
        {
            get => _time;
            set => Set(ref _time, value);
        }

        private DataSourceModel _dataSourceModel;

        /// <summary>The model of the data source the cell shows (null when it shows none).</summary>
        public DataSourceModel DataSourceModel
        {
            get => _dataSourceModel;
            set => Set(ref _dataSourceModel, value);
        }

        private CellLayoutModel _cellLayout;

        /// <summary>Where the cell sits in the monitor's layout (null until the layout is known).</summary>
        public CellLayoutModel CellLayout
        {
            get => _cellLayout;
            set => Set(ref _cellLayout, value);
        }
    }
}
