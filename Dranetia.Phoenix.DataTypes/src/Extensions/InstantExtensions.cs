using NodaTime;

namespace Dranetia.Phoenix.DataTypes.Extensions
{
    public static class InstantExtensions
    {
        /// <summary>Milliseconds since the Unix epoch, as the decoder takes stream times.</summary>
        public static long ToMillisSinceEpoch(this Instant instant)
        {
            return instant.ToUnixTimeMilliseconds();
        }
    }
}
