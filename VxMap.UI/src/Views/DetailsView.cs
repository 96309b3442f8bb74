/*
 * Base for side-panel detail views shown through Prism regions: each is 300 units wide and takes
 * its DataContext from the navigation parameters, and because IsNavigationTarget returns true,
 * Prism reuses an existing instance for each navigation request.
 */
using Prism.Regions;
using VxMap.UI.Utilities;
using System.Windows.Controls;

namespace VxMap.UI.Views
{
    public abstract class DetailsView : UserControl
        , INavigationAware
    {
        protected DetailsView()
        {
            Width = 300;
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
            var item = navigationContext.Parameters[Const.NavigationParameterKeys.DataContext];
            DataContext = item;
        }

        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
