using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.UI.Tab.ViewModel;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Drags and drops tabs: moves a tab from the container it was dragged from to the drop index of the container it
    /// is dropped on (or to another place in its own container).
    /// </summary>
    public class TabDragDropManager
    {
        public TabDragDropManager(TabContainerViewModelBase sourceTabContainerViewModel)
        {
            SourceTabConatinerViewModel = sourceTabContainerViewModel;
        }

        public TabContainerViewModelBase SourceTabConatinerViewModel { get; }

        protected Task<DragDropEffects> DropTab(TabContainerViewModelBase destination, TabViewModelBase tabViewModel)
        {
            var tabs = destination.TabViewModels;
            var index = destination.DropIndex < 0 || destination.DropIndex > tabs.Count ? tabs.Count : destination.DropIndex;
            var oldIndex = tabs.IndexOf(tabViewModel);
            if (oldIndex >= 0)
            {
                tabs.Move(oldIndex, Math.Min(oldIndex < index ? index - 1 : index, tabs.Count - 1));
            }
            else
            {
                SourceTabConatinerViewModel.RemoveTab(tabViewModel, true);
                tabs.Insert(index, tabViewModel);
            }

            destination.SelectedTabViewModel = tabViewModel;
            return Task.FromResult(DragDropEffects.Move);
        }
    }
}
