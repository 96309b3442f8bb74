using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Dialogs
{
    /// <summary>
    /// A window of the given title and size that shows a long read-only text.
    /// </summary>
    public partial class TextBoxDialog : DialogWindow
    {
        public TextBoxDialog(string title, double width, double height, TextBoxDialogViewModel viewModel)
        {
            InitializeComponent();
            Title = title;
            Width = width;
            Height = height;
            DataContext = viewModel;
        }
    }
}
