/*
 * View model behind the grid layout picker. It exposes the predefined layouts from the workspace
 * manager and a command that switches the parent tab to a chosen layout. If the new layout has
 * fewer cells than the tab has open, the surplus cells go to the shutdown manager first, and the
 * layout changes only when that close succeeds. A layout change updates SelectedGridLayout and
 * sends a ChangeLayoutMessage through the default MVVM Light messenger for the tab's window.
 * ParentTab must be set before the command runs, since both paths read it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.Tab.Toolbar
{
    public class TabGridLayoutsViewModel : SeViewModelBase
    {
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IShutdownManager _shutdownManager;

        private ObservableCollection<TabDefinitionModel> _gridLayouts;
        private TabDefinitionModel _selectedGridLayout;

        public RelayCommand<TabDefinitionModel> LayoutChangedCommand { get; private set; }

        public TabGridLayoutsViewModel(IWorkspaceManager workspaceManager, IShutdownManager shutdownManager)
        {
            _workspaceManager = workspaceManager;
            _shutdownManager  = shutdownManager;
            LayoutChangedCommand = new RelayCommand<TabDefinitionModel>(ExecuteLayoutChangedCommand);
        }

        public TabViewModel ParentTab { get; set; }

        public ObservableCollection<TabDefinitionModel> GridLayouts
        {
            get
            {
                // Loaded lazily on first read. LoadPreDefinedGridLayouts then replaces the new
                // empty collection through the setter, which also raises the change notification.
                if (_gridLayouts == null)
                {
                    _gridLayouts = new ObservableCollection<TabDefinitionModel>();
                    LoadPreDefinedGridLayouts();
                }
                return _gridLayouts;
            }
            set
            {
                _gridLayouts = value;
                this.NotifyPropertyChanged("GridLayouts");
            }
        }

        public TabDefinitionModel SelectedGridLayout
        {
            get { return _selectedGridLayout; }
            set { Set(ref _selectedGridLayout, value); }
        }

        private async void ExecuteLayoutChangedCommand(TabDefinitionModel model)
        {
            if (model != null)
            {
                var desiredCellsCount = model.Layout.Cells.Count;
                // Example: with 4 open cells and a 2-cell layout, Skip(2) selects the third and
                // fourth cells for closing. With 4 or more cells in the layout, the change is
                // immediate.
                if (desiredCellsCount < ParentTab.CellViewModels.Count)
                {
                    // ToList takes a snapshot, so the list handed to the shutdown manager stays
                    // fixed even if CellViewModels changes while the close runs.
                    var cellsToClose = ParentTab.CellViewModels.Skip(desiredCellsCount).ToList();
                    // The layout changes in the callback only if the close request succeeded,
                    // once the close request has finished.
                    await _shutdownManager.RequestClose(cellsToClose, (Success) =>
                          {
                              if (Success)
                              {
                                  ChangeGridLayout(model);
                              }
                          }
                    );
                }
                else
                {
                    ChangeGridLayout(model);
                }
            }
        }

        public void LoadPreDefinedGridLayouts()
        {
            // Replaces the collection instance rather than its items, so bindings pick it up via
            // the GridLayouts notification.
            GridLayouts = _workspaceManager.PredefinedLayoutDefinitions;
        }

        private void ChangeGridLayout(TabDefinitionModel tabDefinitionModel)
        {
            SelectedGridLayout = tabDefinitionModel;
            // The message targets the window that holds this tab, as resolved by the workspace
            // manager from the tab definition.
            var window = _workspaceManager.GetWindow(ParentTab.TabDefinition.Tab);
            Messenger.Default.Send<ChangeLayoutMessage>(new ChangeLayoutMessage(SelectedGridLayout.Layout, window));

        }
    }
}
