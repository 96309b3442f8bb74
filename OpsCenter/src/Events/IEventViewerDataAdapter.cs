namespace Dranetia.Phoenix.UI.Events
{
    /// <summary>
    /// The data side of the event viewer, registered as a service. Nothing in the client calls a member of it, so it
    /// declares none.
    /// </summary>
    public interface IEventViewerDataAdapter
    {
    }
}
