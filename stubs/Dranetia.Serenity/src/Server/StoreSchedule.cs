// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the recording schedules of a system (their
// triggers and linked data sources) and its time tables (weekly time ranges between two dates).
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Primitives;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    /// <summary>A recording schedule; saving keeps its triggers, deleting removes it from the system.</summary>
    public class StoreSchedule : ISerSchedule
    {
        private readonly SerenityStore _store;
        private readonly List<string> _dataSourceIds = new List<string>();

        internal StoreSchedule(SerenityStore store, string name)
        {
            _store = store;
            Name = name;
        }

        public string Id { get; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        public string Action => "record";

        public bool AllDataSources { get; set; }

        public IList<ISerScheduleTrigger> Triggers { get; } = new List<ISerScheduleTrigger>();

        public IEnumerable<ISerScheduleTrigger> ScheduleTriggers => Triggers;

        /// <summary>Every data source of the system when the schedule is for all, else the linked ones.</summary>
        public IEnumerable<ISerDataSource> Sources => _store.DataSources().Where(d => AllDataSources || _dataSourceIds.Contains(d.ID)).ToList();

        public Task<IList<ISerDataSource>> GetLinkedDataSources() => Task.FromResult<IList<ISerDataSource>>(Sources.ToList());

        public ISerScheduleTrigger GetNewSerScheduleTrigger() => new StoreScheduleTrigger(this);

        public Task<bool> LinkDataSource(List<string> dataSourceList)
        {
            _dataSourceIds.AddRange(dataSourceList.Where(id => !_dataSourceIds.Contains(id)).ToList());
            return Saved();
        }

        public Task<bool> UnLinkDataSource(List<string> dataSourceList)
        {
            _dataSourceIds.RemoveAll(dataSourceList.Contains);
            return Saved();
        }

        public Task<SerenityResponse> SaveAsync() => Task.FromResult(new SerenityResponse(CanChange && _store.Save(this, _store.ScheduleList, "schedule", Id, null), null, null));

        public Task<bool> DeleteAsync() => Task.FromResult(CanChange && _store.Delete(this, _store.ScheduleList, "schedule", Id));

        /// <summary>Saving or deleting a schedule (or a trigger of it) takes the ManageRecording permission of the user the store answers for.</summary>
        internal bool CanChange => _store.ActingUserHolds(PermissionId.ManageRecording);

        private async Task<bool> Saved() => (await SaveAsync()).IsSuccess;
    }

    /// <summary>When a schedule records: on an event, or within a time table; deleting it takes it off its schedule.</summary>
    public class StoreScheduleTrigger : ISerScheduleTrigger
    {
        private readonly StoreSchedule _schedule;

        internal StoreScheduleTrigger(StoreSchedule schedule)
        {
            _schedule = schedule;
        }

        public string Id { get; } = Guid.NewGuid().ToString();

        public string Action => _schedule.Action;

        public bool CanDelete => _schedule.Triggers.Contains(this) && _schedule.CanChange;

        public object DailyEndTime { get; set; }

        public object DailyStartTime { get; set; }

        public string Event { get; set; }

        public string EventInactive { get; set; }

        public RecordFramerate Framerate { get; set; }

        public int PostTrigger { get; set; }

        public int PreTrigger { get; set; }

        public object RecurMonthly { get; set; }

        public object Recurrence { get; set; }

        public object RecurWeekly { get; set; }

        public object RecurYearly { get; set; }

        public int Timeout { get; set; }

        public string TimeTableId { get; set; }

        public async Task<bool> DeleteAsync() => CanDelete && _schedule.Triggers.Remove(this) && (await _schedule.SaveAsync()).IsSuccess;
    }

    /// <summary>The system's schedules; adding one takes the ManageRecording permission of the session's user.</summary>
    public class StoreSchedules : ISerSchedules
    {
        private readonly SerenityStore _store;
        private readonly StoreUser _user;
        private readonly List<StoreSchedule> _schedules;

        internal StoreSchedules(SerenityStore store, StoreUser user, IEnumerable<StoreSchedule> schedules)
        {
            _store = store;
            _user = user;
            _schedules = schedules.ToList();
        }

        public bool HasAddSchedulePermission => _user.Holds(PermissionId.ManageRecording);

        public bool HasCreateSchedulePermission => HasAddSchedulePermission;

        public List<ISerSchedule> Schedules => _schedules.Cast<ISerSchedule>().ToList();

        /// <summary>The schedules of this name.</summary>
        public Task<ISerSchedules> GetSchedules(object name) =>
            Task.FromResult<ISerSchedules>(new StoreSchedules(_store, _user, _schedules.Where(s => string.Equals(s.Name, name as string, StringComparison.OrdinalIgnoreCase))));

        /// <summary>Adds a schedule; one that is always on records all the time (a trigger with no time table or event).</summary>
        public async Task<ISerSchedule> CreateNewSchedule(string name = default, bool alwaysOn = default, bool arg2 = default)
        {
            var schedule = new StoreSchedule(_store, name);
            if (alwaysOn)
            {
                schedule.Triggers.Add(schedule.GetNewSerScheduleTrigger());
            }

            await schedule.SaveAsync();
            return schedule;
        }
    }

    /// <summary>A time table: weekly time ranges between a start and an end date.</summary>
    public class StoreTimeTable : ModifiableResource, ISerTimeTable
    {
        internal StoreTimeTable(SerenityStore store)
        {
            Store = store;
        }

        public string Id { get; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public IList<ISerTimeRange> WeeklyTimeRanges { get; } = new List<ISerTimeRange>();

        public ISerTimeRange GetNewSerTimeRange(DayOfWeek day, TimeSpan from, TimeSpan to) =>
            new TimeRange { Day = day.ToString().ToSerDayOfWeek(), From = new SerTimeOfDay(from), To = new SerTimeOfDay(to) };

        internal override bool SaveToStore() => Store.Save(this, Store.TimeTableList, "timetable", Id, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.TimeTableList, "timetable", Id);

        private class TimeRange : ISerTimeRange
        {
            public SerDayOfWeek Day { get; set; }

            public SerTimeOfDay From { get; set; }

            public SerTimeOfDay To { get; set; }
        }
    }

    /// <summary>The system's time tables; adding one takes the ManageRules permission of the session's user.</summary>
    public class StoreTimeTables : ISerTimeTables
    {
        private readonly SerenityStore _store;
        private readonly StoreUser _user;

        internal StoreTimeTables(SerenityStore store, StoreUser user)
        {
            _store = store;
            _user = user;
        }

        public bool HasAddTimeTablePermission => _user.Holds(PermissionId.ManageRules);

        public List<ISerTimeTable> TimeTables => _store.TimeTables().Cast<ISerTimeTable>().ToList();

        public ISerTimeTable GetSerNewTimeTable() => new StoreTimeTable(_store);

        public async Task<string> CreateNewTimeTable(ISerTimeTable newSerTimeTable) =>
            newSerTimeTable is StoreTimeTable timeTable && timeTable.Store == _store && await timeTable.SaveAsync() ? timeTable.Id : null;
    }
}
