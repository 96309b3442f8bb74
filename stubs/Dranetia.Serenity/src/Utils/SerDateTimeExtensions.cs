// Stand-in for the video server's client SDK (Dranetia.Serenity): the time text the server's queries take.
namespace Dranetia.Serenity.Utils
{
    using System;
    using System.Globalization;

    public static class SerDateTimeExtensions
    {
        /// <summary>The time in UTC as the server writes it, e.g. "2020-01-01T12:00:00.000Z".</summary>
        public static string ToSerenityUTCString(this DateTime dateTime) =>
            dateTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
    }
}
