using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The window that manages the tags of the sources.
    /// </summary>
    public partial class TagsWindow : DialogWindow
    {
        public TagsWindow()
        {
            InitializeComponent();
        }
    }
}
