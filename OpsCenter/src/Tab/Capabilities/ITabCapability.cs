namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    /// <summary>
    /// Optional command part.
    /// </summary>
    public interface ITabCapability
    {
        /// <summary>
        /// Callers should check this before they use any member of a capability.
        /// </summary>
        bool IsSupported { get; }
    }
}
