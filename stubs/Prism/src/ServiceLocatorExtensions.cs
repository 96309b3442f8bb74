// Stand-in for Prism's service-locator extension: resolve a type, or get null when the container can't.
using System;

namespace CommonServiceLocator
{
    public static class ServiceLocatorExtensions
    {
        public static T TryResolve<T>(this IServiceLocator locator) where T : class
        {
            try
            {
                return locator.GetInstance<T>();
            }
            catch (ActivationException)
            {
                return null;
            }
        }
    }
}
