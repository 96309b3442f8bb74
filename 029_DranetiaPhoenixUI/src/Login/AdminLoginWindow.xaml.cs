using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// The local administrator's login, used when no system can be reached.
    /// </summary>
    public partial class AdminLoginWindow : HighVisibilityDialog
    {
        public AdminLoginWindow()
        {
            InitializeComponent();
        }
    }
}
