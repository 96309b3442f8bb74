using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A monitor of a system.</summary>
    public class MonitorModel : SeObservableObject
    {
        private string _id;
        private string _name;
        private int? _number;
        private string _systemId;

        public MonitorModel()
        {
        }

        /// <summary>A copy of another monitor's values.</summary>
        public MonitorModel(MonitorModel other)
        {
            if (other != null)
            {
                _id = other.Id;
                _name = other.Name;
                _number = other.Number;
                _systemId = other.SystemId;
            }
        }

        public virtual string Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public virtual string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public virtual int? Number
        {
            get => _number;
            set => Set(ref _number, value);
        }

        public virtual string SystemId
        {
            get => _systemId;
            set => Set(ref _systemId, value);
        }

        private string _layout;

        /// <summary>The monitor's cell layout, as the server names it.</summary>
        public virtual string Layout
        {
            get => _layout;
            set => Set(ref _layout, value);
        }

        /// <summary>The monitor as the user knows it: its number and name, e.g. "3 - Lobby", or the name alone.</summary>
        public virtual string DisplayCaption => Number.HasValue ? $"{Number} - {Name}" : Name;

        /// <summary>The monitor's cells, by index.</summary>
        public virtual IList<MonitorCellModel> Cells { get; set; } = new List<MonitorCellModel>();
    }
}
