/*
 * Keeps a list of saved tab definitions from the workspace manager as a grouped, sorted and
 * filtered ListCollectionView, narrowed by free text, category and tab mode. Each filter setter
 * writes its value to the workspace manager's TabListFilter when PersistFilterData is true,
 * updates IsFiltering and refreshes the view. A WorkspaceManagerReLoadedMessage reads those stored
 * values back. During bulk changes the _deferRefresh flag holds back refreshes until all filters
 * are set. Messenger messages rebuild the list on save and call Cleanup on logoff, and
 * RestoreSelectedTab carries the selection across rebuilds and refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Communication;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Playback;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.TrafficXpertTab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Messages;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using ISecurityManager = Dranetia.Phoenix.Shared.Util.ISecurityManager;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Oh Well")]
    public class TabListViewModel : SeViewModelBase, IMissionControlRefresh
    {
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISecurityManager _securityManager;
        private readonly ILoginManager _loginManager;
        /// <summary>
        /// The list wrapped by SavedTabsView, replaced with a new list on every PopulateSavedTabs
        /// call.
        /// </summary>
        private List<TabDefinitionModel> _savedTabs;
        private ListCollectionView _savedTabsView;
        /// <summary>
        /// While true, RefreshTabsView does nothing, so a batch of filter setters causes one
        /// refresh at the end instead of one per setter.
        /// </summary>
        private bool _deferRefresh;
        private TabDefinitionModel _selectedTab;
        private bool _isFiltering;
        private string _filterText;
        private int _selectedCategoryIndex;
        /// <summary>
        /// Held as the enum and persisted as its int value in TabListFilter.TabMode.
        /// </summary>
        private TabModeFilter _selectedTabModeIndex;
        /// <summary>
        /// Non-empty while a refresh is running, which disables RefreshCommand.
        /// </summary>
        private string _loadingText;
        private List<string> _categories;
        private List<string> _tabModes;
        /// <summary>
        /// Supplies the category list, the default category index and the owner-based category
        /// test, all of which depend on MultiSite.
        /// </summary>
        private TabWorkspaceHelper _tabWorkspaceHelper = new TabWorkspaceHelper();
        private readonly TabDefinitionViewModelHelper _tabDefinitionViewModelHelper;

        /// <summary>
        ///     A flag that provides a way for tests to run without worrying about persisting data to the config files.
        /// </summary>
        /// <returns>True if this should persist data; False otherwise.</returns>
        protected bool PersistFilterData { get; set; } = true;

        /// <summary>
        /// SavedTabsView is not built here; it stays null until a reload or tab-saved message
        /// arrives, and RefreshTabsView returns early until then.
        /// </summary>
        public TabListViewModel(IWorkspaceManager workspaceManager, IGlobalWindowManager globalWindowManager, IDragDropManager dragDropManager, ISecurityManager securityManager, ILoginManager loginManager)
        {
            _workspaceManager = workspaceManager;
            _globalWindowManager = globalWindowManager;
            _securityManager = securityManager;
            _loginManager = loginManager;

            // Each handler is registered to this instance, so one view model reacts to saves,
            // workspace reloads and logoff.
            Messenger.Default.Register<TabSavedMessage>(this, TabSavedMessageReceived);
            Messenger.Default.Register<WorkspaceManagerReLoadedMessage>(this, ReceiveWorkspaceManagerReloadedMessage);
            Messenger.Default.Register<UserLogoffMessage>(this, UserLogoffMessageReceived);

            ClearFilterCommand = new RelayCommand(ExecuteClearFilterCommand, CanExecuteClearFilterCommand);
            EditCommand = new RelayCommand(ExecuteEditCommand, CanExecuteEditCommand);
            DeleteCommand = new AsyncDelegateCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            RefreshCommand = new AsyncDelegateCommand(ExecuteRefreshCommand, CanExecuteRefreshCommand);


            // The helper receives this view model and supplies the drag/drop, double-click and
            // launch commands exposed below.
            _tabDefinitionViewModelHelper = new TabDefinitionViewModelHelper(this, workspaceManager, dragDropManager);

            // MultiSite is read from the login manager's configuration; in multi-site mode no tab
            // mode choices are offered.
            if (!MultiSite)
            {
                TabModes = new List<string>
                {
                    PhoenixStrings.AllTabModesLabel,
                    PhoenixStrings.TabModeNormalText,
                    PhoenixStrings.TabModeCollabText,
                    PhoenixStrings.TabModeSequenceText,
                    PhoenixStrings.TabModeAlarmSequenceText
                };
            }
            else
            {
                TabModes = new List<string>();
            }

            // Categories must be assigned before UpdateIsFiltering, which reads Categories.Count.
            Categories = _tabWorkspaceHelper.GetCategories(MultiSite);

            UpdateIsFiltering();
        }

        /// <summary>
        /// This and the following mouse and drag commands are forwarded unchanged from the helper
        /// so the view can bind to them here.
        /// </summary>
        public RelayCommand<MouseEventArgs> TabListMouseMoveCommand
        {
            // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
            get { return _tabDefinitionViewModelHelper.TabListMouseMoveCommand; }
        }

        public RelayCommand<MouseEventArgs> TabListPreviewMouseLeftButtonDownCommand
        {
            // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
            // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
            get { return _tabDefinitionViewModelHelper.TabListPreviewMouseLeftButtonDownCommand; }
        }

        public RelayCommand<GiveFeedbackEventArgs> TabListGiveFeedbackCommand
        {
            // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
            // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
            get { return _tabDefinitionViewModelHelper.TabListGiveFeedbackCommand; }
        }

        public RelayCommand<QueryContinueDragEventArgs> TabListQueryContinueDragCommand
        {
            // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
            get { return _tabDefinitionViewModelHelper.TabListQueryContinueDragCommand; }
        }

        public RelayCommand<MouseEventArgs> TabListPreviewMouseDblClkCommand
        {
            // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
            get { return _tabDefinitionViewModelHelper.TabListPreviewMouseDblClkCommand; }
        }

        public RelayCommand<MouseEventArgs> TabListPreviewMouseLeftButtonUpCommand
        {
            // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
            get { return _tabDefinitionViewModelHelper.TabListPreviewMouseLeftButtonUpCommand; }
        }

        public RelayCommand<TabDefinitionModel> LaunchTabCommand
        {
            // ReSharper disable once PossiblyImpureMethodCallOnReadonlyVariable
            get { return _tabDefinitionViewModelHelper.LaunchTabCommand; }
        }

        /// <summary>
        /// Typed as RelayCommand so the filter setters can call RaiseCanExecuteChanged on it
        /// directly.
        /// </summary>
        public RelayCommand ClearFilterCommand { get; private set; }

        public ICommand EditCommand { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        /// <summary>
        /// Gets the refresh command.
        /// </summary>
        /// <returns>The refresh command.</returns>
        public ICommand RefreshCommand { get; }

        /// <summary>
        /// Gets or sets the filter text.
        /// </summary>
        /// <value>
        /// The filter text.
        /// </value>
        public string FilterText
        {
            get { return _filterText; }
            set
            {
                // Set returns true only when the value actually changed, so assigning the same
                // text again neither persists nor refreshes.
                if (Set(ref _filterText, value))
                {
                    if (PersistFilterData)
                    {
                        // Stored so that ReceiveWorkspaceManagerReloadedMessage can restore it
                        // later.
                        _workspaceManager.TabListFilter.FilterText = _filterText;
                    }

                    UpdateIsFiltering();
                    NotifyPropertyChanged(nameof(FilterText));
                    RefreshTabsView();
                    // The text alone can change whether clearing is possible, so the command state
                    // is re-evaluated here.
                    ClearFilterCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>
        /// The categories.
        /// </value>
        public List<string> Categories
        {
            get { return _categories; }
            set { Set(ref _categories, value); }
        }

        /// <summary>
        /// Gets or sets the index of the selected category.
        /// </summary>
        /// <value>
        /// The index of the selected category.
        /// </value>
        public int SelectedCategoryIndex
        {
            get { return _selectedCategoryIndex; }
            set
            {
                // Same pattern as FilterText; ClearFilterCommand is re-evaluated through the
                // IsFiltering setter when the filtering flag flips.
                if (Set(ref _selectedCategoryIndex, value))
                {
                    if (PersistFilterData)
                    {
                        _workspaceManager.TabListFilter.CategoryType = _selectedCategoryIndex;
                    }

                    UpdateIsFiltering();
                    NotifyPropertyChanged(nameof(SelectedCategoryIndex));
                    RefreshTabsView();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tab mode list.
        /// </summary>
        /// <value>
        /// The tab mode list.
        /// </value>
        public List<string> TabModes
        {
            get { return _tabModes; }
            set
            {
                Set(ref _tabModes, value);
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected tab mode.
        /// </summary>
        /// <value>
        /// The index of the selected tab mode.
        /// </value>
        public TabModeFilter SelectedTabModeIndex
        {
            get { return _selectedTabModeIndex; }
            set
            {
                if (Set(ref _selectedTabModeIndex, value))
                {
                    if (PersistFilterData)
                    {
                        // Persisted as an int; the reload handler casts it back to TabModeFilter.
                        _workspaceManager.TabListFilter.TabMode = (int)_selectedTabModeIndex;
                    }

                    UpdateIsFiltering();
                    NotifyPropertyChanged(nameof(SelectedTabModeIndex));
                    RefreshTabsView();
                }
            }
        }

        public List<TabDefinitionModel> SavedTabs
        {
            get { return _savedTabs; }
            private set
            {
                Set(ref _savedTabs, value);
            }
        }

        public ListCollectionView SavedTabsView
        {
            get { return _savedTabsView; }
            private set
            {
                Set(ref _savedTabsView, value);
            }
        }

        public TabDefinitionModel SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                // Edit depends on the selected tab's permission, so its state is re-evaluated on
                // every selection change.
                Set(ref _selectedTab, value);
                (EditCommand as RelayCommand)?.RaiseCanExecuteChanged();
            }
        }

        public bool IsFiltering
        {
            get { return _isFiltering; }
            // ClearFilterCommand is re-evaluated only when the flag actually flips.
            set { if (Set(ref _isFiltering, value)) ClearFilterCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// All is 0, so UpdateIsFiltering's "greater than zero" test means any mode other than All.
        /// </summary>
        public enum TabModeFilter
        {
            All,
            Normal,
            Collab,
            LiveSequence,
            AlarmSequence,
            TrafficXpert
        }

        /// <summary>
        /// Recomputed on each access from the helper, so it follows the current MultiSite setting.
        /// </summary>
        private int DefaultCategoryIndex
        {
            get { return _tabWorkspaceHelper.GetDefaultCategoryIndex(MultiSite); }
        }

        private bool MultiSite
        {
            get { return _loginManager.ConfigurationModel.UseMultipleSites; }
        }

        private string UserUpn
        {
            // Null when there is no current user.
            get { return _securityManager.SerUser?.UPN; }
        }

        public string LoadingText
        {
            get { return _loadingText; }
            set
            {
                // Toggling between empty and non-empty text enables or disables RefreshCommand.
                if (Set(ref _loadingText, value))
                {
                    (RefreshCommand as AsyncDelegateCommand)?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Sets all three filters, rebuilds the list, then refreshes once. Each setter would
        /// normally refresh the view, but with _deferRefresh set they skip it. The finally block
        /// clears the flag even if something throws, because otherwise later filter changes would
        /// never refresh the view.
        /// </summary>
        private void ReceiveWorkspaceManagerReloadedMessage(WorkspaceManagerReLoadedMessage obj)
        {
            _deferRefresh = true;
            try
            {
                if (PersistFilterData)
                {
                    FilterText = _workspaceManager.TabListFilter.FilterText;
                    SelectedCategoryIndex = _workspaceManager.TabListFilter.CategoryType;

                    // A stored value outside 0–5 becomes an unnamed enum value, which the mode
                    // test treats like All through its default branch.
                    SelectedTabModeIndex = (TabModeFilter)_workspaceManager.TabListFilter.TabMode;
                }

                PopulateSavedTabs();

                UpdateIsFiltering();
            }
            finally
            {
                _deferRefresh = false;
                RefreshTabsView();
            }
        }

        /// <summary>
        /// Rebuilds the list so a newly saved tab appears.
        /// </summary>
        private void TabSavedMessageReceived(TabSavedMessage msg)
        {
            PopulateSavedTabs();
        }

        private void UserLogoffMessageReceived(UserLogoffMessage obj)
        {
            Cleanup();
        }

        /// <summary>
        /// Checks run in order: item type, signed-in user, category, tab mode, then text. The text
        /// match is a case-insensitive substring search in the current culture, so "cam" matches
        /// "Lobby Camera".
        /// </summary>
        private bool FilterPredicate(object item)
        {
            TabDefinitionModel savedTab = item as TabDefinitionModel;
            if (savedTab == null)
            {
                return false;
            }

            // If current user can't be found in the list of authenticated users (or, more likely, is null),
            // then the current user is being detected as unauthenticated. Don't list tabs in this scenario.
            ISerUser currentUser = _securityManager.SerUser;
            if (currentUser == null)
            {
                return false;
            }

            // The category test is decided by the helper from the tab owner, the user's UPN and
            // the site mode.
            if (!_tabWorkspaceHelper.SelectedCategoryFilterPredicate(SelectedCategoryIndex, savedTab.Owner, UserUpn,
                MultiSite))
            {
                return false;
            }

            if (!SelectedCategoryFilterPredicate(SelectedTabModeIndex, savedTab))
            {
                return false;
            }

            return FilterText.IsNullOrEmpty() || savedTab.Name.IndexOf(FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Switches on the SelectedTabModeIndex property; the only caller passes that same value.
        /// Normal means a tab that is none of the other kinds. A collaborative tab whose mode is a
        /// sequence matches both Collab and LiveSequence.
        /// </summary>
        private bool SelectedCategoryFilterPredicate(TabModeFilter selectedTabModeIndex, TabDefinitionModel tabItem)
        {
            bool isCollaborative = tabItem.IsCollaborative;
            bool isLiveSequence = tabItem.TabMode is SequenceTabModeModel;
            bool isAlarmSequence = tabItem.TabMode is AlarmSequenceTabModeModel;
            bool isTrafficXpert = tabItem.TabMode is TrafficXpertTabModeModel;

            switch (SelectedTabModeIndex)
            {
                case TabModeFilter.Normal:
                    if (!isCollaborative && !isLiveSequence && !isAlarmSequence && !isTrafficXpert) return true;
                    break;
                case TabModeFilter.Collab:
                    if (isCollaborative) return true;
                    break;
                case TabModeFilter.LiveSequence:
                    if (isLiveSequence) return true;
                    break;
                case TabModeFilter.AlarmSequence:
                    if (isAlarmSequence) return true;
                    break;
                case TabModeFilter.TrafficXpert:
                    if (isTrafficXpert) return true;
                    break;
                default:
                    // TabModeFilter.All
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a new list and a new view on each call instead of refreshing the old one, then
        /// restores the previous selection.
        /// </summary>
        private void PopulateSavedTabs()
        {
            TabDefinitionModel selectedTab = SelectedTab;
            try
            {
                List<TabDefinitionModel> tabItems;
                // A missing SerSystem counts as no playback permission, so playback tabs are left
                // out.
                if ((_securityManager.SerSystem?.HasPlaybackPermission ?? false))
                {
                    tabItems = new List<TabDefinitionModel>(_workspaceManager.TabDefinitions);
                }
                else
                {
                    tabItems = new List<TabDefinitionModel>(_workspaceManager.TabDefinitions
                        .Where(t => t.TabType != TabType.Playback));
                }
                SavedTabs = tabItems;
                var tabListCollectionView = new ListCollectionView(tabItems);
                // Groups by TabType and sorts by TabType and then Name, so groups appear in
                // TabType order with names alphabetical inside each group.
                tabListCollectionView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(TabDefinitionModel.TabType)));
                tabListCollectionView.SortDescriptions.Add(new SortDescription(nameof(TabDefinitionModel.TabType), ListSortDirection.Ascending));
                tabListCollectionView.SortDescriptions.Add(new SortDescription(nameof(TabDefinitionModel.Name), ListSortDirection.Ascending));
                tabListCollectionView.Filter = FilterPredicate;
                SavedTabsView = tabListCollectionView;
            }
            finally
            {
                // Runs even if building the view fails, so the earlier selection is still
                // re-applied where possible.
                RestoreSelectedTab(selectedTab);

                UpdateIsFiltering();
            }
        }

        /// <summary>
        /// Handles three cases. If the same instance is still selected, nothing is done. If it is
        /// still present in the view, it is selected again. Otherwise the view is searched for a
        /// tab with the same TabID, which covers a rebuild where the list holds new instances of
        /// the same tabs. If none is found, for example because the tab was deleted or filtered
        /// out, the selection is left unchanged. A null argument does nothing.
        /// </summary>
        private void RestoreSelectedTab(TabDefinitionModel selectedTab)
        {
            if (selectedTab != null)
            {
                if (SelectedTab == selectedTab)
                {
                    return;
                }

                if (SavedTabsView.IndexOf(selectedTab) >= 0)
                {
                    SelectedTab = selectedTab;
                    return;
                }

                // Searches only the items the view currently exposes.
                TabDefinitionModel tabToSelect = SavedTabsView.FirstOrDefault<TabDefinitionModel>(t => Equals(t.TabID, selectedTab.TabID));

                // There is a rare chance that this tab doesn't exist anymore
                if (tabToSelect != null)
                {
                    SelectedTab = tabToSelect;
                }
            }
        }

        /// <summary>
        /// Does nothing before the first population or while refreshes are deferred. Refresh
        /// re-runs FilterPredicate over every item and re-sorts, which can move or drop the bound
        /// selection, so the selection is captured first and restored afterwards.
        /// </summary>
        private void RefreshTabsView()
        {
            if (SavedTabsView == null)
            {
                return;
            }

            if (!_deferRefresh)
            {
                TabDefinitionModel selectedTab = SelectedTab;
                try
                {
                    SavedTabsView.Refresh();
                }
                finally
                {
                    RestoreSelectedTab(selectedTab);
                }
            }
        }

        /// <summary>
        /// True when any filter differs from its default; for example, empty text, the default
        /// category and mode Collab gives true.
        /// </summary>
        private bool CanExecuteClearFilterCommand()
        {
            return FilterText.HasValue() ||
                   (SelectedCategoryIndex != DefaultCategoryIndex ||
                    SelectedTabModeIndex != TabModeFilter.All);
        }

        private void ExecuteClearFilterCommand()
        {
            ClearAllFilters();
        }

        /// <summary>
        /// Defers refreshes so resetting the three filters refreshes the view once; with
        /// PersistFilterData set, the cleared values are also stored.
        /// </summary>
        private void ClearAllFilters()
        {
            _deferRefresh = true;
            try
            {
                FilterText = null;
                SelectedCategoryIndex = DefaultCategoryIndex;
                SelectedTabModeIndex = TabModeFilter.All;
            }
            finally
            {
                _deferRefresh = false;
                RefreshTabsView();
            }
        }

        /// <summary>
        /// The category choice only counts as filtering when categories exist; with an empty list,
        /// a non-default index is ignored.
        /// </summary>
        private void UpdateIsFiltering()
        {
            bool newIsFiltering = false;
            if (FilterText.HasValue()) newIsFiltering = true;
            else if (Categories.Count > 0 && SelectedCategoryIndex != DefaultCategoryIndex) newIsFiltering = true;
            else if (SelectedTabModeIndex > 0) newIsFiltering = true;

            IsFiltering = newIsFiltering;
        }

        private bool CanExecuteEditCommand()
        {
            // No selection, or a tab without save permission, disables editing.
            return SelectedTab?.HasSaveTabPermission ?? false;
        }

        private void ExecuteEditCommand()
        {
            _globalWindowManager.ShowTabEditWindow(SelectedTab);
        }

        private bool CanExecuteDeleteCommand()
        {
            return SelectedTab != null;
        }

        private async Task ExecuteDeleteCommand()
        {
            // The selection is captured before the dialog and the awaits, so the confirmed tab is
            // the one deleted even if the selection changes.
            TabDefinitionModel tabDefinition = SelectedTab;
            if (tabDefinition == null)
            {
                return;
            }

            bool? confirmation = _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                PhoenixStrings.DeleteTabConfirmationHeader,
                string.Format(PhoenixStrings.DeleteTabConfirmationDescription, tabDefinition.Name),
                new DialogButtonModel(PhoenixStrings.OkButton),
                new DialogButtonDefaultCancel()));

            // A null result, for example a dialog closed without a choice, is treated as a cancel.
            if (!(confirmation ?? false))
            {
                return;
            }

            try
            {
                await _workspaceManager.DeleteTabDefinitionAndTab(tabDefinition);
                // The reload is started but not awaited, so the command finishes once the deletion
                // itself has completed.
                _workspaceManager.ReloadWorkspacesAndTabsAsync().RunAsync();
            }
            catch (Exception e)
            {
                // Failures are logged at debug level and not shown to the user.
                Log.DebugException(e);
            }
        }

        private bool CanExecuteRefreshCommand()
        {
            // Disabled while LoadingText is set, so a second click cannot start an overlapping
            // reload.
            return LoadingText.IsNullOrEmpty();
        }

        private async Task ExecuteRefreshCommand()
        {
            LoadingText = PhoenixStrings.LoadingText;
            try
            {
                await _workspaceManager.ReloadTabsAsync();
            }
            finally
            {
                // Cleared even if the reload fails, which re-enables the command.
                LoadingText = null;
            }
        }
    }
}
