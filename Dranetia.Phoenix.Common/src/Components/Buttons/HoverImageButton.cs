using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components.Buttons
{
    /// <summary>
    /// The product's image button (its look, with the hover image, comes from the theme's style).
    /// </summary>
    public class HoverImageButton : Button
    {
    }
}
