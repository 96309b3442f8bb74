using System.Windows.Input;
using Dranetia.Phoenix.Common.Commands;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class CommandExtensions
    {
        /// <summary>Runs the command when it can run with this parameter; true when it ran.</summary>
        public static bool ExecuteIfCan(this ICommand command, object parameter = null)
        {
            if (command == null || !command.CanExecute(parameter))
            {
                return false;
            }
            command.Execute(parameter);
            return true;
        }

        /// <summary>Tells the command's bindings to ask CanExecute again.</summary>
        public static void RaiseCanExecuteChanged(this ICommand command)
        {
            switch (command)
            {
                case IAsyncCommand asyncCommand:
                    asyncCommand.RaiseCanExecuteChanged();
                    break;
                case GalaSoft.MvvmLight.Command.RelayCommand relay:
                    relay.RaiseCanExecuteChanged();
                    break;
                case StrongActionRelayCommand strong:
                    strong.RaiseCanExecuteChanged();
                    break;
                default:
                    CommandManager.InvalidateRequerySuggested();
                    break;
            }
        }
    }
}
