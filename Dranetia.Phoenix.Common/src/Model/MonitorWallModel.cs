using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A monitor wall of a system.</summary>
    public class MonitorWallModel : SeObservableObject
    {
        private string _id;
        private string _name;
        private string _multiSystemUniqueId;
        private string _systemName;

        public MonitorWallModel Clone() => (MonitorWallModel)MemberwiseClone();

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

        public virtual string MultiSystemUniqueId
        {
            get => _multiSystemUniqueId;
            set => Set(ref _multiSystemUniqueId, value);
        }

        public virtual string SystemName
        {
            get => _systemName;
            set => Set(ref _systemName, value);
        }

        private System.Collections.ObjectModel.ObservableCollection<MonitorPositionModel> _positions =
            new System.Collections.ObjectModel.ObservableCollection<MonitorPositionModel>();

        /// <summary>Where each monitor sits on the wall.</summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<MonitorPositionModel> Positions
        {
            get => _positions;
            set => Set(ref _positions, value);
        }

        /// <summary>The captions of monitors placed on the wall more than once, each named once.</summary>
        public List<string> GetDuplicateMonitorNames()
        {
            var names = new List<string>();
            var seen = new HashSet<string>();
            foreach (var position in Positions ?? new System.Collections.ObjectModel.ObservableCollection<MonitorPositionModel>())
            {
                if (position?.Monitor != null && !seen.Add(position.Monitor.Id) && !names.Contains(position.Monitor.DisplayCaption))
                {
                    names.Add(position.Monitor.DisplayCaption);
                }
            }
            return names;
        }
    }
}
