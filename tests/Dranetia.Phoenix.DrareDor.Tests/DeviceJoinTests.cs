using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The devices tab's live device changes of a VX site; the site's event feed is a substitute.
    public class DeviceJoinTests
    {
        private readonly ISiteListManager _sites = Substitute.For<ISiteListManager>();

        public DeviceJoinTests() =>
            _sites.SelectedSite.Returns(new DrareDorSiteModel { SystemId = "site-1", Name = "Lobby" });

        [Fact]
        public async Task ADeviceEventOfTheSelectedSiteUpdatesThatDeviceOfTheSite()
        {
            var events = Substitute.For<ISerenityEventService>();
            Func<ISerEvent, Task> onEvent = null;
            events.ListenForEvents(Arg.Any<ISet<string>>(), Arg.Do<Func<ISerEvent, Task>>(f => onEvent = f), Arg.Any<Action>());
            var changes = new List<DrareDorChangeModel>();
            new SerenityDeviceChangeService(events, _sites).GetChangeStream(CancellationToken.None).Subscribe(changes.Add);

            var device = Substitute.For<ISerDevice>();
            device.Id.Returns("dev-7");
            var online = Substitute.For<ISerEvent>();
            online.GetSourceDeviceAsync().Returns(device);
            await onEvent(online);

            var change = Assert.Single(changes);
            Assert.Equal(ChangeTypes.Update, change.Type);
            // The listed site's SystemId (its Id is not set for a listed site).
            Assert.Equal("site-1", change.DeviceInfo.SiteId);
            Assert.Equal("dev-7", change.DeviceInfo.DeviceID);
        }
    }
}
