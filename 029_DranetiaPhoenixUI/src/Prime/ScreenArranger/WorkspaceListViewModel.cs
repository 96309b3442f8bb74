using System.Collections.ObjectModel;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>The list of saved workspaces of the screen arranger, and the one selected in it.</summary>
    public class WorkspaceListViewModel : SeViewModelBase
    {
        private WorkspaceDefinitionModel _selectedWorkspace;

        public WorkspaceListViewModel(IWorkspaceManager workspaceManager)
        {
            Workspaces = workspaceManager.WorkspaceDefinitions;
        }

        public ObservableCollection<WorkspaceDefinitionModel> Workspaces { get; }

        public WorkspaceDefinitionModel SelectedWorkspace
        {
            get => _selectedWorkspace;
            set => Set(ref _selectedWorkspace, value);
        }
    }
}
