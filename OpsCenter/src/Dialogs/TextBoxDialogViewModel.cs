using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Dialogs
{
    /// <summary>
    /// The read-only text of a TextBoxDialog (the debug build's unhandled-exception report).
    /// </summary>
    public class TextBoxDialogViewModel : SeViewModelBase
    {
        public TextBoxDialogViewModel(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
