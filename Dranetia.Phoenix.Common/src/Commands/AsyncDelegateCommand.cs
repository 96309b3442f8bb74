using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Commands
{
    /// <summary>
    /// An <see cref="IAsyncCommand"/> over a task-returning delegate. While the task runs the command reports
    /// <see cref="IsExecuting"/>; a fault of a task started through <see cref="ICommand.Execute"/> is logged.
    /// </summary>
    public class AsyncDelegateCommand<T> : IAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;
        private int _running;

        public AsyncDelegateCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; LocalCanExecuteChanged += value; }
            remove { CommandManager.RequerySuggested -= value; LocalCanExecuteChanged -= value; }
        }

        private event EventHandler LocalCanExecuteChanged;

        public bool IsExecuting => _running > 0;

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);

        bool ICommand.CanExecute(object parameter) => CanExecute(Cast(parameter));

        public async Task ExecuteAsync(T parameter)
        {
            _running++;
            RaiseCanExecuteChanged();
            try
            {
                await _execute(parameter);
            }
            finally
            {
                _running--;
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>The untyped entry (ICommand, IAsyncCommand); a decorator may override it.</summary>
        public virtual Task ExecuteAsync(object parameter) => ExecuteAsync(Cast(parameter));

        async void ICommand.Execute(object parameter)
        {
            try
            {
                await ExecuteAsync(parameter);
            }
            catch (Exception ex)
            {
                Log.Error("Command failed", ex);
            }
        }

        public void RaiseCanExecuteChanged()
        {
            LocalCanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static T Cast(object parameter) => parameter is T typed ? typed : default(T);
    }

    /// <summary>An <see cref="IAsyncCommand"/> that takes no parameter.</summary>
    public class AsyncDelegateCommand : AsyncDelegateCommand<object>
    {
        public AsyncDelegateCommand(Func<Task> execute, Func<bool> canExecute = null)
            : base(_ => execute(), canExecute == null ? (Func<object, bool>)null : _ => canExecute())
        {
        }

        public Task ExecuteAsync() => ExecuteAsync(null);
    }
}
