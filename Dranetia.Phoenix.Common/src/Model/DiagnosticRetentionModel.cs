using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The recording retention of a system.</summary>
    public class DiagnosticRetentionModel : SeObservableObject
    {
        private double _retention;

        public virtual double Retention
        {
            get => _retention;
            set => Set(ref _retention, value);
        }
    }
}
