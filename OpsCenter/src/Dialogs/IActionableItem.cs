/*
 * Named item with async primary and sync secondary actions, each taking a bool.
 */
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public interface IActionableItem
    {
        string Name { get; }
        Func<bool, Task> PrimaryAction { get; }
        Action<bool> SecondaryAction { get; }
        void ResetState();
    }
}
