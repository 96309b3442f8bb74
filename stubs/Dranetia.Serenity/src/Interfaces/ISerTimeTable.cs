// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System;
    using System.Threading.Tasks;

    public interface ISerTimeTable
    {
        Task<bool> DeleteAsync();

        string EndDate { get; set; }

        ISerTimeRange GetNewSerTimeRange(DayOfWeek day, TimeSpan from, TimeSpan to);

        string Id { get; }

        string Name { get; set; }

        Task<bool> SaveAsync();

        string StartDate { get; set; }

        IList<ISerTimeRange> WeeklyTimeRanges { get; }
    }
}
