using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// A button that is both the default and the cancel button, e.g. the only "Close" of an information dialog.
    /// </summary>
    public class DialogButtonDefaultCancel : DialogButtonModel
    {
        public DialogButtonDefaultCancel(string text = null, ICommand command = null, object commandParameter = null)
            : base(text ?? "OK", command, commandParameter, isDefault: true, isCancel: true)
        {
        }
    }
}
