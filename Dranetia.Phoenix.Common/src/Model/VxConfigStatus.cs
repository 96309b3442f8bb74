namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The configuration state of a VX cluster or of one of its nodes.</summary>
    public enum VxConfigStatus
    {
        Unknown,
        Good,
        ConfigError,
        ConfigConflict,
        Offline,
        Error
    }
}
