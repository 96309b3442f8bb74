using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// A top-level application window (shown in the task bar, resizable), as opposed to a dialog.
    /// </summary>
    public class RegularWindow : ThemedWindow
    {
    }
}
