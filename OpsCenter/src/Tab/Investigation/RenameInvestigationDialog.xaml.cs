using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// Renames an investigation.
    /// </summary>
    public partial class RenameInvestigationDialog : HighVisibilityDialog
    {
        public RenameInvestigationDialog()
        {
            InitializeComponent();
        }
    }
}
