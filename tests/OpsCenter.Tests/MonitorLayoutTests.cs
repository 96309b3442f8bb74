using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The monitor wall offers the layout manager's monitor layouts, and the one a monitor viewer's list picks is
    // sent to that remote monitor, which then shows that layout's cells.
    public class MonitorLayoutTests
    {
        [Fact]
        public async Task A_monitor_layout_chosen_on_the_wall_is_sent_to_the_monitor()
        {
            string host = "layout-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            ISerSystem system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var workstation = store.AddDevice("Desk 5", null, DeviceType.Viewer);
            var serMonitor = ((ISerSystemInternal)system).AddMonitor(workstation.Id, new Random().Next(10000, 99999), "Right", CellLayout.Single);
            var security = Substitute.For<ISecurityManager>();
            security.Repository.Returns(new SerRepository());
            var workspace = Substitute.For<IWorkspaceManager>();
            workspace.CreateTab(Arg.Any<ISerCellGridDefinition>()).Returns(call => new SerTab());
            workspace.CreateMonitorWallTab().Returns(call => new SerTab { TabType = TabType.BlankMonitorWall });
            workspace.CreateTrafficXpertTab(Arg.Any<ISerCellGridDefinition>()).Returns(call => new SerTab { TabType = TabType.TrafficXpert });
            var layouts = new TabCustomLayoutManager(security, new Lazy<IWorkspaceManager>(() => workspace),
                Substitute.For<IKeyboardShortcutManager>(), Substitute.For<ILoginManager>());
            var wall = new MonitorWallManager(security, layouts, Substitute.For<IDispatcher>(), Substitute.For<IMessenger>(),
                Substitute.For<ILocalMonitorService>());
            var fourUp = layouts.GetNewTabDefinitionsList().Single(t => t.TabType == TabType.MonitorTab && t.Layout == layouts.FourUpLayout);

            await wall.LayoutSelectedCommand.ExecuteAsync(new ChangeMonitorLayoutModel
            {
                Monitor = new MonitorModel(serMonitor) { SystemId = system.ID },
                TabDefinition = fourUp,
            });

            var monitor = new MonitorModel(await security.Repository.Monitors.GetMonitorByIdAsync(system.ID, serMonitor.Id));
            wall.PopulateCellLayouts(monitor);
            Assert.Equal(4, monitor.Cells.Count);
            Assert.Equal(new[] { "0,0", "0,1", "1,0", "1,1" }, monitor.Cells.Select(c => $"{c.CellLayout?.Row},{c.CellLayout?.Column}"));
        }
    }
}
