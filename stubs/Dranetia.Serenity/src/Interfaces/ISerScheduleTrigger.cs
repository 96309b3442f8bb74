// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Threading.Tasks;

    public interface ISerScheduleTrigger
    {
        Action Action { get; }

        bool CanDelete { get; }

        object DailyEndTime { get; }

        object DailyStartTime { get; }

        Task<bool> DeleteAsync();

        ISerEvent Event { get; }

        object EventInactive { get; }

        RecordFramerate Framerate { get; }

        string Id { get; }

        object PostTrigger { get; }

        object PreTrigger { get; }

        object RecurMonthly { get; }

        object Recurrence { get; }

        object RecurWeekly { get; }

        object RecurYearly { get; }

        object Timeout { get; }

        string TimeTableId { get; set; }
    }
}
