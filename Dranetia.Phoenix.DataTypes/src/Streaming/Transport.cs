namespace Dranetia.Phoenix.DataTypes.Streaming
{
    /// <summary>
    /// How a stream reaches the decoder.
    /// </summary>
    public enum Transport
    {
        None,
        Unknown,
        Auto,
        Unicast,
        Multicast
    }
}
