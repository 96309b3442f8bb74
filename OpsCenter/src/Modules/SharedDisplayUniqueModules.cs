/*
 * Registers the shared-display login pieces: a transient application lifecycle, a single login
 * service, two dialog view models, and a Lazy handle for deferred access to that login service.
 */
using Unity;
using Unity.Lifetime;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util.WindowManager;
using System;

namespace Dranetia.Phoenix.UI.Modules
{
    /// <summary>
    /// Class SharedDisplayUniqueModules. Implements the <see cref="IModule" />
    /// </summary>
    /// <seealso cref="IModule" />
    public class SharedDisplayUniqueModules : IModule
    {
        /// <summary>
        /// Registers the types.
        /// </summary>
        /// <param name="container">The container.</param>
        public void RegisterTypes(IUnityContainer container)
        {
            container.RegisterType<ISharedDisplayApplicationLifecycle, SharedDisplayApplicationLifecycle>();
            // Container-owned, so every resolve of the login service returns one instance.
            container.RegisterType<ISharedDisplayLoginService, SharedDisplayLoginService>(new ContainerControlledLifetimeManager());
            container.RegisterType<SharedDisplayLoginFailureDialogViewModel>();
            container.RegisterType<SharedDisplayPasswordExpiredDialogViewModel>();
            // The Lazy resolves the login service on first Value access, which returns the same
            // container-owned instance as direct resolution.
            container.RegisterInstance(new Lazy<ISharedDisplayLoginService>(() => container.Resolve<ISharedDisplayLoginService>()));
        }
    }
}
