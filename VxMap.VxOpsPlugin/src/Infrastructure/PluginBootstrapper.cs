/*
 * Builds the plugin's Unity container and Prism module catalog, makes the main view the shell, and
 * then passes calls from the plugin entry point on to the application model. The host entry is
 * registered before the base container setup, and PluginModule and RegionModule are added to the
 * catalog. Each relay method resolves IApplicationModel from the container on every call, so the
 * bootstrapper must be run before any of them is used.
 */
namespace VxMap.VxOpsPlugin.Infrastructure
{
    using System.Windows;
    using DataTypes.Constants;
    using Unity;
    using Unity.Lifetime;
    using Prism.Modularity;
    using UI.Infrastructure;
    using UI.Modules;
    using UI.Views;

    internal class PluginBootstrapper : Bootstrapper
    {
        public PluginBootstrapper(IHostEntry host) : base(true)
        {
            _host = host;
        }
         
        protected override DependencyObject CreateShell()
        {
            var mainView = Container.Resolve<MainView>();
            // A container-controlled lifetime makes later resolves of MainView return this same
            // shell instance.
            Container.RegisterInstance(mainView, new ContainerControlledLifetimeManager());
            return mainView;
        }

        public FrameworkElement GetMainView()
        {
            // The result is null if the shell is not a FrameworkElement.
            return Shell as FrameworkElement;
        }

        public void Exit()
        {
            var am = Container.Resolve<IApplicationModel>();
            am.Exit();
        }

        public void HandleJoystickData(int X, int Y, int Z, int U)
        {
            var am = Container.Resolve<IApplicationModel>();
            var jd = new JoystickData(X, Y, Z, U);
            am.HandleJoystickData(jd);
        }

        public void SetSystemInfo(string baseUri, string authToken)
        {
            var am = Container.Resolve<IApplicationModel>();
            am.SetSystemInfo(baseUri, authToken);
        }

        public void CenterOnCamera(string dataSourceID, string cameraNumber)
        {
            var am = Container.Resolve<IApplicationModel>();
            am.CenterMapOnCamera(dataSourceID);
        }
        
        protected override void ConfigureContainer()
        {
            // The host entry is registered before the base setup so that types resolved later can
            // receive it as IHostEntry.
            Container.RegisterInstance(_host);
            base.ConfigureContainer();
        }
        protected override void ConfigureModuleCatalog()
        {
            base.ConfigureModuleCatalog();
            // This cast requires the catalog to be a concrete ModuleCatalog.
            var catalog = (ModuleCatalog)ModuleCatalog;
            catalog.AddModule(typeof(PluginModule));
            catalog.AddModule(typeof(RegionModule));
        }

        private readonly IHostEntry _host;
    }
}
