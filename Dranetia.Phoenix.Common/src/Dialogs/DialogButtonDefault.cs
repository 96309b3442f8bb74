using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The default button of a dialog ("OK" unless a text is given).
    /// </summary>
    public class DialogButtonDefault : DialogButtonModel
    {
        public DialogButtonDefault(string text = null, ICommand command = null, object commandParameter = null)
            : base(text ?? "OK", command, commandParameter, isDefault: true)
        {
        }
    }
}
