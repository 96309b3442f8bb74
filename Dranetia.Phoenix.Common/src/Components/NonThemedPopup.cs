using System.Windows.Controls.Primitives;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A popup that the theme helper leaves as it is.
    /// </summary>
    public class NonThemedPopup : Popup, INotAutoThemed
    {
        public NonThemedPopup()
        {
            StaysOpen = false;
            AllowsTransparency = true;
        }
    }
}
