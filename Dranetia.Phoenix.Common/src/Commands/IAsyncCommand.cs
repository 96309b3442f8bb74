using System.Threading.Tasks;
using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Commands
{
    /// <summary>A command whose work is a task; callers can await it instead of firing and forgetting.</summary>
    public interface IAsyncCommand : ICommand
    {
        bool IsExecuting { get; }

        Task ExecuteAsync(object parameter = null);

        void RaiseCanExecuteChanged();
    }

    /// <summary>An <see cref="IAsyncCommand"/> with a typed parameter.</summary>
    public interface IAsyncCommand<in T> : IAsyncCommand
    {
        Task ExecuteAsync(T parameter);

        bool CanExecute(T parameter);
    }
}
