using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The analytics settings of a camera.</summary>
    public class ConfigAnalyticModel : SeObservableObject
    {
        private int? _xResolution;
        private int? _yResolution;

        public virtual int? XResolution
        {
            get => _xResolution;
            set => Set(ref _xResolution, value);
        }

        public virtual int? YResolution
        {
            get => _yResolution;
            set => Set(ref _yResolution, value);
        }
    }
}
