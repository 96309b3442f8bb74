using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Login.TimeSyncWarning
{
    /// <summary>
    /// Warns that the clock of this workstation and of the systems differ.
    /// </summary>
    public partial class TimeSyncWarningDialog : HighVisibilityDialog
    {
        public TimeSyncWarningDialog()
        {
            InitializeComponent();
        }
    }
}
