using CommonServiceLocator;
using Unity;

namespace Dranetia.Phoenix.Common.Infrastructure
{
    /// <summary>
    /// Registers each module's types in one Unity container, in the order the modules are given.
    /// </summary>
    public class Bootstrapper : IBootstrapper
    {
        private readonly IUnityContainer _container;

        public Bootstrapper(IUnityContainer container)
        {
            _container = container;
        }

        public IUnityContainer Container => _container;

        public IBootstrapper RegisterModule<T>() where T : IModule, new()
        {
            new T().RegisterTypes(_container);
            return this;
        }

        public void ConfigureServiceLocator()
        {
            var locator = new UnityServiceLocator(_container);
            ServiceLocator.SetLocatorProvider(() => locator);
        }
    }
}
