using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The dialog that shows the result of a change to the tags.
    /// </summary>
    public partial class TagsResultsDialog : HighVisibilityDialog
    {
        public TagsResultsDialog()
        {
            InitializeComponent();
        }
    }
}
