using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Saves the tab as a preset (view), with its type, shortcut and scope.
    /// </summary>
    public partial class SavePresetWindow : HighVisibilityDialog
    {
        public SavePresetWindow()
        {
            InitializeComponent();
        }
    }
}
