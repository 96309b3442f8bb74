using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// Creates or edits a workspace: name, shortcut and scope.
    /// </summary>
    public partial class WorkspaceEditWindow : HighVisibilityDialog, IWorkspaceEditWindow
    {
        public WorkspaceEditWindow()
        {
            InitializeComponent();
        }

        public void FocusNameField()
        {
            nameTextBox.Focus();
            nameTextBox.SelectAll();
        }
    }
}
