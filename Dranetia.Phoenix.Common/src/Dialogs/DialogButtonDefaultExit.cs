using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The default button of a dialog after which the application exits ("Exit" unless a text is given).
    /// </summary>
    public class DialogButtonDefaultExit : DialogButtonModel
    {
        public DialogButtonDefaultExit(string text = null, ICommand command = null, object commandParameter = null)
            : base(text ?? "Exit", command, commandParameter, isDefault: true)
        {
        }
    }
}
