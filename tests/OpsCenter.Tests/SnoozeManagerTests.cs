using System;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Alerts.Models;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // An operator snoozes an alert: it stays quiet for the chosen time, then wakes; acknowledging it ends the
    // snooze at once.
    public class SnoozeManagerTests
    {
        [Fact]
        public void A_snoozed_alert_wakes_after_its_time_or_when_acknowledged()
        {
            var scheduler = new HistoricalScheduler();
            var schedulers = Substitute.For<ISchedulerFactory>();
            schedulers.GetUIScheduler().Returns(scheduler);
            var alert = Substitute.For<IAlert>();
            alert.GetKey().Returns("event-1");
            var list = new AlertList { alert };
            var alerts = Substitute.For<IAlertsManager>();
            alerts.Alerts.Returns(list);
            var snooze = new SnoozeManager(alerts, schedulers, new CallerThreadDispatcher());

            snooze.Snooze(alert, 60);
            Assert.True(alert.IsSnoozed);
            scheduler.AdvanceBy(TimeSpan.FromSeconds(59));
            Assert.True(alert.IsSnoozed);
            alerts.DidNotReceive().OnSnoozeWakeup(alert);
            scheduler.AdvanceBy(TimeSpan.FromSeconds(1));
            Assert.False(alert.IsSnoozed);
            alerts.Received(1).OnSnoozeWakeup(alert);
            Assert.False(snooze.Contains(alert));

            snooze.Snooze(alert, 60);
            alert.AckState.Returns("acked");
            snooze.AlertUpdated(alert);
            Assert.False(alert.IsSnoozed);
            Assert.False(snooze.Contains(alert));
            scheduler.AdvanceBy(TimeSpan.FromMinutes(5));
            alerts.Received(2).OnSnoozeWakeup(alert);
        }

        // The program's dispatcher with no WPF dispatcher behind it: work runs on the calling thread.
        private class CallerThreadDispatcher : DispatcherBase
        {
            public CallerThreadDispatcher() : base(null)
            {
            }
        }
    }
}
