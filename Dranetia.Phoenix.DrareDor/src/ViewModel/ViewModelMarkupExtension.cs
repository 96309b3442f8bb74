/*
 * Specialises the common view model markup extension. It finds view model types by name with
 * Type.GetType and takes its container from ViewModelLocator.
 */
using System;
using Unity;

namespace Dranetia.Phoenix.DrareDor.ViewModel
{
    public class ViewModelMarkupExtension : Common.ViewModel.ViewModelMarkupExtension
    {
        protected override Type GetTypeByName(string viewModelName)
        {
            // Without an assembly-qualified name, Type.GetType searches only this assembly and the
            // core library, and returns null when nothing matches.
            return Type.GetType(viewModelName);
        }

        /// <summary>
        /// Fetched from the service locator on every access, so ConfigureServiceLocator must have
        /// run before any XAML uses this extension.
        /// </summary>
        public override IUnityContainer Container => ViewModelLocator.Container;
    }
}
