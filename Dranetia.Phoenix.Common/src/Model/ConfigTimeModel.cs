using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The time settings of a system.</summary>
    public class ConfigTimeModel : SeObservableObject
    {
        private bool _isDhcp;
        private bool _isTimeConfigurable;
        private string _nTPServerName;
        private DateTime? _serverTime;

        public ConfigTimeModel Clone() => (ConfigTimeModel)MemberwiseClone();

        public virtual bool IsDhcp
        {
            get => _isDhcp;
            set => Set(ref _isDhcp, value);
        }

        public virtual bool IsTimeConfigurable
        {
            get => _isTimeConfigurable;
            set => Set(ref _isTimeConfigurable, value);
        }

        public virtual string NTPServerName
        {
            get => _nTPServerName;
            set => Set(ref _nTPServerName, value);
        }

        public virtual DateTime? ServerTime
        {
            get => _serverTime;
            set => Set(ref _serverTime, value);
        }
    }
}
