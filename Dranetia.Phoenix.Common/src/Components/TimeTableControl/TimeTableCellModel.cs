namespace Dranetia.Phoenix.Common.Components.TimeTableControl
{
    /// <summary>
    /// A selected slot of a weekly time table: the day (a DayOfWeek name), its start in minutes after midnight and its
    /// length.
    /// </summary>
    public class TimeTableCellModel
    {
        public TimeTableCellModel(string dayOfWeek, int totalMinutes, TimeTableUnit timeUnit)
        {
            DayOfWeek = dayOfWeek;
            TotalMinutes = totalMinutes;
            TimeUnit = timeUnit;
        }

        public string DayOfWeek { get; }

        public int TotalMinutes { get; }

        public TimeTableUnit TimeUnit { get; }
    }
}
