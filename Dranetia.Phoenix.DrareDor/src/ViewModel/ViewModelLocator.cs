using CommonServiceLocator;
using Unity;
using Unity.Resolution;

namespace Dranetia.Phoenix.DrareDor.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// See http://www.galasoft.ch/mvvm/getstarted
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Resolved on every access, so ServiceLocator must be set up by the bootstrapper before
        /// any call to this.
        /// </summary>
        public static IUnityContainer Container => ServiceLocator.Current.GetInstance<IUnityContainer>();

        public static T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// Overrides replace constructor parameters or dependencies for this one resolve only.
        /// </summary>
        public static T Resolve<T>(params ResolverOverride[] overrides)
        {
            return Container.Resolve<T>(overrides);
        }
    }
}
