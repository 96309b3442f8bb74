using System.Windows.Controls.Primitives;

namespace Dranetia.Phoenix.EventViewer.Components
{
    /// <summary>
    /// Base of the popup buttons: a toggle button whose style opens its popup while it is checked.
    /// </summary>
    public abstract class BasePopupButton : ToggleButton
    {
    }
}
