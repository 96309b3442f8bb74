// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Threading.Tasks;

    public interface ISerScheduleTrigger
    {
        string Action { get; }

        bool CanDelete { get; }

        object DailyEndTime { get; }

        object DailyStartTime { get; }

        Task<bool> DeleteAsync();

        string Event { get; }

        string EventInactive { get; }

        RecordFramerate Framerate { get; }

        string Id { get; }

        int PostTrigger { get; }

        int PreTrigger { get; }

        object RecurMonthly { get; }

        object Recurrence { get; }

        object RecurWeekly { get; }

        object RecurYearly { get; }

        int Timeout { get; }

        string TimeTableId { get; set; }
    }
}
