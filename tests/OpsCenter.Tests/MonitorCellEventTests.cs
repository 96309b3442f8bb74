using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Shared.Alerts;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Events;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // A source pushed to a remote monitor's cell reaches the event manager of every client as the cell's change.
    public class MonitorCellEventTests
    {
        [Fact]
        public async Task A_source_pushed_to_a_monitor_cell_reaches_the_monitor_managers()
        {
            string host = "wall-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            ISerSystem system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var workstation = store.AddDevice("Desk 4", null, Dranetia.Serenity.Interfaces.DeviceType.Viewer);
            var number = new Random().Next(10000, 99999);
            var monitor = ((ISerSystemInternal)system).AddMonitor(workstation.Id, number, "Left", CellLayout.Layout2x2);
            var camera = store.AddDataSource("Gate", 12);
            var security = Substitute.For<ISecurityManager>();
            security.SerSystem.Returns(system);
            security.Repository.Returns(new SerRepository());
            await security.Repository.ConnectionStore.AddConnection(new SystemModel { SystemId = system.ID });
            var login = Substitute.For<ILoginManager>();
            login.GetWorkstationId().Returns("another-workstation");
            var monitors = Substitute.For<IMonitorManager>();
            var walls = Substitute.For<IMonitorWallManager>();
            var events = new EventManager(security, null, null, Substitute.For<Dranetia.Phoenix.UI.Util.IWorkspaceManager>(),
                Substitute.For<Dranetia.Phoenix.Common.Serialization.IWorkstationDataRepository>(), null, monitors, login, Substitute.For<IMessenger>(), walls);

            using (new WebSocketManager(system, new IWebSocketManagerCallbacks[] { events }, false) { Enabled = true })
            {
                Assert.True(await new RemoteMonitorService(security).PushDatasourceToMonitor(number, 2, camera.ID, null));
            }

            await monitors.Received(1).HandleModifyCellAsync(system.ID, "2", monitor.Id, "Left", camera.ID, "1", null);
            walls.Received(1).OnMonitorCellUpdated(Arg.Is<MonitorCellModel>(c =>
                c.MonitorId == monitor.Id && c.SystemId == system.ID && c.Index == 1 && c.DataSourceId == camera.ID && c.Speed == 1));
            Assert.Equal(camera.ID, monitor.Cells[1].DataSourceId);
        }
    }
}
