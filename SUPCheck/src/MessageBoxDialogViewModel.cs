/*
 * Holds the read-only texts a MessageBoxDialog binds to. Only the title and first line are
 * required; the rest default to an empty second line and Cancel and Exit button labels.
 */
namespace SUPCheck
{
    public class MessageBoxDialogViewModel
    {
        public MessageBoxDialogViewModel(string dialogTitle, string firstLine, string secondLine = "",
            string cancelButtonText = "Cancel", string exitButtonText = "Exit")
        {
            Title = dialogTitle;
            FirstLine = firstLine;
            SecondLine = secondLine;
            CancelButtonText = cancelButtonText;
            ExitButtonText = exitButtonText;
        }

        public string Title { get; }
        public string FirstLine { get; }
        public string SecondLine { get; }
        public string CancelButtonText { get; }
        public string ExitButtonText { get; }
    }
}
