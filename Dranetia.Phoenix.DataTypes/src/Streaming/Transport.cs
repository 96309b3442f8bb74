using System.ComponentModel;

namespace Dranetia.Phoenix.DataTypes.Streaming
{
    /// <summary>
    /// How a stream reaches the decoder.
    /// </summary>
    public enum Transport
    {
        [Description("Unknown")]
        Unknown,
        [Description("None")]
        None,
        [Description("Unicast")]
        Unicast,
        [Description("Multicast")]
        Multicast,
        [Description("Auto")]
        Auto
    }
}
