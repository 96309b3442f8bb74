using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The elevated-temperature-detection settings of a thermal camera.</summary>
    public class ConfigThermalEtdModel : SeObservableObject
    {
        private bool _enabled;
        private double _normalRangeLowerBound;
        private double _normalRangeUpperBound;
        private int _timeout;

        public virtual bool Enabled
        {
            get => _enabled;
            set => Set(ref _enabled, value);
        }

        public virtual double NormalRangeLowerBound
        {
            get => _normalRangeLowerBound;
            set => Set(ref _normalRangeLowerBound, value);
        }

        public virtual double NormalRangeUpperBound
        {
            get => _normalRangeUpperBound;
            set => Set(ref _normalRangeUpperBound, value);
        }

        public virtual int Timeout
        {
            get => _timeout;
            set => Set(ref _timeout, value);
        }
    }
}
