using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>One event of the software-upgrade-plan licence.</summary>
    public class LicenseSupEventModel : SeObservableObject
    {
        private SupEventType _eventType;
        private int _value;
        private DateTime? _time;

        public virtual SupEventType EventType
        {
            get => _eventType;
            set => Set(ref _eventType, value);
        }

        public virtual int Value
        {
            get => _value;
            set => Set(ref _value, value);
        }

        public virtual DateTime? Time
        {
            get => _time;
            set => Set(ref _time, value);
        }
    }
}
