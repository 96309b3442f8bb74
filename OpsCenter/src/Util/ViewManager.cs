/*
 * Finds a view for a view-model type by dropping the type name's last five characters, creates
 * that view and sets its DataContext from ViewModelLocator.
 */
using Dranetia.Phoenix.UI.View;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// This class looks for the corresponding view from ViewModel using naming convention.
    /// </summary>
    public class ViewManager : IViewManager
    {
        public ISeViewBase Locate<TViewModel>(ViewModelContext viewModelContext) where TViewModel : SeViewModelBase
        {
            string name = typeof(TViewModel).FullName;
            var viewSuffix = "Model".Length;
            // For example, X.FooViewModel becomes X.FooView. The last five characters are dropped
            // even if the name does not end in Model, and a type that cannot be found gives null.
            var viewType = System.Type.GetType(name.Substring(0, name.Length - viewSuffix));
            if (viewType == null) return null;
            var view = (ISeViewBase)System.Activator.CreateInstance(viewType);
            view.DataContext = ViewModelLocator.LocateViewModel<TViewModel>(viewModelContext);
            return view;
        }
    }
}
