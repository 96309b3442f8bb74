namespace Dranetia.Phoenix.Common.Components.TimeTableControl
{
    /// <summary>
    /// How the time table labels the hours.
    /// </summary>
    public enum TimeTableFormat
    {
        TwentyFourHours,
        TwelveHours
    }
}
