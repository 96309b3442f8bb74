/*
 * Opens the general help and the keyboard shortcut help.
 */
namespace Dranetia.Phoenix.UI.Prime.User
{
    public interface IHelpFilesHelper
    {
        void ShowHelpMenuHelp();

        void ShowKeyboardShortcutsHelp();
    }
}
