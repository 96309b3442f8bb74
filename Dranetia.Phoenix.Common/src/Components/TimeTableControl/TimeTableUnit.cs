namespace Dranetia.Phoenix.Common.Components.TimeTableControl
{
    /// <summary>
    /// The length of a time-table cell: the increments the table shows (Hours, HalfAnHour, Quarter) and the length
    /// of a selected cell. A cell marked Selected is a selected quarter-hour slot read back from a schedule.
    /// </summary>
    public enum TimeTableUnit
    {
        Hours,
        AnHour,
        HalfAnHour,
        Quarter,
        Selected
    }
}
