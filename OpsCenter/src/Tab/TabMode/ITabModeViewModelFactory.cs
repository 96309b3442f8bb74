
/*
 * Builds a tab mode view model from a model and its parent tab.
 */
namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    public interface ITabModeViewModelFactory
    {
        TabModeViewModel CreateTabModeViewModel(TabModeModel tabMode, TabViewModel parentTabViewModel);
    }
}
