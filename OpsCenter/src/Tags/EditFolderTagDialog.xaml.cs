using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The dialog that edits a folder tag (its view model tells the caller whether the tag was updated).
    /// </summary>
    public partial class EditFolderTagDialog : HighVisibilityDialog
    {
        public EditFolderTagDialog()
        {
            InitializeComponent();
        }
    }
}
