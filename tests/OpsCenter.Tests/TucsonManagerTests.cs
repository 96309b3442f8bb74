using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using Communication.Services;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Startup;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Transport;
using Dranetia.Phoenix.UI.Util;
using NodaTime;
using NSubstitute;
using Xunit;
using Monitor = Dranetia.Phoenix.UI.Tucson.Core.Configuration.Monitor;

namespace OpsCenter.Tests
{
    /// <summary>The client's start over its decoders (ApplicationLifecycle.Startup → TucsonManager.Start), with no local decoder listening.</summary>
    public class TucsonManagerTests
    {
        [Fact]
        public async Task Without_its_local_decoder_the_client_start_goes_on()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Dranetia.Phoenix.UI.Tucson.Properties.Settings.Default["SysPort"] = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // As 029's TucsonModule joins them: the orchestrator starts the decoders through the tombstone server.
            var monitors = new MonitorManager(new Screens());
            var config = new TucsonConfig(new MonitorConfigRepository(monitors, Substitute.For<IFileIO>(), Substitute.For<IFileSerializer>()));
            var decoders = new DecoderFactory(config, monitors, new VideoEventSubscriberFactory(new TimestampProvider(), new SchedulerFactory()), new CallersThread());
            var orchestrator = new Orchestrator(new TombstoneServer(decoders, config), config, SystemClock.Instance);
            var manager = new TucsonManager(orchestrator, Substitute.For<IServiceClientFactory<IMaintenanceService>>(), Substitute.For<IVncConfigurationManager>(),
                new Lazy<IGlobalWindowManager>(() => Substitute.For<IGlobalWindowManager>()), new CallersThread(), Substitute.For<ILoginManager>(),
                Substitute.For<ITucsonControllerFactory>());
            var stages = Substitute.For<INotifyStartupStageChanged>();

            await manager.Start(stages);

            stages.Received().ChangeStage(StartupStages.SynchronizingSystemTime);
            manager.Stop();
        }

        private class Screens : IMonitorProvider
        {
            public IEnumerable<Monitor> GetMonitors() => new[] { new Monitor(1, 0, new Point(0, 0), 1920, 1080) };
        }

        // No WPF application runs here: work is done at once on the caller's thread.
        private class CallersThread : DispatcherBase
        {
            public CallersThread() : base(null) { }
        }
    }
}
