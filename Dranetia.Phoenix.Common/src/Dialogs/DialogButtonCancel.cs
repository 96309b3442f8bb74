using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The cancel button of a dialog ("Cancel" unless a text is given).
    /// </summary>
    public class DialogButtonCancel : DialogButtonModel
    {
        public DialogButtonCancel(string text = null, ICommand command = null, object commandParameter = null)
            : base(text ?? "Cancel", command, commandParameter, isCancel: true)
        {
        }
    }
}
