using System.Collections.ObjectModel;
using System.Linq;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.Salvo.SavedViewWindow
{
    /// <summary>The saved views window: the saved tabs and workspaces that can be launched as views.</summary>
    public class SavedViewsWindowViewModel : SeViewModelBase
    {
        public SavedViewsWindowViewModel(IWorkspaceManager workspaceManager)
        {
            Tabs = workspaceManager.TabDefinitions;
            // Only the saved ones: the auto-kept current workspace is no view to launch or delete.
            Workspaces = new ObservableCollection<WorkspaceDefinitionModel>(workspaceManager.WorkspaceDefinitions.Where(w => w.IsExplicitlySaved));
        }

        public ObservableCollection<TabDefinitionModel> Tabs { get; }

        public ObservableCollection<WorkspaceDefinitionModel> Workspaces { get; }
    }
}
