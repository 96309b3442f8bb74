using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Unity;

namespace Dranetia.Phoenix.Common.Infrastructure
{
    /// <summary>
    /// The service locator over a Unity container that <see cref="Bootstrapper.ConfigureServiceLocator"/> installs.
    /// </summary>
    public class UnityServiceLocator : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocator(IUnityContainer container)
        {
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }
}
