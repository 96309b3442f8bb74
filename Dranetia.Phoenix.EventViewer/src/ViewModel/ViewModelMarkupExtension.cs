/*
 * Supplies XAML with view models from the shared container that ViewModelLocator builds, and
 * resolves view model types from their names.
 */
using System;
using Dranetia.Phoenix.Common.ViewModel;
using Unity;

namespace Dranetia.Phoenix.EventViewer.ViewModel
{
    public class ViewModelMarkupExtension : Common.ViewModel.ViewModelMarkupExtension
    {
        public override IUnityContainer Container
        {
            get
            {
                return ViewModelLocator.Container;
            }
        }

        protected override Type GetTypeByName(string viewModelName)
        {
            // A name without an assembly is looked up only in the calling assembly and the core
            // library, so it must be namespace-qualified.
            return Type.GetType(viewModelName);
        }    
    }
}
