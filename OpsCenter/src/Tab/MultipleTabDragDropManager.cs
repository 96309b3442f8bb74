/*
 * Moves several dragged tabs into a destination container at once, running the base class's
 * DropTab for each tab concurrently, then restores a selected tab in the destination.
 */
namespace Dranetia.Phoenix.UI.Tab
{
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Collections.Generic;
    using Messages;
    using ViewModel;
    using Unity;

    public class MultipleTabDragDropManager : TabDragDropManager
    {
        readonly IEnumerable<TabViewModelBase> _droppedTabViewModels;

        public MultipleTabDragDropManager(TabContainerViewModelBase sourceTabContainerViewModel, IEnumerable<TabViewModelBase> droppedTabViewModels) : base(sourceTabContainerViewModel)
        {
            _droppedTabViewModels = droppedTabViewModels;
        }

        public async Task DropTabs(TabContainerViewModelBase destinationContainerViewModel)
        {
            // This is read before any drop starts, so the tab that was selected in the source at
            // that point decides the final selection.
            var selectedTabViewModel = SourceTabConatinerViewModel.SelectedTabViewModel;
            await Task.WhenAll(_droppedTabViewModels.Select(tabViewModel => DropTab(destinationContainerViewModel, tabViewModel)).ToList());
            // If the destination holds a collab tab for the same definition, that tab is selected
            // instead of the moved view model.
            var collabTab =
                destinationContainerViewModel.FindCollabTab(selectedTabViewModel.TabDefinition);

            destinationContainerViewModel.SelectedTabViewModel = collabTab ?? selectedTabViewModel;
        }
    }
}
