// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum VxConfigStatus
    {
        Unknown,
        Error,
        Yellow,
        Red,
        Normal,
        GOOD,
        Good,
        CONFIG_ERROR,
        ConfigError,
        OFFLINE,
        Offline,
        CONFIG_CONFLICT,
        ConfigConflict,
    }
}
