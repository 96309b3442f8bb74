using CommonServiceLocator;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.EventViewer.Components;
using Dranetia.Phoenix.EventViewer.Managers;
using Dranetia.Phoenix.EventViewer.PluginAPI;
using PluginLogger;

namespace Dranetia.Phoenix.EventViewer.ViewModel
{
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {
            // Create the service locator provider
            IServiceLocator locator = ConfigureUnityContainer();
            // Runs once for the type, before any Container access, so all views share this one
            // container.
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        /// <summary>
        /// ViewModel Locator Constructor
        /// </summary>
        public ViewModelLocator()
        {
            // Nothing to do here
        }

        /// <summary>
        /// Static definition of the Unity Container
        /// </summary>
        public static IUnityContainer Container
        {
            get
            {
                // Resolving IUnityContainer through the locator returns the container built in
                // ConfigureUnityContainer.
                return ServiceLocator.Current.GetInstance<IUnityContainer>();
            }
        }

        /// <summary>
        /// Generic configuration method to add Services and ViewModels
        /// to the <see cref="IUnityContainer"/> collection.
        /// </summary>
        /// <returns></returns>
        private static IServiceLocator ConfigureUnityContainer()
        {
            UnityContainer containerUnityContainer = new UnityContainer();

            // Add new classes here as ContainerControlledLifetimeManagers, or just as optimistic types...
            containerUnityContainer.RegisterType<MainViewModel>(new ContainerControlledLifetimeManager());
            // Container-controlled types are singletons, so every view resolving them shares one
            // instance.
            containerUnityContainer.RegisterType<IPluginHostManager, PluginHostManager>(new ContainerControlledLifetimeManager());
            containerUnityContainer.RegisterType<CommunicationManager>(new ContainerControlledLifetimeManager());
            // Every resolve of PluginLog gets the same log built with the name passed here.
            containerUnityContainer.RegisterType<PluginLog>(new ContainerControlledLifetimeManager(), new InjectionConstructor("EventViewer"));
            // Registered without a lifetime manager, so each resolve creates a new calendar view
            // model.
            containerUnityContainer.RegisterType<CalendarControlViewModel>();

            // Generic configuration of the ServiceLocator allows us to easily choose our IoC container
            return new UnityServiceLocator(containerUnityContainer);
        }
    }
}
