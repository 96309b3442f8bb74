using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// The exports moved to the trash bin, opened over the export archive window.
    /// </summary>
    public partial class ExportsTrashBinWindow : DialogWindow
    {
        public ExportsTrashBinWindow()
        {
            InitializeComponent();
        }
    }
}
