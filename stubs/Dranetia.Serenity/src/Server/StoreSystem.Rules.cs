// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the rules, schedules and time tables of the system.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        public Task<ISerRules> GetRulesAsync() => Task.FromResult<ISerRules>(new StoreRules(_store, _user));

        public Task<ISerRules> GetRulesLinksAsync() => GetRulesAsync();

        public Task<ISerRule> GetRuleByIdAsync(string ruleId) => Task.FromResult<ISerRule>(_store.Rules().FirstOrDefault(r => r.Id == ruleId));

        public Task<ISerSchedules> GetSchedulesAsync() => Task.FromResult<ISerSchedules>(new StoreSchedules(_store, _user, _store.Schedules()));

        public Task<ISerSchedules> GetSchedulesLinksAsync() => GetSchedulesAsync();

        /// <summary>The schedule with this id, else the one of this name.</summary>
        public Task<ISerSchedule> GetScheduleByNameAsync(string scheduleName, string scheduleId) =>
            Task.FromResult<ISerSchedule>(_store.Schedules().FirstOrDefault(s => scheduleId != null ? s.Id == scheduleId : string.Equals(s.Name, scheduleName, StringComparison.OrdinalIgnoreCase)));

        public Task<ISerTimeTables> GetTimeTablesAsync() => Task.FromResult<ISerTimeTables>(new StoreTimeTables(_store, _user));

        public Task<ISerTimeTables> GetTimeTablesLinksAsync() => GetTimeTablesAsync();

        public Task<ISerTimeTable> GetTimeTableByIdAsync(string timeTableId) =>
            Task.FromResult<ISerTimeTable>(_store.TimeTables().FirstOrDefault(t => t.Id == timeTableId));
    }
}
