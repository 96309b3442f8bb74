using Unity;
using Unity.Lifetime;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Util.WindowManager;

namespace Dranetia.Phoenix.UI.Modules
{
    /// <summary>
    /// Register the types used by this UI application.
    /// </summary>
    /// <remarks>Singleton instances should use <see cref="ContainerControlledLifetimeManager"/></remarks>
    public class StandardModule : IModule
    {
        #region IModule Members
        /// <summary>
        /// Register types used by this module
        /// </summary>
        /// <param name="container">The container to register types with</param>
        public void RegisterTypes(IUnityContainer container)
        {
            // No lifetime manager, so each resolve of IApplicationLifecycle builds a new
            // StandardApplicationLifecycle.
            container.RegisterType<IApplicationLifecycle, StandardApplicationLifecycle>();
            // Container-controlled, so every consumer shares one normal-mode monitor component.
            container.RegisterType<ILocalMonitorServiceComponent, LocalMonitorServiceNormalModeComponent>(new ContainerControlledLifetimeManager());
        }

        #endregion
    }
}
