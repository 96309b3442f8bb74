using NodaTime;

namespace Dranetia.Phoenix.DataTypes.Extensions
{
    /// <summary>
    /// Instants as the decoders and plug-ins exchange them: milliseconds since the Unix epoch.
    /// </summary>
    public static class InstantExtensions
    {
        public static long ToMillisSinceEpoch(this Instant instant) => instant.ToUnixTimeMilliseconds();
    }
}
