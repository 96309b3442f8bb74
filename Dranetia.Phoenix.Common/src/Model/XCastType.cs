namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>How a media gateway sends streams on: to each client, or once to a multicast group.</summary>
    public enum XCastType
    {
        UNICAST,
        MULTICAST
    }
}
