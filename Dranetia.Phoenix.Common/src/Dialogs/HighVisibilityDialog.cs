using System.Windows;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// A dialog that stays in front of the application's windows until it is answered.
    /// </summary>
    public class HighVisibilityDialog : DialogWindow
    {
        public HighVisibilityDialog()
        {
            WindowStyle = WindowStyle.ToolWindow;
        }
    }
}
