using System.Windows;
using Unity;
using Unity.Lifetime;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.ExportPlayer.Services;
using Dranetia.Phoenix.ExportPlayer.Services.WindowManager;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.ExportPlayer
{
    /// <summary>
    /// The export player's start: fills the container (the common services, the video layer, the player's own
    /// window and memory managers), makes it the service locator and starts the player through the Bootstrapper.
    /// </summary>
    public partial class App : Application
    {
        private readonly IUnityContainer _container = new UnityContainer();

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var bootstrapper = new Bootstrapper(_container);
            new CommonServicesModule().RegisterTypes(_container);
            bootstrapper.RegisterVideoLayer();
            _container.RegisterType<IModalDialogService, ModalDialogService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IMemoryManager, ExportMemoryManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<GlobalWindowManager>(new ContainerControlledLifetimeManager());
            _container.RegisterFactory<IGlobalWindowManager>(c => c.Resolve<GlobalWindowManager>());
            _container.RegisterFactory<ICommonGlobalWindowManager>(c => c.Resolve<GlobalWindowManager>());
            _container.RegisterFactory<IWindowManager>(c => c.Resolve<GlobalWindowManager>());

            bootstrapper.ConfigureServiceLocator();
            await bootstrapper.StartApplicationAsync();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            _container.Resolve<IOrchestrator>().Stop();
            base.OnExit(e);
        }
    }
}
