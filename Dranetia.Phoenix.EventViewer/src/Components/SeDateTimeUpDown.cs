using Xceed.Wpf.Toolkit;

namespace Dranetia.Phoenix.EventViewer.Components
{
    /// <summary>The date and the time field of the calendar panel.</summary>
    public class SeDateTimeUpDown : DateTimeUpDown
    {
    }
}
