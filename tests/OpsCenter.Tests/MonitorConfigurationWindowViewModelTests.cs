using System;
using System.Threading.Tasks;
using System.Windows;
using Communication.Services;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Services;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using GalaSoft.MvvmLight.Messaging;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // A monitor set to a tombstone decoder in the monitor configuration window connects through Connect (with
    // TightVNC running); Reboot and Restore defaults are then told and offered, and only for a tombstone decoder.
    public class MonitorConfigurationWindowViewModelTests
    {
        [Fact]
        public async Task A_connected_tombstone_decoder_can_be_rebooted_and_restored()
        {
            var monitors = Substitute.For<IMonitorManager>();
            monitors.Monitors.Returns(new[] { new Monitor(1, 0, new Point(0, 0), 1920, 1080) });
            var repo = new MonitorConfigRepository(monitors, Substitute.For<IFileIO>(), Substitute.For<IFileSerializer>());
            var maintenance = Substitute.For<IServiceClientFactory<IMaintenanceService>>();
            maintenance.Run(Arg.Any<Func<IMaintenanceService, bool>>()).Returns(true);
            var dispatcher = Substitute.For<IDispatcher>();
            dispatcher.When(d => d.Dispatch(Arg.Any<Action>())).Do(c => c.Arg<Action>()());
            var window = new MonitorConfigurationWindowViewModel(Substitute.For<IGlobalWindowManager>(), repo,
                Substitute.For<IDecoderFactory>(), maintenance, Substitute.For<IMessenger>(), Substitute.For<IWorkspaceManager>(),
                Substitute.For<ISecurityManager>(), Substitute.For<IConfigurationFileService>(), dispatcher);
            var config = window.SelectedConfig;
            int told = 0;
            window.RebootCommand.CanExecuteChanged += (s, e) => told++;

            config.ConnectionOption = ConnectionOption.TombstoneDecoder;
            Assert.False(window.RebootCommand.CanExecute(config));
            await window.ConnectCommand.ExecuteAsync(config);
            Assert.Equal(ConnectionState.Connected, config.ConnectionState);
            Assert.True(told > 0);
            Assert.True(window.RebootCommand.CanExecute(config));
            Assert.True(window.RestoreDefaultsCommand.CanExecute(config));

            config.ConnectionOption = ConnectionOption.Decoder;
            Assert.False(window.RebootCommand.CanExecute(config));
        }
    }
}
