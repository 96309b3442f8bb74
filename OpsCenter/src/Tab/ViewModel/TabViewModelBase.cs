/*
 * Common base for tab view models. It manages the tab's loading life cycle, its current tab-mode
 * view model and the opening of data sources or plugins into tab windows. LoadTabAsync and
 * ReloadTabAsync share one TaskCompletionSource exposed as LoadingTask, plus the IsFinishedLoading
 * flag. TabWindowClosed cancels an in-progress load through the token source that LoadTabAsync
 * creates. The Open helpers look up the owning TabWindowViewModel through the workspace manager
 * and call AddTab on its TabCVM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab.Capabilities;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces.Custom;
using GongSolutions.Wpf.DragDrop;
using Dranetia.Phoenix.UI.Tab.Capabilities;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.ViewModel
{
    public abstract class TabViewModelBase : SeViewModelBase, ICustomTabControlViewModel
    {
        /// <summary>
        /// Gives access to the window manager, login, workspace, shutdown and messenger services
        /// used below.
        /// </summary>
        protected readonly TabEnvironment _tabEnvironment;

        private bool _isFinishedLoading;
        private CancellationTokenSource _loadingCancellationTokenSource;
        private CancellationToken _loadingToken;
        private ITabDefinitionModel _savedDefinition;
        /// <summary>
        /// Created up front, so LoadingTask can be awaited before any load has started.
        /// </summary>
        private TaskCompletionSource<Unit> _loadingTaskCompletionSource = new TaskCompletionSource<Unit>();
        private TabModeViewModel _tabModeViewModel;

        /// <summary>
        /// Properly updates and notifies the view when the associated TabMode is changed.
        /// </summary>
        public TabModeViewModel TabModeViewModel
        {
            get { return _tabModeViewModel; }
            protected set
            {
                // The old value is captured before Set replaces it, so it can be cleaned up
                // afterwards.
                var old = _tabModeViewModel;
                if (Set(ref _tabModeViewModel, value))
                {
                    // Cleanup runs only when the value actually changed and the old model isn't
                    // already cleaned up, so it is never called twice on one instance.
                    if (old != null && !old.IsCleanedUp)
                    {
                        old.Cleanup();
                    }

                    OnTabModeViewModelChanged();
                }
            }
        }
        
        protected virtual void OnTabModeViewModelChanged() { }

        public abstract string DisplayName { get; }
        public abstract ITabDefinitionModel TabDefinition { get; set; }
        public abstract bool HasSelectedCell { get; }
        protected abstract TabCapabilities InitializeCapabilities();
        protected abstract Task LoadTabAsyncInternal(CancellationToken cancellationToken);
        protected abstract Task ReloadTabAsyncInternal();


        protected TabViewModelBase(TabEnvironment tabEnvironment, ViewModelContext viewModelContext = null)
            : base(null, viewModelContext)
        {
            _tabEnvironment = tabEnvironment;
            // This runs inside the base constructor, before any derived constructor body.
            // InitializeCapabilities therefore can't rely on fields that a derived constructor
            // sets.
            Capabilities = InitializeCapabilities();
            TabCloseCommand = new RelayCommand(ExecuteTabCloseCommand);
        }

        public abstract Task UnloadTabAsync();
        public abstract void OpenItems(List<IDataSourceStartInfo> items, bool isSelected = false);
        public abstract void OpenPlugin(IPluginStartInfo plugin, bool isSelected = false);
        public abstract void OnSaved();
        public abstract void SavedDefinitionChanged();
        public abstract CellLayout GetCellLayout();
        public abstract void ChangeLayout(LayoutType layoutType);    
        public abstract void HandleKeyStroke(Key escape);    
        public abstract bool DoesCurrentLayoutMatch(LayoutType layoutType); 

        public virtual bool HasPlugin { get; set; }
        public virtual bool HasAudio { get; }
        /// <summary>
        /// Capabilities that this tab supports.
        /// These should be the capabilities that the tab supports and not what is
        /// the current state of the tab.
        /// The view should handle showing/hiding buttons based on the current state of the tab.
        /// Capabilities do not dictate the active state of a button, but dictates if the
        /// button is visible or not.
        /// This should be set only in the derived constructor.
        /// </summary>
        public TabCapabilities Capabilities { get; }

        /// <summary>
        /// Return whether the application is in Shared Display mode.
        /// </summary>
        public bool IsSharedDisplayMode { get { return _tabEnvironment.GlobalWindowManager.IsSharedDisplayMode; } }

        public bool ShouldHideTitleBar
        {
            get
            {
                // A missing setting counts as "show", so the bar is hidden only when
                // SharedModeShowTitleBar is explicitly false.
                return !(_tabEnvironment.LoginManager.ConfigurationModel.SharedModeShowTitleBar ?? true);
            }
        }

        public RelayCommand TabCloseCommand { get; private set; }

        protected TabWindowViewModel GetTabWindowViewModel()
        {
            // Two lookups: first the window record for this tab's definition, then the UI element
            // for that record. The direct cast throws if the element isn't a FrameworkElement.
            var seWindow = _tabEnvironment.WorkspaceManager.GetWindow(TabDefinition.Tab);
            var window = (FrameworkElement)_tabEnvironment.WorkspaceManager.GetWindow(seWindow);

            // Null when the window's DataContext isn't a TabWindowViewModel.
            var windowViewModel = window.DataContext as TabWindowViewModel;            

            return windowViewModel;
        }

        public Guid TabViewModelId { get; set; }

        public bool IsFinishedLoading
        {
            get { return _isFinishedLoading; }
            set
            {
                _isFinishedLoading = value;
                // A notification is raised on every set, even when the value doesn't change.
                NotifyPropertyChanged("IsFinishedLoading");
            }
        }

        public ITabDefinitionModel SavedDefinition
        {
            get { return _savedDefinition; }
            set
            {
                // SavedDefinitionChanged runs only when Set reports an actual change.
                if (Set("SavedDefinition", ref _savedDefinition, value)) 
                    SavedDefinitionChanged();
            }
        }

        /// <summary>
        /// Represents when this ViewModel is finished loading.
        /// This task will be cancelled when the loading is cancelled.
        /// </summary>
        public Task LoadingTask { get { return _loadingTaskCompletionSource.Task; } }

        /// <summary>
        /// Handles initial loading of a tab.
        /// </summary>
        public async Task LoadTabAsync()
        {
            // Each load gets a fresh token source, which TabWindowClosed can cancel while the load
            // is running.
            _loadingCancellationTokenSource = new CancellationTokenSource();
            _loadingToken = _loadingCancellationTokenSource.Token;

            Log.Debug($"\"{DisplayName}\"");
            IsFinishedLoading = false;

            // A pending task is kept, so callers already awaiting LoadingTask are released by this
            // load. A finished task is replaced so it can be awaited again.
            if (HasLoadingTaskFinished())
            {
                _loadingTaskCompletionSource = new TaskCompletionSource<Unit>();
            }

            try
            {
                await LoadTabAsyncInternal(_loadingToken);
            }
            catch (OperationCanceledException)
            {
                Log.Debug("Tab loading cancelled.");
                // On cancellation the view model cleans itself up, and the exception isn't passed
                // to the caller. Other exceptions still propagate after the finally block.
                Cleanup();
            }
            finally
            {
                // Disposed once the load ends. A later TabWindowClosed then hits
                // ObjectDisposedException and takes its catch path.
                _loadingCancellationTokenSource.Dispose();

                IsFinishedLoading = true;
                // LoadingTask completes with a result on success, cancellation and failure alike.
                // TrySetResult does nothing if the task is already complete.
                _loadingTaskCompletionSource.TrySetResult(Unit.Default);
                _tabEnvironment.Messenger.Send(new UpdateMonitorsLayoutMessage());
            }
        }

        /// <summary>
        /// Handles reload of a tab.
        /// </summary>
        public async Task ReloadTabAsync()
        {
            Log.Debug($"{DisplayName}");
            IsFinishedLoading = false;

            if (HasLoadingTaskFinished())
            {
                _loadingTaskCompletionSource = new TaskCompletionSource<Unit>();
            }

            try
            {
                // A reload takes no cancellation token, so TabWindowClosed can't stop it.
                await ReloadTabAsyncInternal();
            }
            finally
            {
                IsFinishedLoading = true;
                _loadingTaskCompletionSource.TrySetResult(Unit.Default);
                // The mode view model is told about the reload even if the reload threw.
                TabModeViewModel?.OnTabReloaded();
            }
        }

        /// <summary>
        /// Call to do any cleanup needed when the tabs Window is closed.
        /// </summary>
        public void TabWindowClosed()
        {
            try
            {
                // The source is cancelled only if a load has created one and it isn't already
                // cancelled.
                if (_loadingCancellationTokenSource != null && !_loadingCancellationTokenSource.IsCancellationRequested)
                {
                    _loadingCancellationTokenSource.Cancel();
                }
            }
            catch (ObjectDisposedException)
            {
                Log.Debug("Tab closed more than once.");
            }
        }

        private void ExecuteTabCloseCommand()
        {
            // The workspace is marked dirty before the close request, because closing a tab
            // changes the saved layout.
            _tabEnvironment.Messenger.Send(new ActiveWorkspaceIsDirtyMessage());
            Log.Debug($"{DisplayName}");
            _tabEnvironment.ShutdownManager.RequestClose(this);
        }

        private bool HasLoadingTaskFinished()
        {
            var task = _loadingTaskCompletionSource.Task;
            // Reports whether the loading task is canceled or completed, which decides whether the
            // load methods create a new TaskCompletionSource.
            return task.IsCanceled || task.IsCompleted || task.IsCanceled;
        }

        protected void OpenItemsInternal(List<IDataSourceStartInfo> launchContents, bool isSelected, ISerCellGridDefinition newTabLayout)
        {
            // An empty or null list opens nothing and skips the window lookup.
            if (launchContents == null || launchContents.Count == 0)
                return;

            var _tabWindowViewModel = GetTabWindowViewModel();

            int maxNumTiles = newTabLayout.Cells.Count;
            int numDataSources = launchContents.Count;
            // Example: 7 sources and a 4-cell layout give mod 3 and numRows 1. AddTab is called
            // once for a group of 3 and once for a full row of 4.
            int mod = numDataSources % maxNumTiles;


            // This reverses the caller's list in place, and the RemoveAll below also changes that
            // same list.
            launchContents.Reverse();

            // The leftover ones that the row cannot divide..
            if (mod > 0)
            {
                var leftOverSources = launchContents.Take(mod);
                _tabWindowViewModel.TabCVM.AddTab(leftOverSources, newTabLayout, isSelected);
                launchContents.RemoveAll(dataSourceVm => leftOverSources.Contains(dataSourceVm));
            }

            // The ones the row CAN divide evenly..
            int numRows = numDataSources / maxNumTiles;
            for (int rowNum = 0; rowNum < numRows; rowNum++)
            {
                // Row n takes the items at positions n*maxNumTiles to n*maxNumTiles+maxNumTiles-1
                // of the list that remains after the leftovers are removed.
                var rowContents = launchContents.Skip(rowNum * maxNumTiles).Take(maxNumTiles);
                _tabWindowViewModel.TabCVM.AddTab(rowContents, newTabLayout, isSelected);
            }
        }

        protected void OpenPluginInternal(IPluginStartInfo plugin, bool isSelected, ISerCellGridDefinition newTabLayout)
        {
            // A null plugin is ignored, and no window lookup happens.
            if (plugin == null)
            {
                return;
            }

            var tabWindowViewModel = GetTabWindowViewModel();
            // Unlike OpenItemsInternal, a plugin is always opened as a single AddTab with the
            // given layout.
            tabWindowViewModel.TabCVM.AddTab(plugin, newTabLayout, isSelected);
        }

    }
}
