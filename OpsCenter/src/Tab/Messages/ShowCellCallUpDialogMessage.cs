using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    /// <summary>
    /// Requests the cell call-up dialog. The key that opened it is carried so the dialog can use
    /// that first keystroke.
    /// </summary>
    public class ShowCellCallUpDialogMessage : MessageBase
    {
        /// <summary>
        /// Data container for this message. Contains the input key that started call up dialog
        /// </summary>
        /// <param name="inputKey">The key that initiated cell call up</param>
        public ShowCellCallUpDialogMessage(Key inputKey)
        {
            InputKey = inputKey;
        }

        /// <summary>
        /// This is the key that initiated the call up
        /// </summary>
        public Key InputKey { get; set; }
    }
}
