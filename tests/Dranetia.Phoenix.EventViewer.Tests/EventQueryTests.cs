using Dranetia.Phoenix.EventViewer.Managers;
using Dranetia.Phoenix.EventViewer.Utilities;
using PluginLogger;
using Xunit;

namespace Dranetia.Phoenix.EventViewer.Tests
{
    public class EventQueryTests
    {
        private readonly CommunicationManager _manager = new CommunicationManager(new PluginLog("EventViewer"));

        private static PluginState State(int beginSeverity = 1, int endSeverity = 10, bool acknowledged = true) =>
            new PluginState(null, null, acknowledged, true, true, true, beginSeverity, endSeverity, false, null, null, null,
                new SerSortType(SerSortType.SORT_BY_SEVERITY), new SerSortDirection(SerSortDirection.SORT_ASCENDING), true, "");

        [Fact]
        public void FreshQuery_StartsAtZeroSortsAndEndsNow()
        {
            var query = _manager.GetEventQueryParams(State(), true);

            Assert.Equal("0", query["start"]);
            Assert.Equal("50", query["count"]);
            Assert.Equal("severity-desc", query["sort"]);
            Assert.True(query.ContainsKey("search_end_time"));
            Assert.DoesNotContain("severity lte", query["q"]);
        }

        [Fact]
        public void SeverityRange_IsInvertedIntoTheServersScale()
        {
            _manager.StartIndex = 100;

            var query = _manager.GetEventQueryParams(State(3, 7, acknowledged: false), false);

            Assert.Equal("100", query["start"]);
            Assert.Contains("(severity lte '8')and(severity gte '4')", query["q"]);
            Assert.DoesNotContain("'acked'", query["q"]);
        }
    }
}
