using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// The quick export of a custom time range.
    /// </summary>
    public partial class CustomQuickExportDialog : HighVisibilityDialog
    {
        public CustomQuickExportDialog()
        {
            InitializeComponent();
        }
    }
}
