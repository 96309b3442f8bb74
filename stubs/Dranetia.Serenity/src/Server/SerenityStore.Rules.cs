// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the rules, schedules and time tables of one system.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;

    public partial class SerenityStore
    {
        private readonly List<StoreRule> _rules = new List<StoreRule>();
        private readonly List<StoreSchedule> _schedules = new List<StoreSchedule>();
        private readonly List<StoreTimeTable> _timeTables = new List<StoreTimeTable>();

        internal List<StoreRule> RuleList => _rules;

        internal List<StoreSchedule> ScheduleList => _schedules;

        internal List<StoreTimeTable> TimeTableList => _timeTables;

        internal List<StoreRule> Rules() => Snapshot(_rules);

        internal List<StoreSchedule> Schedules() => Snapshot(_schedules);

        internal List<StoreTimeTable> TimeTables() => Snapshot(_timeTables);
    }
}
