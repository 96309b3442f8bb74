using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A snapshot of a data source.</summary>
    public class SnapshotModel : SeObservableObject
    {
        private string _id;
        private DateTime _time;

        public virtual string Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public virtual DateTime Time
        {
            get => _time;
            set => Set(ref _time, value);
        }
    
        /// <summary>Forgets which snapshot this is and when it was taken.</summary>
        public virtual void ClearSnapshotDetails()
        {
            Id = null;
            Time = default(DateTime);
            Snapshot = null;
            SnapshotType = SnapshotTypes.Unknown;
        }

        /// <summary>The picture's encoded bytes.</summary>
        public virtual byte[] Snapshot { get; set; }

        /// <summary>Whether the picture is live or from a recording.</summary>
        public virtual SnapshotTypes SnapshotType { get; set; }
    }
}
