using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Threading;
using Unity;
using Unity.Lifetime;

namespace Dranetia.Phoenix.Common.Infrastructure
{
    /// <summary>
    /// Registers the services of this library that the programs resolve: dispatcher, schedulers, file access and modal dialogs.
    /// </summary>
    public class CommonServicesModule : IModule
    {
        public void RegisterTypes(IUnityContainer container)
        {
            container.RegisterInstance<IDispatcher>(new ApplicationDispatcher());
            container.RegisterType<ISchedulerFactory, SchedulerFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFileIO, FileIO>(new ContainerControlledLifetimeManager());
            container.RegisterType<IModalDialogService, ModalDialogService>(new ContainerControlledLifetimeManager());
        }
    }
}
