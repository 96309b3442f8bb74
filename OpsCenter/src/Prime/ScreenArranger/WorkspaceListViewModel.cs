using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// The list of saved workspaces of the screen arranger, and the one selected in it: filtered by name, a
    /// workspace opens on a double-click, the list's menu edits or deletes one, and the save button saves the open
    /// windows as a new workspace.
    /// </summary>
    public class WorkspaceListViewModel : SeViewModelBase
    {
        private WorkspaceDefinitionModel _selectedWorkspace;
        private string _filterText;

        public WorkspaceListViewModel(IWorkspaceManager workspaceManager, IGlobalWindowManager globalWindowManager)
        {
            Workspaces = workspaceManager.WorkspaceDefinitions;
            WorkspacesView = new ListCollectionView(Workspaces)
            {
                // Only the saved ones: the auto-kept current workspace is not offered.
                Filter = w => ((WorkspaceDefinitionModel)w).IsExplicitlySaved && (string.IsNullOrEmpty(FilterText) ||
                              ((WorkspaceDefinitionModel)w).Name?.IndexOf(FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0)
            };
            // The lambdas close over the managers: kept alive, not weakly held (the collector would take them).
            OpenWorkspaceCommand = new RelayCommand<WorkspaceDefinitionModel>(w => workspaceManager.OpenWorkspace(w.SerWorkspace), w => w != null, keepTargetAlive: true);
            // A null definition makes the edit window create a new workspace from the windows open now.
            SaveWorkspaceCommand = new RelayCommand(() => globalWindowManager.ShowWorkspaceEditWindow(null), keepTargetAlive: true);
            EditWorkspaceCommand = new AsyncDelegateCommand<WorkspaceDefinitionModel>(w => Task.FromResult(globalWindowManager.ShowWorkspaceEditWindow(w)), w => w != null);
            DeleteWorkspaceCommand = new AsyncDelegateCommand<WorkspaceDefinitionModel>(workspaceManager.DeleteWorkspaceDefinitionAndWorkspace, w => w != null);
        }

        public ObservableCollection<WorkspaceDefinitionModel> Workspaces { get; }

        public ICollectionView WorkspacesView { get; }

        public RelayCommand<WorkspaceDefinitionModel> OpenWorkspaceCommand { get; }

        public RelayCommand SaveWorkspaceCommand { get; }

        public AsyncDelegateCommand<WorkspaceDefinitionModel> EditWorkspaceCommand { get; }

        public AsyncDelegateCommand<WorkspaceDefinitionModel> DeleteWorkspaceCommand { get; }

        public string FilterText
        {
            get => _filterText;
            set
            {
                if (Set(ref _filterText, value))
                {
                    WorkspacesView.Refresh();
                }
            }
        }

        public WorkspaceDefinitionModel SelectedWorkspace
        {
            get => _selectedWorkspace;
            set => Set(ref _selectedWorkspace, value);
        }
    }
}
