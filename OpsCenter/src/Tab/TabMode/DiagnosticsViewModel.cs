using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// The diagnostics of a tab: a text built on demand, shown while diagnostics are on.
    /// </summary>
    public class DiagnosticsViewModel : ViewModelBase
    {
        private readonly Func<string> _getDiagnostics;

        public DiagnosticsViewModel(Func<string> getDiagnostics, bool isEnabled)
        {
            _getDiagnostics = getDiagnostics;
            _isEnabled = isEnabled;
            RefreshCommand = new RelayCommand(() => RaisePropertyChanged(nameof(DiagnosticsText)));
        }

        private bool _isEnabled;

        /// <summary>Whether diagnostics are on (the setting gives the start value).</summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (Set(ref _isEnabled, value))
                {
                    RaisePropertyChanged(nameof(DiagnosticsText));
                }
            }
        }

        /// <summary>The current diagnostics text; none while diagnostics are off.</summary>
        public string DiagnosticsText => IsEnabled ? _getDiagnostics?.Invoke() : null;

        public RelayCommand RefreshCommand { get; }
    }
}
