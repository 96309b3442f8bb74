using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>An overlay drawn on a camera's video; the cell's clean-up lets go of what it shows.</summary>
    public class CameraOverlay : ContentControl
    {
        public void CleanUp()
        {
            Content = null;
            DataContext = null;
        }
    }
}
