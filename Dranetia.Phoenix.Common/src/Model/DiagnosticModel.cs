using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The load and retention figures of a system.</summary>
    public class DiagnosticModel : SeObservableObject
    {
        private List<DiagnosticLoadModel> _diagnosticLoad;
        private DiagnosticRetentionModel _diagnosticRetention;

        public virtual List<DiagnosticLoadModel> DiagnosticLoad
        {
            get => _diagnosticLoad;
            set => Set(ref _diagnosticLoad, value);
        }

        public virtual DiagnosticRetentionModel DiagnosticRetention
        {
            get => _diagnosticRetention;
            set => Set(ref _diagnosticRetention, value);
        }
    }
}
