// Stand-in for the video server's client SDK (Dranetia.Serenity): the server's days of the week as .NET days.
namespace Dranetia.Serenity.Primitives
{
    using System;

    public static class SerDayOfWeekExtensions
    {
        public static DayOfWeek ToDayOfWeek(this SerDayOfWeek day) => (DayOfWeek)Enum.Parse(typeof(DayOfWeek), day.ToString());

        /// <summary>The server's day named by the string (a .NET day name, any case).</summary>
        public static SerDayOfWeek ToSerDayOfWeek(this string day) => (SerDayOfWeek)Enum.Parse(typeof(SerDayOfWeek), day, true);
    }
}
