/*
 * Locates the view for a view model type derived from SeViewModelBase, using a view model context.
 */
using Dranetia.Phoenix.UI.View;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Util
{
    public interface IViewManager
    {
        ISeViewBase Locate<TViewModel>(ViewModelContext viewModelContext) where TViewModel : SeViewModelBase;
    }
}
