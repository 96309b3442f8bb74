using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The dialog that adds a folder tag (its view model tells the caller whether a tag was added).
    /// </summary>
    public partial class AddFolderTagDialog : HighVisibilityDialog
    {
        public AddFolderTagDialog()
        {
            InitializeComponent();
        }
    }
}
