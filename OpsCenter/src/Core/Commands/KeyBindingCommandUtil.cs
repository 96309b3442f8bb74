using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Core.Commands
{
    /// <summary>
    /// Binds a view model's key binding commands to the window or view that shows it: each gesture of each
    /// KeyBindingCommand property becomes an input binding on the element.
    /// </summary>
    public static class KeyBindingCommandUtil
    {
        /// <summary>
        /// Replaces the element's key binding command bindings with those of the view model (none for null).
        /// </summary>
        public static void BindAll(this object viewModel, UIElement element)
        {
            if (element == null)
            {
                return;
            }

            foreach (var stale in element.InputBindings.OfType<InputBinding>().Where(b => b.Command is IKeyBindingCommand).ToList())
            {
                element.InputBindings.Remove(stale);
            }

            if (viewModel == null)
            {
                return;
            }

            var commands = viewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0)
                .Select(p => p.GetValue(viewModel)).OfType<IKeyBindingCommand>();
            foreach (var command in commands)
            {
                foreach (InputGesture gesture in command.InputGestures)
                {
                    element.InputBindings.Add(new InputBinding(command, gesture) { CommandParameter = command.ParameterFor(gesture, element) });
                }
            }
        }
    }
}
