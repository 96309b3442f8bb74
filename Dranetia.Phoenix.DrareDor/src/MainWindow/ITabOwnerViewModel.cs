/*
 * Contract for a view model that owns tabs and tracks a selected site and tab.
 */
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;

namespace Dranetia.Phoenix.DrareDor.MainWindow
{
    public interface ITabOwnerViewModel
    {
        DrareDorSiteModel SelectedSite { get; set; }
        TabViewModelBase SelectedTab { get; }

        bool SelectTab(TabViewModelBase tabViewModel);
        void RefreshTab();
    }
}
