using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>One load figure of a system.</summary>
    public class DiagnosticLoadModel : SeObservableObject
    {
        private LoadType _loadType;
        private double _percent;

        public virtual LoadType LoadType
        {
            get => _loadType;
            set => Set(ref _loadType, value);
        }

        public virtual double Percent
        {
            get => _percent;
            set => Set(ref _percent, value);
        }
    }
}
