using CommonServiceLocator;

namespace Dranetia.Phoenix.Common.ViewModel
{
    /// <summary>
    /// Finds the services that the bootstrapper registered, through the service locator it configures.
    /// </summary>
    public static class CommonViewModelLocator
    {
        /// <summary>The registered service, or null when the locator is not set up yet or the type can't be built.</summary>
        public static T TryResolve<T>() where T : class
        {
            if (!ServiceLocator.IsLocationProviderSet)
            {
                return null;
            }

            try
            {
                return ServiceLocator.Current.GetInstance<T>();
            }
            catch (ActivationException)
            {
                return null;
            }
        }
    }
}
