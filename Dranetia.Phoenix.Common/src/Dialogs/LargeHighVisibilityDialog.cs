using System.Windows;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// A high-visibility dialog for larger content (editors, lists): resizable and at least 600 by 400.
    /// </summary>
    public class LargeHighVisibilityDialog : HighVisibilityDialog
    {
        public LargeHighVisibilityDialog()
        {
            ResizeMode = ResizeMode.CanResizeWithGrip;
            SizeToContent = SizeToContent.Manual;
            MinWidth = 600;
            MinHeight = 400;
            Width = 800;
            Height = 600;
        }
    }
}
