/*
 * Starts the application with Prism and a Unity container. Prism calls these overrides in its own
 * order: logger, module catalog, container setup, shell creation, then shell initialization. The
 * constructor's flag decides between two modes. In standalone mode the user must log in, the shell
 * is shown as the main window, and the two UI modules are loaded. In plugin mode all three are
 * skipped. Most services are registered as container singletons, and the shell and main view are
 * resolved from the container.
 */
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Dranetia.Phoenix.Common.Networking;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Transport;
using Prism.Unity;
using System;
using System.Diagnostics;
using System.Windows;
using VxMap.Business.Services;
using VxMap.UI.Models;
using VxMap.UI.Modules;
using VxMap.UI.Services;
using VxMap.UI.Utilities;
using VxMap.UI.Views;
using VxMap.VxAPI.Services;
using PS = Dranetia.Phoenix.Common.Networking;

namespace VxMap.UI.Infrastructure
{
    public class Bootstrapper : UnityBootstrapper
    {
        private readonly bool _isRunAsPlugin;
        private readonly Common.Logging.ILogger _logger;

        /// <summary>
        /// The logger is built here because Prism asks for it through CreateLogger before the
        /// container exists.
        /// </summary>
        public Bootstrapper(bool isRunAsPlugin)
        {
            this._isRunAsPlugin = isRunAsPlugin;
            string currentDir = Utils.Instance.CurrentDir;
            string appName = Utils.Instance.AppName;
            _logger = new Logger(currentDir, appName);
        }

        protected override DependencyObject CreateShell()
        {
            var mainView = Container.Resolve<MainView>();
            // Registering the resolved MainView as an instance makes every later resolve return
            // this same object. That includes any resolve made while the ShellView below is built.
            Container.RegisterInstance(mainView, new ContainerControlledLifetimeManager());

            return Container.Resolve<ShellView>();
        }

        protected override void InitializeShell()
        {
            base.InitializeShell();

            if (!_isRunAsPlugin)
            {
                var loginView = Container.Resolve<LoginView>();
                // ShowDialog returns a nullable bool, so cancel and close both count as failure.
                // The process is then killed at once.
                if (loginView.ShowDialog() != true)
                {
                    Process.GetCurrentProcess().Kill();
                    return;
                }

                var auth = Container.Resolve<VxAPI.Models.AuthModel>();
                // This check reads the AuthModel singleton that the login view was resolved
                // against. An empty or whitespace user name, or a zero-length password, requests
                // shutdown.
                if (string.IsNullOrWhiteSpace(auth.UserName) ||
                    auth.Password.Length == 0)
                {
                    Application.Current.Shutdown();
                }

                // Shell holds the ShellView returned by CreateShell. It becomes the main window
                // only in standalone mode.
                Application.Current.MainWindow = (Window) (Shell as ShellView);
                Application.Current.MainWindow.Show();
            }
        }

        protected override Prism.Logging.ILoggerFacade CreateLogger()
        {
           // Returning the constructor's logger lets Prism and the container share a single logger
           // instance.
           return _logger;
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            //Register Common
            Container.RegisterInstance(_logger);
            // ContainerControlledLifetimeManager keeps one instance per container. Registrations
            // without it produce a new object on each resolve.
            Container.RegisterType<INavigationService, NavigationService>(new ContainerControlledLifetimeManager());

            // The schedulers capture Application.Current's dispatcher. This needs a running
            // application when the container is configured.
            Container.RegisterInstance<Common.Schedulers.ISchedulers>(new Common.Schedulers.Schedulers(Application.Current.Dispatcher));

            Container.RegisterType<IFeatureDetailsViewModelFactory, FeatureDetailsViewModelFactory>(new ContainerControlledLifetimeManager());
            
            //Register App Model
            Container.RegisterType<IApplicationModel, ApplicationModel>(new ContainerControlledLifetimeManager());
            Container.RegisterType<VxMap.VxAPI.Models.AuthModel>(new ContainerControlledLifetimeManager());
            
            Container.RegisterType<SettingsManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<EsriImpl.Renderers.RendererFactory>(new ContainerControlledLifetimeManager());
            Container.RegisterType<MapManager>(new ContainerControlledLifetimeManager());

            // Consumers can take a Lazy<SettingsManager> to put off resolving the singleton until
            // first use.
            Container.RegisterInstance(new Lazy<SettingsManager>(() => Container.Resolve<SettingsManager>()));

            Container.RegisterType<IFeatureTooltipFactory, FeatureTooltipFactory>();

            Container.RegisterType<IInputSimulator, InputSimulator>(new ContainerControlledLifetimeManager());
            Container.RegisterType<Common.IO.IFileIO, Common.IO.FileIO>();
            Container.RegisterType<Models.IMapModelFactory, Models.MapModelFactory>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ISerClientFactory, SerClientFactory>();
            Container.RegisterType<ISerenitySerializer, SerenitySerializer>();
            Container.RegisterType<PS.IHttpClientFactory, HttpClientFactory>();
            Container.RegisterType<ISerenityConnectionStore, SerenityConnectionStore>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ISerRepository, SerRepository>(new ContainerControlledLifetimeManager());
            // This later registration of the same mapping replaces the singleton one above.
            // ISerRepository therefore resolves to a new instance each time.
            Container.RegisterType<ISerRepository, SerRepository>();

            // The factory runs once because of the singleton lifetime. It also hands the
            // repository to the application model, which takes responsibility for disposing it on
            // exit.
            Container.RegisterType<VxRepository>(new ContainerControlledLifetimeManager(),
                new InjectionFactory(c =>
                    {
                        var r = new VxRepository(c.Resolve<VxAPI.Models.AuthModel>(),
                            c.Resolve<ISerClientFactory>(),
                            c.Resolve<ISerRepository>(),
                            c.Resolve<Common.Logging.ILogger>(),
                            c.Resolve<Common.IO.IFileIO>());
                        c.Resolve<IApplicationModel>().EnsureDisposeOnExit(r);
                        return r;
                    })
            );
        }

        protected override void ConfigureModuleCatalog()
        {
            base.ConfigureModuleCatalog();

            if (!_isRunAsPlugin)
            {
                ((Prism.Modularity.ModuleCatalog)ModuleCatalog).AddModule(typeof(CoreModule))
                                                               .AddModule(typeof(RegionModule));
            }
        }
    }
}
