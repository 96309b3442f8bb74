using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// A toggle command (PTZ on/off, lock) whose executions within a short window are consolidated: the presses
    /// of that window cancel out in pairs, so an odd number runs the action once and an even number not at all.
    /// </summary>
    public class ConsolidatingToggleCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        private readonly int _windowMilliseconds;
        private readonly IDispatcher _dispatcher;
        private readonly object _sync = new object();
        private int _pendingToggles;

        public ConsolidatingToggleCommand(Action execute, Func<bool> canExecute, int windowMilliseconds, IDispatcher dispatcher)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
            _windowMilliseconds = windowMilliseconds;
            _dispatcher = dispatcher;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public void Execute(object parameter)
        {
            lock (_sync)
            {
                if (_pendingToggles++ > 0)
                {
                    return;
                }
            }
            Task.Delay(_windowMilliseconds).ContinueWith(t =>
            {
                int toggles;
                lock (_sync)
                {
                    toggles = _pendingToggles;
                    _pendingToggles = 0;
                }
                if (toggles % 2 == 1)
                {
                    if (_dispatcher != null)
                    {
                        _dispatcher.Dispatch(_execute);
                    }
                    else
                    {
                        _execute();
                    }
                }
            });
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
