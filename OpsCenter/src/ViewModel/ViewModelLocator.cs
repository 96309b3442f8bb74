/*
 * Static helpers that resolve view models from the Unity container, which is fetched through
 * CommonServiceLocator on every use. Most overloads pass a ViewModelContext as a constructor
 * parameter override named "viewModelContext", and use an empty context when none is given. The
 * string overload turns a type name into a Type first and returns null when that fails.
 */
using System;
using CommonServiceLocator;
using Unity;
using Unity.Resolution;
using Dranetia.Phoenix.UI.Prime;

namespace Dranetia.Phoenix.UI.ViewModel
{
    public class ViewModelLocator
    {
        public static IUnityContainer Container
        {
            get
            {
                // Fetched on every access, so the service locator must be set up before any view
                // model is located.
                return ServiceLocator.Current.GetInstance<IUnityContainer>();
            }
        }

        #region ResolveViewModel
        public static object LocateViewModel(string viewModelName)
        {
            // An empty context is passed, so the constructor still gets a non-null context.
            return LocateViewModel(viewModelName, new ViewModelContext());
        }

        public static object LocateViewModel(string viewModelName, ViewModelContext viewModelContext)
        {
            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and the core library; null is returned when nothing matches.
            Type type = Type.GetType(viewModelName);
            if (type == null)
            {
                return null;
            }

            // The override matches the constructor parameter by name, so a constructor whose
            // parameter is named differently does not get this context.
            ResolverOverride[] parameterOverrides = 
            { 
                new ParameterOverride("viewModelContext", viewModelContext)
            };

            return Container.Resolve(type, parameterOverrides);
        }

        public static TViewModel LocateViewModel<TViewModel>() where TViewModel : SeViewModelBase
        {
            return LocateViewModel<TViewModel>(new ViewModelContext());
        }

        public static TViewModel LocateViewModel<TViewModel>(ViewModelContext viewModelContext) where TViewModel : SeViewModelBase
        {
            ResolverOverride[] parameterOverrides =
            { 
                new ParameterOverride("viewModelContext", viewModelContext)
            };

            return Container.Resolve<TViewModel>(parameterOverrides);
        }

        public static TViewModel LocateViewModel<TViewModel>(Type parameterOverrideType, object parameterOverrideValue) where TViewModel : SeViewModelBase
        {
            // A DependencyOverride replaces every dependency of the given type during this
            // resolve, whatever the parameter is called.
            var param = new DependencyOverride(parameterOverrideType, parameterOverrideValue);
            return Container.Resolve<TViewModel>(param);
        }

        public static TViewModel LocateViewModel<TViewModel>(params ParameterOverride[] parameterOverrides) where TViewModel : SeViewModelBase
        {
            // The overrides are passed straight through, so the caller chooses parameter names and
            // values.
            return Container.Resolve<TViewModel>(parameterOverrides);
        }
        #endregion

        public static PrimeWindowViewModel PrimeWindow
        {
            get
            {
                // Resolved on each read; whether the same instance comes back depends on how the
                // type is registered.
                return ServiceLocator.Current.GetInstance<PrimeWindowViewModel>();
            }
        }
    }
}
