using NodaTime;
using Unity;
using Unity.Lifetime;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.DecoderTasks;
using Dranetia.Phoenix.UI.Tucson.Transport;

namespace Dranetia.Phoenix.UI.Tucson
{
    /// <summary>
    /// Registers the video layer: the screens and their saved decoder configuration, the running
    /// back end (orchestrator, server, decoder factory, decoder event subscribers), the timestamp hub,
    /// the overlay rasterizing loop, audio and the tile controller factory. The program registers its
    /// own window manager (IWindowManager), memory manager and, where it has one, its own monitor manager.
    /// </summary>
    public class TucsonModule : IModule
    {
        public void RegisterTypes(IUnityContainer container)
        {
            container.RegisterInstance<IClock>(SystemClock.Instance);
            container.RegisterType<IFileSerializer, FileSerializer>();
            container.RegisterType<IMonitorProvider, ScreenMonitorProvider>();
            container.RegisterType<IMonitorManager, MonitorManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<MonitorConfigRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMonitorConfigRepository, MonitorConfigRepository>();
            container.RegisterType<ITucsonConfig, TucsonConfig>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITimestampProvider, TimestampProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<IVideoEventSubscriberFactory, VideoEventSubscriberFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDecoderFactory, DecoderFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IServer, TombstoneServer>(new ContainerControlledLifetimeManager());
            container.RegisterType<IOrchestrator, Orchestrator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAudioPlayer, AudioPlayer>();
            container.RegisterType<ITucsonControllerFactory, TucsonControllerFactory>(new ContainerControlledLifetimeManager());

            // One rasterizing loop for every tile's overlays, running from the start.
            var rasterizeLoop = new TaskLoop<RasterizeTask>();
            rasterizeLoop.Start();
            container.RegisterInstance<ITaskLoop<RasterizeTask>>(rasterizeLoop);
        }
    }
}
