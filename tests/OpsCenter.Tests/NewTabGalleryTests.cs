using System;
using System.Linq;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The new-tab gallery offers the grid layouts, a monitor wall tab and a TrafficXpert tab, made by the
    // workspace manager, with the tab types that the new-tab code opens in their own tab view models; the monitor tabs
    // after them are the layouts the monitor wall sends.
    public class NewTabGalleryTests
    {
        [Fact]
        public void The_gallery_offers_the_grids_a_monitor_wall_and_a_TrafficXpert_tab()
        {
            var workspace = Substitute.For<IWorkspaceManager>();
            workspace.CreateTab(Arg.Any<ISerCellGridDefinition>()).Returns(call => new SerTab());
            workspace.CreateMonitorWallTab().Returns(new SerTab { TabType = TabType.BlankMonitorWall });
            workspace.CreateTrafficXpertTab(Arg.Any<ISerCellGridDefinition>()).Returns(new SerTab { TabType = TabType.TrafficXpert });
            var layouts = new TabCustomLayoutManager(Substitute.For<ISecurityManager>(), new Lazy<IWorkspaceManager>(() => workspace),
                Substitute.For<IKeyboardShortcutManager>(), Substitute.For<ILoginManager>());

            var gallery = layouts.GetNewTabDefinitionsList();

            Assert.Equal(new[] { TabType.Standard, TabType.Standard, TabType.Standard, TabType.BlankMonitorWall, TabType.TrafficXpert,
                    TabType.MonitorTab, TabType.MonitorTab, TabType.MonitorTab, TabType.MonitorTab },
                gallery.Select(t => t.TabType).ToArray());
            Assert.Equal(layouts.FourUpLayout, gallery[4].Layout);
            // The grids are shown by their layout's name, the monitor wall and TrafficXpert rows by their own.
            Assert.All(gallery.Skip(3).Take(2), t => Assert.False(string.IsNullOrEmpty(t.Name)));
            workspace.Received(1).CreateTrafficXpertTab(layouts.FourUpLayout);
        }
    }
}
