using System;

namespace Dranetia.Phoenix.EventViewer.Utilities
{
    /// <summary>
    /// Every filter and sort choice of the event list; the host saves it as XML (MainViewModel.GetPluginState)
    /// and hands it back when the plug-in is shown again (ApplyPluginState).
    /// </summary>
    public class PluginState
    {
        public PluginState()
        {
        }

        public PluginState(DateTime? startDateTimeFilter, DateTime? endDateTimeFilter, bool acknowledged, bool logged,
            bool needsAttention, bool inProgress, int beginSeverityRange, int endSeverityRange, bool userEventsOnly,
            ESerUser user, SerSitCat sitCat, SerSituation situation, SerSortType sortType, SerSortDirection sortDirection,
            bool ignoreIncomingEvents, string matchCameraText)
        {
            StartDateTimeFilter = startDateTimeFilter;
            EndDateTimeFilter = endDateTimeFilter;
            Acknowledged = acknowledged;
            Logged = logged;
            NeedsAttention = needsAttention;
            InProgress = inProgress;
            BeginSeverityRange = beginSeverityRange;
            EndSeverityRange = endSeverityRange;
            UserEventsOnly = userEventsOnly;
            User = user;
            SitCat = sitCat;
            Situation = situation;
            SortType = sortType;
            SortDirection = sortDirection;
            IgnoreIncomingEvents = ignoreIncomingEvents;
            MatchCameraText = matchCameraText;
        }

        public DateTime? StartDateTimeFilter { get; set; }

        public DateTime? EndDateTimeFilter { get; set; }

        public bool Acknowledged { get; set; }

        public bool Logged { get; set; }

        public bool NeedsAttention { get; set; }

        public bool InProgress { get; set; }

        public int BeginSeverityRange { get; set; }

        public int EndSeverityRange { get; set; }

        public bool UserEventsOnly { get; set; }

        public ESerUser User { get; set; }

        public SerSitCat SitCat { get; set; }

        public SerSituation Situation { get; set; }

        public SerSortType SortType { get; set; }

        public SerSortDirection SortDirection { get; set; }

        public bool IgnoreIncomingEvents { get; set; }

        public string MatchCameraText { get; set; }
    }
}
