using System.Threading.Tasks;
using System.Windows;
using CommonServiceLocator;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Tab.ViewModel;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>The drag of one tab out of its container's tab strip.</summary>
    public class SingleTabDragDropManager : TabDragDropManager
    {
        private readonly TabViewModelBase _tabViewModel;

        public SingleTabDragDropManager(TabContainerViewModelBase sourceTabContainerViewModel, TabViewModelBase tabViewModel)
            : base(sourceTabContainerViewModel)
        {
            _tabViewModel = tabViewModel;
        }

        /// <summary>A collaborative tab is open once: it may not be dropped on another container that shows it already.</summary>
        public bool AllowDropCollabTab(TabContainerViewModelBase destination) =>
            destination == SourceTabConatinerViewModel || destination.FindCollabTab(_tabViewModel.TabDefinition) == null;

        public Task<DragDropEffects> DropTab(TabContainerViewModelBase destination) => DropTab(destination, _tabViewModel);

        /// <summary>A tab dropped where no container takes it leaves its window and opens in a new one there.</summary>
        public Task DropTabIntoNewWindow(Rect placement)
        {
            SourceTabConatinerViewModel.RemoveTab(_tabViewModel, true);
            ServiceLocator.Current.GetInstance<IWorkspaceManager>().OpenNewTabWindow(
                _tabViewModel.TabDefinition.Tab, placement, false, LaunchContentSourceTriggerType.UNSET_VALUE);
            return Task.CompletedTask;
        }
    }
}
