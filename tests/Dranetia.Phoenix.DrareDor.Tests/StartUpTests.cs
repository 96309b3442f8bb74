using System;
using System.Linq;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.DrareDor.Modules;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using NSubstitute;
using Unity;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // Job 1: 004's container as App.RunApplication builds it (its three modules, the real AppEnvironment), in the
    // folder that holds the toolbox client's ca.crt. Only the WPF services (window manager, modal dialogs, media
    // player) are substitutes. Mono's PropertyChangedEventManager.AddListener is not implemented, so the view models
    // that observe properties (the main window's and the devices tab's) can't be constructed here: the test resolves
    // everything the main window's view model is built from and reads the state its devices tab reads first.
    public partial class GrpcClientServiceTests
    {
        [Fact]
        public void TheStartUpContainerResolvesTheMainWindowsPartsAndHandsTheDevicesTabItsFilters()
        {
            // The application object whose dispatcher the Phoenix module registers.
            var application = Type.GetType("System.Windows.Application, PresentationFramework", true);
            application.GetField("current").SetValue(null, Activator.CreateInstance(application));
            try
            {
                var container = new UnityContainer();
                new Bootstrapper(container)
                    .RegisterModule<CommonServicesModule>()
                    .RegisterModule<Primary>()
                    .RegisterModule<Modules.Phoenix>()
                    .ConfigureServiceLocator();
                container.RegisterInstance(Substitute.For<IGlobalWindowManager>());
                container.RegisterInstance(Substitute.For<IModalDialogService>());
                container.RegisterInstance(Substitute.For<IMediaPlayer>());

                var parts = typeof(DrareDorWindowViewModel).GetConstructors().Single().GetParameters().Select(p => container.Resolve(p.ParameterType));
                Assert.DoesNotContain(null, parts.ToList());
                Assert.IsType<AppEnvironment>(container.Resolve<IAppEnvironment>());
                // What the devices tab's filter (FilterDeviceViewModel) and the licensing tab read at once.
                var environment = container.Resolve<IAppEnvironment>();
                Assert.NotNull(environment.BitwiseDeviceFilters);
                Assert.NotNull(environment.DisabledExpirationWarnings);
            }
            finally
            {
                application.GetField("current").SetValue(null, null);
            }
        }
    }
}
