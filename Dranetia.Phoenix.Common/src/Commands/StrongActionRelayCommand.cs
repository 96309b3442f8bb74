using System;
using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Commands
{
    /// <summary>
    /// A command that keeps a strong reference to its action, so a lambda handed to a dialog button stays alive
    /// (a weak-reference relay command would lose it to the collector).
    /// </summary>
    public class StrongActionRelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public StrongActionRelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public static StrongActionRelayCommand Create(Action execute) => new StrongActionRelayCommand(_ => execute());

        public static StrongActionRelayCommand Create<T>(Action<T> execute) => new StrongActionRelayCommand(p => execute(p is T typed ? typed : default(T)));

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>A command whose action takes no parameter.</summary>
        public StrongActionRelayCommand(Action execute)
            : this(execute == null ? null : (Action<object>)(_ => execute()))
        {
        }
    }
}
