namespace Dranetia.Phoenix.UI.Events
{
    /// <summary>
    /// The registered event viewer data adapter; the event viewer window reads the alerts manager itself, and no caller
    /// asks this class for anything.
    /// </summary>
    public class EventViewerDataAdapter : IEventViewerDataAdapter
    {
    }
}
