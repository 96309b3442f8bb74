using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.EventViewer.Managers;
using Dranetia.Phoenix.EventViewer.Utilities;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using PluginLogger;
using Xunit;

namespace Dranetia.Phoenix.EventViewer.Tests
{
    public class EventQueryTests
    {
        static EventQueryTests() => TestSupport.PresentationCoreSignatures.Resolve();

        private readonly CommunicationManager _manager = new CommunicationManager(new PluginLog("EventViewer"));

        private static PluginState State(int beginSeverity = 1, int endSeverity = 10, bool acknowledged = true, DateTime? start = null, DateTime? end = null,
            ESerUser user = null) =>
            new PluginState(start, end, acknowledged, true, true, true, beginSeverity, endSeverity, false, user, null, null,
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

        // The run's seed holds events (example seed: the Yard's alarm acknowledged, the Gate's waiting): 015's query
        // lists them, each with its source and state as the list shows them.
        [Fact]
        public async Task SeededEvents_AreListedWithTheirSourceAndState()
        {
            Assert.NotEqual(0, TestSupport.RunSeed.Port);
            var system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync("127.0.0.1", "admin", "admin-pw", 443, true, "client")).GetSystemAsync();

            var events = await system.EventManager.GetEventsAsync(_manager.GetEventQueryParams(State(), true));

            var listed = events.Where(e => e.Situation_Type == "system/alarm_active").Select(e => new SerEventDevice(e, system, true, true, null)).ToList();
            Assert.Contains(listed, e => e.EventSourceForDisplay == "Yard camera" && e.Status == "Acknowledged" && e.IsDragable);
            Assert.Contains(listed, e => e.EventSourceForDisplay == "Gate encoder" && e.Status == "Needs Attention" && e.IsDragable);
        }

        // The date range as MainViewModel.DateTimeRangeFilter stores it (UTC) goes into the query that GetEvents hands
        // the system's event manager: only the events logged inside the range come back.
        [Fact]
        public async Task DateRange_KeepsOnlyTheEventsInsideIt()
        {
            string host = "events-" + Guid.NewGuid().ToString("N");
            SerenityStore.ForHost(host).AddUser("operator", "pw");
            var system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            async Task Log(string situation)
            {
                Thread.Sleep(20);
                await system.AddClientEvent(new SerNewEvent { SituationType = situation });
                Thread.Sleep(20);
            }

            await Log("client/before");
            var start = DateTime.Now;
            await Log("client/inside");
            var end = DateTime.Now;
            await Log("client/after");

            var events = await system.EventManager.GetEventsAsync(_manager.GetEventQueryParams(
                State(start: start.ToUniversalTime(), end: end.ToUniversalTime()), true));

            Assert.Equal(new[] { "client/inside" }, events.Select(e => e.Situation_Type));
        }

        // A user picked in the filter (as TryGetUsers lists the system's users) goes into the query by its UPN: only
        // that user's events come back.
        [Fact]
        public async Task UserFilter_KeepsOnlyThatUsersEvents()
        {
            string host = "events-" + Guid.NewGuid().ToString("N");
            SerenityStore.ForHost(host).AddUser("operator", "pw");
            SerenityStore.ForHost(host).AddUser("guard", "pw");
            async Task<ISerSystem> Login(string name) => await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, name, "pw", 443, true, "client")).GetSystemAsync();
            var system = await Login("operator");
            await system.AddClientEvent(new SerNewEvent { SituationType = "client/operator" });
            await (await Login("guard")).AddClientEvent(new SerNewEvent { SituationType = "client/guard" });
            var guard = new ESerUser((await system.GetUsersAsync()).Single(u => u.Name == "guard"));

            var events = await system.EventManager.GetEventsAsync(_manager.GetEventQueryParams(State(user: guard), true));

            Assert.Equal(new[] { "client/guard" }, events.Select(e => e.Situation_Type));
        }
    }
}
