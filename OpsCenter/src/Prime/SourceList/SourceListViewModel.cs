/*
 * Runs a WPF source list of data sources: it loads them from the repository in pages, filters and
 * sorts them through a ListCollectionView, and mirrors the filtered set into a folder tree built
 * from the repository's folder tags. Filter state lives in the site, status, recording, streaming,
 * on-screen, type, storage, text and tag properties. Each change runs FilterCollection, which
 * refreshes the view, updates the selection text, persists the current filter and rebuilds the
 * tree. While _deferRefresh is true, batched filter changes skip that work until one final
 * FilterCollection. Messenger messages drive login, logoff, reloads and per-source state updates.
 * Grid and tree selections feed the context menu, relay items, double-click launch and drag-out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GongSolutions.Wpf.DragDrop;
using Unity;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Phoenix.UI.Cell.CellContextMenu;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;
using Constants = Dranetia.Phoenix.UI.Util.Constants;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
   /// <summary>
   /// Implements the drag-source contract through CanStartDrag, GetDragObject, GetDragObjectType
   /// and DragCompleted, and exposes RefreshCommand for the refresh contract.
   /// </summary>
   public class SourceListViewModel : SeViewModelBase, IDragSource, IMissionControlRefresh
   {
      private readonly IWorkspaceManager _workspaceManager;
      private readonly ILoginManager _loginManager;
      private readonly IGlobalWindowManager _globalWindowManager;
      private readonly ISendToHelper _sendToHelper;
      private readonly ISavedViewManager _savedViewManager;
      private readonly IDispatcher _dispatcher;
      private readonly ILaunchContentFactory _launchContentFactory;
      private readonly ISecurityManager _securityManager;
      private readonly INavigationManager _navigationManager;
      private readonly IDrareDorManager _drareDorManager;
      private readonly ITreeViewManager _treeViewManager;
      private readonly IHoverContentPanelViewModelFactory _hoverContentPanelViewModelFactory;

      /// <summary>
      /// Set by the logoff message and cleared when the workspace-loaded notification arrives.
      /// While set, tag changes and completed loads return early, so tearing down the filter on
      /// logoff does not start a new load.
      /// </summary>
      private bool _userLoggedOff;
      /// <summary>
      /// Holds the count of streamable sources in the latest grid or tree selection, not the raw
      /// selected count. UpdateSelectionText puts it in the first slot of the selection text.
      /// </summary>
      private int _selectionCount;
      private bool _isExpandCollapseAllInProgress;
      /// <summary>
      /// Last TotalItems reported by a loaded page, or 0 when the page had none. If the load times
      /// out, this value goes into the dialog as the expected total.
      /// </summary>
      private int _lastTotalDataSourceEstimate;

      /// <summary>
      /// Tag-driven reloads in GetDatasourceFromTagsAsync pass their work to this delayer,
      /// constructed with a 100 ms span.
      /// </summary>
      private readonly ActionDelayer _getDatasourceFromTagsDelayer = new ActionDelayer(
         TimeSpan.FromMilliseconds(100), false, true);

      /// <summary>
      /// Connection-change messages pass their full refresh to this delayer, constructed with a 250
      /// ms span.
      /// </summary>
      private readonly ActionDelayer _refreshAllDataDelayer = new ActionDelayer(
         TimeSpan.FromMilliseconds(250), false, true);

      /// <summary>
      /// Tree item expanded and collapsed events pass the tri-state re-check to this delayer,
      /// constructed with a 250 ms span.
      /// </summary>
      private readonly ActionDelayer _checkTreeViewExpandedStateDelayer = new ActionDelayer(
         TimeSpan.FromMilliseconds(250), false, true);

      private string _loadingText;
      private string _selectionText;
      private ObservableCollection<ISerDataSource> _dataSources;
      private ISerDataSource _selectedItem;
      private ListCollectionView _dataView;
      /// <summary>
      /// Starts true, so FilterCollection does nothing until the first load completes, fails, or
      /// InitCurrentFilter or a clear resets it. Code that sets several filter properties sets it
      /// to true first, so each setter's FilterCollection is skipped, then sets it to false and
      /// filters once.
      /// </summary>
      private bool _deferRefresh = true;
      private IEnumerable<CollapsedOCCTagsModel> _tags;
      private readonly ObservableCollection<object> _selectedTags;

      private bool _isDropTarget;
      private bool _showOpenCameraConfigurationItem;
      private bool _showSendDataSourceItem;
      private bool _showEditDataSourceItem;
      private bool _showTagsItem;
      private bool _showRelaysItem;

      private string _filterText;
      private ObservableCollection<SystemFilterModel> _siteFilterItems;
      private SystemFilterModel _siteFilterItem;
      /// <summary>
      /// These filter fields are indexes into their option lists. 0 means no filter, and 1 and 2
      /// are the entries that OnFilter tests.
      /// </summary>
      private int _statusFilterItem;
      private int _recordingFilterItem;
      private int _streamingFilterItem;
      private int _onScreenFilterItem;
      private int _typeFilterItem;
      private int _onboardStorageFilterItem;
      private int _savedFilterItem;
      /// <summary>
      /// Three states for the expand/collapse-all toggle: true means all checked folders are
      /// expanded, false means none are, and null means a mix.
      /// </summary>
      private bool? _isFolderViewExpanded = false;

      private bool _showNoTagsPanel;
      private bool _autoCloseDataSourceDetailPanel;

      /// <summary>
      /// Holds the subscription for the paged load in progress. CancelCurrentDataSourceLoad
      /// disposes it and sets it to null. RefreshAllSourceListDataAsync reads that null as a sign
      /// that the load was cancelled.
      /// </summary>
      private IDisposable _dataSourceLoadSubscription = Disposable.Empty;
      /// <summary>
      /// Holds both on-screen subscriptions so that Cleanup can dispose them together.
      /// </summary>
      private readonly CompositeDisposable _videoLoadUnloadSubscription = new CompositeDisposable();

      private ObservableCollection<TreeNodeModel> _selectedTreeViewItems = new ObservableCollection<TreeNodeModel>();
      private ObservableCollection<TreeNodeModel> _dataSourceTreeViewCollection = new ObservableCollection<TreeNodeModel>();

      public SourceListViewModel(IWorkspaceManager workspaceManager,
                                IGlobalWindowManager globalWindowManager, 
                                ISendToHelper sendToHelper, 
                                ISavedViewManager savedViewManager,
                                ILoginManager loginManager,
                                IDispatcher dispatcher,
                                ILaunchContentFactory launchContentFactory,
                                ISecurityManager securityManager,
                                INavigationManager navigationManager,
                                IDrareDorManager drareDorManager,
                                ITreeViewManager treeViewManager,
                                IHoverContentPanelViewModelFactory hoverContentPanelViewModelFactory)
      {
         _workspaceManager = workspaceManager;
         _globalWindowManager = globalWindowManager;
         _sendToHelper = sendToHelper;
         _savedViewManager = savedViewManager;
         _loginManager = loginManager;
         _dispatcher = dispatcher;
         _launchContentFactory = launchContentFactory;
         _securityManager = securityManager;
         _navigationManager = navigationManager;
         _drareDorManager = drareDorManager;
         _treeViewManager = treeViewManager;
         _hoverContentPanelViewModelFactory = hoverContentPanelViewModelFactory;

         // DataSources is the only backing list of the DataView. Loaders clear and refill this
         // same instance and never replace it, so the default view stays bound to it.
         _dataSources = new SynchronizedObservableCollection<ISerDataSource>();

         // The view model listens to its own property changes. This keeps the selectable state of
         // the saved-filter entries current whenever a filter property changes.
         PropertyChanged += SourceList_PropertyChanged;

         _selectedTags = new ObservableCollection<object>();
         // Any add, remove or clear of SelectedTags schedules a tag-based reload through
         // SelectedTagsChanged.
         _selectedTags.CollectionChanged += SelectedTagsChanged;

         RefreshSourceListCommand = new RelayCommand(ExecuteRefreshSourceListCommand);
         ClearFilterCommand = new RelayCommand(ExecuteClearFilterCommand);
         SelectionChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SavedFilter_SelectionChanged);
         SourceListPreviewMouseDblClkCommand = new RelayCommand<MouseEventArgs>(SourceList_MouseDblClk);
         SourceListSelectionChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SourceList_SelectionChanged);
         SourceListPreviewMouseRightButtonDownCommand = new RelayCommand<MouseButtonEventArgs>(ExecuteSourceListPreviewMouseRightButtonDown);
         SourceTreeViewPreviewMouseRightButtonDown = new RelayCommand<MouseButtonEventArgs>(SourceTreeViewSelectedItemChanged);
         SourceTreeViewPreviewMouseLeftButtonDown = new RelayCommand<MouseButtonEventArgs>(ExecuteSourceTreeViewPreviewMouseLeftButtonDown);
         CenterOnMapCommand = new RelayCommand<object>(ExecuteCenterOnMapCommand);
         OpenCameraConfigurationCommand = new RelayCommand<object>(ExecuteOpenCameraConfigurationCommand);
         SendDataSourceCommand = new RelayCommand<object>(ExecuteSendDataSourceCommand);
         EditDataSourceCommand = new RelayCommand<object>(ExecuteEditDataSourceCommand);
         ShowTagsCommand = new RelayCommand<object>(ExecuteShowTagsCommand);
         ContextMenuOpeningCommand = new RelayCommand(ExecuteContextMenuOpeningCommand);
         OpenDrareDorCommand = new RelayCommand<object>(ExecuteOpenDrareDorCommand, CanExecuteOpenDrareDorCommand);
         ToggleDataSourceViewCommand = new RelayCommand(ExecuteToggleDataSourceViewCommand);
         ManageFolderTagsCommand = new RelayCommand(ExecuteManageFolderTagsCommand);
         ToggleExpandCollapseAllCommand = new RelayCommand(ExecuteToggleExpandCollapseAllCommand, CanExecuteToggleExpandCollapseAllCommand);
         TreeViewItemExpandedCommand = new RelayCommand<EventArgs>(ExecuteTreeViewItemExpandedCommand);
         TreeViewItemCollapsedCommand = new RelayCommand<EventArgs>(ExecuteTreeViewItemCollapsedCommand);

         SourceListDropCommand = new RelayCommand<DragEventArgs>(SourceList_Drop);
         SourceListDragEnterCommand = new RelayCommand<DragEventArgs>(SourceList_DragEnter);
         SourceListDragLeaveCommand = new RelayCommand<DragEventArgs>(SourceList_DragLeave);

         LoadingText = null;
         
         // Each registration is removed in Cleanup by Messenger.Default.Unregister(this).
         Messenger.Default.Register<NotificationMessage>(this, NotificationMessageReceived);
         Messenger.Default.Register<AlarmStatusMessage>(this, AlarmStatusMessageReceived);
         Messenger.Default.Register<UserLogoffMessage>(this, UserLogoffMessageReceived);
         Messenger.Default.Register<UserLoginMessage>(this, UserLogInMessageReceived);
         Messenger.Default.Register<DataSourceOnlineMessage>(this, DataSourceOnlineMessageReceived);
         Messenger.Default.Register<DataSourceOfflineMessage>(this, DataSourceOfflineMessageReceived);
         Messenger.Default.Register<DataSourceModifiedMessage>(this, DataSourceModifiedMessageReceived);
         Messenger.Default.Register<DataInterfaceRefreshMessage>(this, DataInterfaceRefreshMessageReceived);
         Messenger.Default.Register<DataSourceChangedMessage>(this, DataSourceChangedMessageReceived);
         Messenger.Default.Register<RefreshTagsMessage>(this, RefreshTagsMessageReceived);
         Messenger.Default.Register<SystemConnectionChangedMessage>(this, SystemConnectionChangedMessageReceived);
         Messenger.Default.Register<ConfigurationSavedMessage>(this, ConfigurationSavedMessageReceived);

         // Adding or removing a source on screen can change the on-screen filter result. Both
         // paths go to OnVideoStreamingStatusChanged, which refreshes the view only when that
         // filter is active.
         _videoLoadUnloadSubscription.Add(_workspaceManager.OnScreenDataSourceManager.DataSourcesAddedToScreen
            .Subscribe(OnVideoAdded));
         _videoLoadUnloadSubscription.Add(_workspaceManager.OnScreenDataSourceManager.DataSourcesRemovedFromScreen
            .Subscribe(OnVideoRemoved));

         // The default view is used so that a control bound to DataSources shares this filter and
         // this name sort. The filter is set before any data arrives, so the first items are
         // already filtered.
         DataView = GetCollectionView(DataSources);
         DataView.Filter = OnFilter;
         DataView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

         // Fire-and-forget. The site list fills in while construction returns, and
         // FindSiteModelById hands out a standalone all-sites item until it is ready.
         LoadSystemsAsync().RunAsync();
      }

      /// <summary>
      /// Reverses the constructor: it unhooks the events, unregisters messages, disposes the
      /// on-screen subscriptions and stops any paged load. Setting DataView to null also detaches
      /// its CollectionChanged handler.
      /// </summary>
      public override void Cleanup()
      {
         Log.Debug("Are we getting cleaned up before logoff message sent?");
         PropertyChanged -= SourceList_PropertyChanged;
         _selectedTags.CollectionChanged -= SelectedTagsChanged;
         Messenger.Default.Unregister(this);
         _videoLoadUnloadSubscription.Dispose();

         // Disposing the load subscription stops further page callbacks from reaching DataSources
         // after cleanup.
         CancelCurrentDataSourceLoad();
         _getDatasourceFromTagsDelayer.Dispose();
         _refreshAllDataDelayer.Dispose();

         Tags = null;
         DataView = null;

         base.Cleanup();
      }

      public RelayCommand RefreshSourceListCommand { get; private set; }
      public RelayCommand ClearFilterCommand { get; private set; }
      public RelayCommand<SelectionChangedEventArgs> SelectionChangedCommand { get; private set; }
      public RelayCommand<MouseEventArgs> SourceListPreviewMouseDblClkCommand { get; private set; }
      public RelayCommand<SelectionChangedEventArgs> SourceListSelectionChangedCommand { get; private set; }
      public RelayCommand<MouseButtonEventArgs> SourceListPreviewMouseRightButtonDownCommand { get; private set; }
      public RelayCommand<MouseButtonEventArgs> SourceTreeViewPreviewMouseRightButtonDown { get; private set; }
      public RelayCommand<MouseButtonEventArgs> SourceTreeViewPreviewMouseLeftButtonDown { get; private set; }
      public RelayCommand<object> CenterOnMapCommand { get; private set; }
      public RelayCommand<object> OpenCameraConfigurationCommand { get; private set; }
      public RelayCommand<object> SendDataSourceCommand { get; private set; }
      public RelayCommand<object> ShowTagsCommand { get; private set; }
      public RelayCommand<DragEventArgs> SourceListDropCommand { get; private set; }
      public RelayCommand<DragEventArgs> SourceListDragEnterCommand { get; private set; }
      public RelayCommand<DragEventArgs> SourceListDragLeaveCommand { get; private set; }
      public RelayCommand<object> EditDataSourceCommand { get; private set; }
      public RelayCommand ContextMenuOpeningCommand { get; private set; }
      public RelayCommand<object> OpenDrareDorCommand { get; }
      public ICommand RefreshCommand => RefreshSourceListCommand;
      public RelayCommand ToggleDataSourceViewCommand { get; private set; }
      public RelayCommand ManageFolderTagsCommand { get; private set; }
      public RelayCommand ToggleExpandCollapseAllCommand { get; }
      public RelayCommand<EventArgs> TreeViewItemExpandedCommand { get; }
      public RelayCommand<EventArgs> TreeViewItemCollapsedCommand { get; }

      private ISerSystem SerSystem
      {
         get { return _securityManager.SerSystem; }
      }

      private ISerRepository Repository
      {
         get { return _securityManager.Repository; }
      }

      /// <summary>
      /// Clearing the loading text marks the end of a load phase. The navigation manager is then
      /// told to update the selected cell's data source.
      /// </summary>
      public string LoadingText
      {
         get
         {
            return _loadingText;
         }
         set
         {
            // Set returns true only when the value changes, so assigning null twice notifies the
            // navigation manager only once.
            if (Set(ref _loadingText, value) && _loadingText.IsNullOrEmpty())
            {
               _navigationManager.UpdateSelectedCellSerDataSource(false);
            }
         }
      }

      public string SelectionText
      {
         get { return _selectionText; }
         set
         {
            _selectionText = value;
            NotifyPropertyChanged("SelectionText");
         }
      }

      public ObservableCollection<ISerDataSource> DataSources
      {
         get { return _dataSources; }
         set
         {
            Set(ref _dataSources, value);
         }
      }

      public ISerDataSource SelectedItem
      {
         get { return _selectedItem; }
         set
         {
            _selectedItem = value;
            NotifyPropertyChanged("SelectedItem");
         }
      }

      /// <summary>
      /// The setter moves the CollectionChanged handler from the old view to the new one. Only the
      /// current view can then update the selection text, and a null view stops those updates.
      /// </summary>
      public ListCollectionView DataView
      {
         get { return _dataView; }
         private set
         {
            if (!ReferenceEquals(_dataView, value))
            {
               // The view's CollectionChanged is reached through the INotifyCollectionChanged
               // interface, hence the cast.
               if (_dataView != null)
               {
                  ((INotifyCollectionChanged)_dataView).CollectionChanged -= DataView_CollectionChanged;
               }

               _dataView = value;

               if (_dataView != null)
               {
                  ((INotifyCollectionChanged)_dataView).CollectionChanged += DataView_CollectionChanged;
               }
            }
         }
      }

      public IEnumerable<CollapsedOCCTagsModel> Tags
      {
         get { return _tags; }
         private set
         {
            Set(ref _tags, value);
         }
      }

      public ObservableCollection<object> SelectedTags
      {
         get { return _selectedTags; }
      }

      public bool IsDropTarget
      {
         get { return _isDropTarget; }
         set
         {
            Set(ref _isDropTarget, value);
         }
      }

      /// <summary>
      /// The menu is shown only when there is a grid selection or the folder view is active, and at
      /// least one menu item would be visible. Each item flag setter raises a change for this
      /// property.
      /// </summary>
      public bool ShowContextMenu
      {
         get { return (SelectedItem != null || ShowFolderView) && (ShowCenterOnMapItem || ShowOpenCameraConfigurationItem || ShowSendDataSourceItem || ShowEditDataSourceItem || ShowTagsItem || ShowRelaysItem); }
      }

      public bool ShowCenterOnMapItem
      {
         get { return _workspaceManager.IsMapLoaded; }
      }

      /// <summary>
      /// Each item flag raises its own change and a change for ShowContextMenu, because that
      /// property is computed from the flags.
      /// </summary>
      public bool ShowOpenCameraConfigurationItem
      {
         get { return _showOpenCameraConfigurationItem; }
         set
         {
            _showOpenCameraConfigurationItem = value;

            NotifyPropertyChanged("ShowOpenCameraConfigurationItem");
            NotifyPropertyChanged("ShowContextMenu");
         }
      }

      public bool ShowSendDataSourceItem
      {
         get { return _showSendDataSourceItem; }
         set
         {
            _showSendDataSourceItem = value;

            NotifyPropertyChanged("ShowSendDataSourceItem");
            NotifyPropertyChanged("ShowContextMenu");
         }
      }

      public bool ShowEditDataSourceItem
      {
         get { return _showEditDataSourceItem; }
         set
         {
            _showEditDataSourceItem = value;

            NotifyPropertyChanged("ShowEditDataSourceItem");
            NotifyPropertyChanged("ShowContextMenu");
         }
      }

      public bool ShowTagsItem
      {
         get { return _showTagsItem; }
         set
         {
            _showTagsItem = value;

            NotifyPropertyChanged("ShowTagsItem");
            NotifyPropertyChanged("ShowContextMenu");
         }
      }

      public bool ShowRelaysItem
      {
         get { return _showRelaysItem; }
         set
         {
            Set(ref _showRelaysItem, value);

            NotifyPropertyChanged("ShowContextMenu");
         }
      }

      /// <summary>
      /// Kept in the workspace manager rather than in a field, so the choice of folder view or list
      /// view outlives this view model's events.
      /// </summary>
      public bool ShowFolderView
      {
         get { return _workspaceManager.IsFolderViewSelected; }
         set
         {
            _workspaceManager.IsFolderViewSelected = value;
            NotifyPropertyChanged("ShowFolderView");
         }
      }

      public bool? IsFolderViewExpanded
      {
         get { return _isFolderViewExpanded; }
         set
         {
            _isFolderViewExpanded = value;
            NotifyPropertyChanged("IsFolderViewExpanded");
         }
      }

      /// <summary>
      /// The order of each option list is fixed: OnFilter treats index 1 and index 2 by position.
      /// Reordering these entries changes which sources are hidden.
      /// </summary>
      private ObservableCollection<string> _statusFilterItems = new ObservableCollection<string>
      {
         PhoenixStrings.NoFilter,
         PhoenixStrings.OfflineFilter,
         PhoenixStrings.OnlineFilter
      };

      private ObservableCollection<string> _recordingFilterItems = new ObservableCollection<string>
      {
         PhoenixStrings.NoFilter,
         PhoenixStrings.NotRecordingFilter,
         PhoenixStrings.RecordingFilter
      };

      private ObservableCollection<string> _streamingFilterItems = new ObservableCollection<string>
      {
         PhoenixStrings.NoFilter,
         PhoenixStrings.NotStreamingFilter,
         PhoenixStrings.StreamingFilter
      };

      private ObservableCollection<string> _onScreenFilterItems = new ObservableCollection<string>
      {
         PhoenixStrings.NoFilter,
         PhoenixStrings.NotOnScreenFilter,
         PhoenixStrings.OnScreenFilter
      };

      /// <summary>
      /// The type filter uses literal labels. Index 1 keeps only PTZ sources and index 2 keeps only
      /// non-PTZ ones.
      /// </summary>
      private readonly ObservableCollection<string> _typeFilterItems = new ObservableCollection<string>
      {
         "No Filter",
         "PTZ",
         "Fixed"
      };

      private ObservableCollection<string> _onboardStorageFilterItems = new ObservableCollection<string>
      {
         PhoenixStrings.NoFilter,
         PhoenixStrings.CameraStorageFilter,
         PhoenixStrings.NoCameraStorageFilter
      };


      /// <summary>
      /// Starts with a single current-filter entry. The workspace-loaded notification replaces the
      /// list with the stored filters.
      /// </summary>
      private ObservableCollection<SavedFilterModel> _savedFilterItems = new ObservableCollection<SavedFilterModel>
      {
         new SavedFilterModel(SavedFilterModelType.CurrentFilter)
      };

      /// <summary>
      /// Starts as an empty saved filter. UpdateCurrentFilter writes the live filter state into it,
      /// and it is persisted with the saved filter list.
      /// </summary>
      private SavedFilterModel _currentFilter = new SavedFilterModel(new SerSavedFilter());
      /// <summary>
      /// While the flag is true, the toggle command is disabled and item expand/collapse events
      /// skip the delayed re-check. RaiseCanExecuteChanged runs only on a real change.
      /// </summary>
      public bool IsExpandCollapseAllInProgress
      {
         get { return _isExpandCollapseAllInProgress; }
         set
         {
            if (Set(ref _isExpandCollapseAllInProgress, value))
            {
               ToggleExpandCollapseAllCommand.RaiseCanExecuteChanged();
            }
         }
      }

      public Regex RegExp { get; set; }

      /// <summary>
      /// The text is compiled once into a case-insensitive Regex for OnFilter. An invalid pattern
      /// such as an unmatched bracket leaves RegExp null, and OnFilter then shows no sources unless
      /// the text is one of its match-all patterns.
      /// </summary>
      public string FilterText
      {
         get
         {
            return _filterText;
         }
         set
         {
            if (_filterText == value)
            {
               return;
            }

            _filterText = value;
            try
            {
               RegExp = new Regex(_filterText, RegexOptions.IgnoreCase);
            }
            catch (Exception)
            {
               RegExp = null;
            }
            NotifyPropertyChanged("FilterText");
            FilterCollection();
            ClearFilterCommand.RaiseCanExecuteChanged();
         }
      }

      public ObservableCollection<SystemFilterModel> SiteFilterItems
      {
         get { return _siteFilterItems; }
         set
         {
            Set(ref _siteFilterItems, value);
         }
      }

      /// <summary>
      /// Setting any filter property re-runs FilterCollection, unless _deferRefresh is set.
      /// </summary>
      public SystemFilterModel SiteFilterItem
      {
         get { return _siteFilterItem; }
         set
         {
            Set(ref _siteFilterItem, value);
            FilterCollection();
         }
      }

      public ObservableCollection<string> StatusFilterItems
      {
         get { return _statusFilterItems; }
      }

      public int StatusFilterItem
      {
         get { return _statusFilterItem; }
         set
         {
            Set(ref _statusFilterItem, value);
            FilterCollection();
         }
      }

      public ObservableCollection<string> RecordingFilterItems
      {
         get { return _recordingFilterItems; }
      }

      public int RecordingFilterItem
      {
         get { return _recordingFilterItem; }
         set
         {
            Set(ref _recordingFilterItem, value);
            FilterCollection();
         }
      }

      public ObservableCollection<string> StreamingFilterItems
      {
         get { return _streamingFilterItems; }
      }

      public int StreamingFilterItem
      {
         get { return _streamingFilterItem; }
         set
         {
            Set(ref _streamingFilterItem, value);
            FilterCollection();
         }
      }

      public ObservableCollection<string> OnScreenFilterItems
      {
         get { return _onScreenFilterItems; }
      }

      public int OnScreenFilterItem
      {
         get { return _onScreenFilterItem; }
         set
         {
            Set(ref _onScreenFilterItem, value);
            FilterCollection();
         }
      }

      public ObservableCollection<string> TypeFilterItems
      {
         get { return _typeFilterItems; }
      }

      public int TypeFilterItem
      {
         get { return _typeFilterItem; }
         set
         {
            Set(ref _typeFilterItem, value);
            FilterCollection();
         }
      }

      public ObservableCollection<string> OnboardStorageFilterItems { get { return _onboardStorageFilterItems; } }
      public int OnboardStorageFilterItem
      {
         get { return _onboardStorageFilterItem; }
         set
         {
            Set(ref _onboardStorageFilterItem, value);
            FilterCollection();
         }
      }
      public ObservableCollection<SavedFilterModel> SavedFilterItems
      {
         get { return _savedFilterItems; }
         set
         {
            _savedFilterItems = value;
            NotifyPropertyChanged("SavedFilterItems");
         }
      }

      public SavedFilterModel CurrentFilter
      {
         get { return _currentFilter; }
         set
         {
            _currentFilter = value;
            NotifyPropertyChanged("CurrentFilter");
         }
      }

      /// <summary>
      /// Holds the index into SavedFilterItems. SavedFilter_SelectionChanged always sets it back to
      /// 0 so the combo returns to the current-filter entry.
      /// </summary>
      public int SavedFilterItem
      {
         get { return _savedFilterItem; }
         set
         {
            _savedFilterItem = value;
            NotifyPropertyChanged("SavedFilterItem");
         }
      }

      public bool IsMultiServerModeSelected => _loginManager.ConfigurationModel.UseMultipleSites;

      /// <summary>
      /// Uses an ordinal, case-sensitive comparison with "ADMIN", and a missing user or domain
      /// counts as false.
      /// </summary>
      public bool IsUserLocalAdmin => _loginManager.CurrentUser?.Domain?.Equals("ADMIN") == true;

      /// <summary>
      /// Recomputed on every read from the connection store. SystemConnectionChangedMessageReceived
      /// raises its change.
      /// </summary>
      public bool AnySystemConnected => _securityManager.Repository.ConnectionStore.GetConnectedSites().Any();

      public bool ShowNoTagsPanel
      {
         get { return _showNoTagsPanel; }
         set
         {
            Set(ref _showNoTagsPanel, value);
         }
      }

      public bool AutoCloseDataSourceDetailPanel
      {
         get { return _autoCloseDataSourceDetailPanel; }
         set
         {
            Set(ref _autoCloseDataSourceDetailPanel, value);
         }
      }

      public ObservableCollection<TreeNodeModel> SelectedTreeViewItems
      {
         get { return _selectedTreeViewItems; }
         set
         {
            Set(ref _selectedTreeViewItems, value);
         }
      }

      /// <summary>
      /// Replaces Tags with a new result from TagsProvider and does not merge it with the old one.
      /// </summary>
      private async Task RefreshTags()
      {
         Tags = await new TagsProvider().GetTags(_securityManager);
      }

      /// <summary>
      /// Runs on every change to SelectedTags, including each Clear and AddRange done while filters
      /// are applied in bulk. The delayer handles those calls.
      /// </summary>
      private void SelectedTagsChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         if (_userLoggedOff)
         {
            return;
         }

         GetDatasourceFromTagsAsync(true);
      }

      /// <summary>
      /// CollectionViewSource.GetDefaultView returns the same view instance each time for the same
      /// collection. Calling this again with DataSources hands back the view that already holds the
      /// filter and sort set in the constructor.
      /// </summary>
      public ListCollectionView GetCollectionView(ObservableCollection<ISerDataSource> dataSources)
      {
         // any place we call GetDefaultView the return should be ListCollectionView, so we
         // have to suppress the warning
#pragma warning disable AV1009
         return (ListCollectionView)CollectionViewSource.GetDefaultView(dataSources);
      }

      /// <summary>
      /// With tags selected, the tagged sources are fetched and DataSources is replaced with only
      /// the Video-type results. Without tags, a full paged load starts, and its pages arrive later
      /// through the load subscription. FilterCollection runs straight after either branch when
      /// requested.
      /// </summary>
      private void GetDatasourceFromTagsAsync(bool doFilterCollection)
      {
         _getDatasourceFromTagsDelayer.Execute(async () =>
         {
            if (SelectedTags != null && SelectedTags.Count > 0)
            {
               // The tag values are passed as their ToString text, the same form that
               // SetFilterProperties stores in TagIDs.
               IEnumerable<ISerDataSource> datasources =
                   await Repository.GetAllDataSourcesByTagAsync(SelectedTags.Select(t => t.ToString()).ToList());
               DataSources.Clear();
               DataSources.AddRange(datasources.Where(ds => ds.DataSourceType == Serenity.Interfaces.DataSourceType.Video));
            }
            else
            {
               // Uses the non-refresh query, so the repository's GetAllDataSourcesAsync runs
               // rather than RefreshDataSources.
               LoadDataSources(false);
            }

            if (doFilterCollection)
            {
               FilterCollection();
            }
         });
      }

      private void ExecuteRefreshSourceListCommand()
      {
         RefreshAllSourceListDataAsync(true).RunAsync();
      }

      /// <summary>
      /// Runs on the view's dispatcher because it reads DataView.Count and sets a bound property.
      /// It returns with no text change when either the list or the view is null, as happens after
      /// logoff.
      /// </summary>
      private async Task UpdateSelectionText()
      {
         if (DataSources == null || DataView == null)
         {
            return;
         }

         await DataView.Dispatcher.InvokeAsync(() =>
         {
            int dataSourcesCount = DataSources.Count;
            // The hidden count is the total minus the visible count. For example, 40 sources with
            // 30 visible give 10. If DataView became null before this runs, the null-conditional
            // makes the value 0.
            int filteredCameraCount = (dataSourcesCount - DataView?.Count) ?? 0;
            SelectionText = string.Format(PhoenixStrings.SourceListSelectionInfo,
               _selectionCount, dataSourcesCount, filteredCameraCount, dataSourcesCount);
         });
      }

      /// <summary>
      /// Applies a stored current filter under _deferRefresh so the setters don't filter one by
      /// one. It then lifts the deferral and runs a tag-aware load with filtering. An empty
      /// FilterText leaves the existing text in place. With no stored filter, it starts from a
      /// blank filter and loads without filtering.
      /// </summary>
      private void InitCurrentFilter()
      {
         if (CurrentFilter != null && CurrentFilter.SerSavedFilter != null)
         {
            _deferRefresh = true;
            if (CurrentFilter.FilterText != null && CurrentFilter.FilterText.Length > 0)
            {
               FilterText = CurrentFilter.FilterText;
            }
            SiteFilterItem = FindSiteModelById(CurrentFilter.SiteIdFilter);
            StatusFilterItem = CurrentFilter.StatusFilter;
            RecordingFilterItem = CurrentFilter.RecordingFilter;
            StreamingFilterItem = CurrentFilter.StreamingFilter;
            OnScreenFilterItem = CurrentFilter.OnScreenFilter;
            OnboardStorageFilterItem = CurrentFilter.OnboardStorageFilter;
            TypeFilterItem = CurrentFilter.TypeFilter;

            // The Clear and AddRange here each raise SelectedTagsChanged, and the explicit call
            // below also queues a load. All of these go through the same delayer.
            SelectedTags.Clear();
            if (CurrentFilter.TagIDs != null)
            {
               SelectedTags.AddRange(CurrentFilter.TagIDs);
            }
            _deferRefresh = false;
            GetDatasourceFromTagsAsync(true);
         }
         else
         {
            // Filtering is skipped here, because _deferRefresh remains true until the load
            // finishes and OnAllDataSourcesLoaded runs the view refresh.
            CurrentFilter = new SavedFilterModel(new SerSavedFilter());
            GetDatasourceFromTagsAsync(false);
         }
      }

      /// <summary>
      /// Updates both the server-side and the client-side CurrentFilter.
      /// </summary>
      private void UpdateCurrentFilter()
      {
         // SetFilterProperties regenerates the filter name, so the persisted current filter always
         // carries a name built from its present values.
         SetFilterProperties(CurrentFilter.SerSavedFilter);
         CurrentFilter.FilterText = FilterText ?? string.Empty;
         //persist the current Filter set
         _workspaceManager.SaveFilters(_savedFilterItems.ConvertToSerSavedFilterList(true), CurrentFilter.SerSavedFilter);
      }

      /// <summary>
      /// Resets every filter under _deferRefresh and refills DataSources from the repository's last
      /// request results, so the list shows the unfiltered set again without a new server query.
      /// Then it filters once.
      /// </summary>
      private void ExecuteClearFilterCommand()
      {
         _deferRefresh = true;
         // Setting FilterText to null makes Regex throw, so RegExp ends up null. OnFilter treats
         // an empty text as match-all, so the null RegExp has no effect.
         FilterText = null;
         SiteFilterItem = FindSiteModelById("0");
         StatusFilterItem = 0;
         RecordingFilterItem = 0;
         StreamingFilterItem = 0;
         OnScreenFilterItem = 0;
         OnboardStorageFilterItem = 0;
         TypeFilterItem = 0;
         // When the user is not logged off, clearing the tags also schedules a full paged reload
         // through SelectedTagsChanged. That reload replaces the refill from the last results.
         SelectedTags.Clear();
         DataSources.Clear();
         DataSources.AddRange(Repository.LastDataSourceRequestResults);
         _deferRefresh = false;
         FilterCollection();
      }

      /// <summary>
      /// Modifies an "outside" SerSavedFilter instance.
      /// Note that every time this method is invoked, it overrides the
      /// SerSavedFilter name with the generated name from UpdateFilterName().
      /// </summary>
      /// <param name="newFilter"></param>
      private void SetFilterProperties(ISerSavedFilter newFilter)
      {
         if (SiteFilterItem != null)
         {
            newFilter.SiteIdFilter = SiteFilterItem.Id;
         }
         newFilter.StatusFilter = StatusFilterItem;
         newFilter.RecordingFilter = RecordingFilterItem;
         newFilter.StreamingFilter = StreamingFilterItem;
         newFilter.OnScreenFilter = OnScreenFilterItem;
         newFilter.OnboardStorageFilter = OnboardStorageFilterItem;
         newFilter.TypeFilter = TypeFilterItem;

         // Tag IDs are copied into a new list. When no tags are selected, the existing list is
         // cleared in place rather than replaced, and a null TagIDs stays null.
         if (SelectedTags.Count > 0)
         {
            newFilter.TagIDs = new List<string>(SelectedTags.Select(t => t.ToString()));
         }
         else if (newFilter.TagIDs != null)
         {
            newFilter.TagIDs.Clear();
         }

         //saving a new filter name into the old filter so that we can reference the filter later.
         newFilter.Name = newFilter.GenerateFilterName();
      }

      /// <summary>
      /// Returns false only when every filter is at its default: all sites, every index 0, empty
      /// text and no tags. Any other setting counts as something worth saving. The site is compared
      /// against the all-sites entry that FindSiteModelById returns.
      /// </summary>
      private bool CanSaveFilter()
      {
         if (SiteFilterItem == FindSiteModelById("0") && 
             StatusFilterItem == 0 && 
             TypeFilterItem == 0 &&
             RecordingFilterItem == 0 && 
             StreamingFilterItem == 0 && 
             OnScreenFilterItem == 0 &&
             OnboardStorageFilterItem == 0)
         {
            if (FilterText == null || FilterText.Length == 0)
            {
               if (SelectedTags?.Count == 0)
               {
                  return false;
               }
            }
         }
         return true;
      }

      /// <summary>
      /// Returns true when at least one entry is a real saved filter. A null list or a list of
      /// placeholders gives false.
      /// </summary>
      private bool CanClearSavedFilters()
      {
         if (SavedFilterItems != null)
         {
            if (SavedFilterItems.Any(t => t.Type == SavedFilterModelType.SavedFilter))
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Updates IsSelectable on each entry. Fixed entries are always selectable and None
      /// placeholders never are. The new-filter and clear actions are enabled only when they would
      /// have an effect.
      /// </summary>
      private void SetSelectableSavedFilters()
      {
         foreach (SavedFilterModel item in SavedFilterItems)
         {
            switch (item.Type)
            {
               case SavedFilterModelType.CurrentFilter:
               case SavedFilterModelType.DefaultFilter:
               case SavedFilterModelType.SavedFilter:
                  item.IsSelectable = true;
                  break;
               case SavedFilterModelType.None:
                  item.IsSelectable = false;
                  break;
               case SavedFilterModelType.NewFilter:
                  item.IsSelectable = CanSaveFilter();
                  break;
               case SavedFilterModelType.ClearSavedFilters:
                  item.IsSelectable = CanClearSavedFilters();
                  break;
            }
         }
      }

      /// <summary>
      /// Does nothing when the filters are at their defaults. Otherwise it snapshots the live
      /// filter into a new saved filter and persists the list.
      /// </summary>
      private void SaveNewFilter()
      {
         if (!CanSaveFilter())
         {
            return;
         }

         SerSavedFilter newFilter = new SerSavedFilter();
         if (FilterText != null)
         {
            newFilter.FilterText = FilterText;
         }
         SetFilterProperties(newFilter);
         // The newest saved filter goes right after the default entries. The entry pushed to index
         // MAX_FILTER_COUNT + DEFAULT_FILTER_COUNT is dropped, so the list keeps its length. This
         // relies on the list already holding that many entries before the insert.
         _savedFilterItems.Insert(SavedFilterHelper.DEFAULT_FILTER_COUNT, new SavedFilterModel(newFilter));
         _savedFilterItems.RemoveAt(SavedFilterHelper.MAX_FILTER_COUNT + SavedFilterHelper.DEFAULT_FILTER_COUNT);
         //persist the new Filter set
         _workspaceManager.SaveFilters(_savedFilterItems.ConvertToSerSavedFilterList(true), CurrentFilter.SerSavedFilter);
      }

      /// <summary>
      /// Saved entries are turned into None placeholders instead of being removed, so the list
      /// keeps its slot count for SaveNewFilter's insert-and-trim.
      /// </summary>
      private void ClearSavedFilterSets()
      {
         if (!CanClearSavedFilters())
         {
            return;
         }

         for (int i = 0; i < _savedFilterItems.Count(); i++)
         {
            if (_savedFilterItems[i].Type == SavedFilterModelType.SavedFilter)
            {
               // Replacing an item through the indexer raises a Replace change, and the explicit
               // notification afterwards re-runs SetSelectableSavedFilters through
               // SourceList_PropertyChanged.
               _savedFilterItems[i] = new SavedFilterModel(SavedFilterModelType.None);
            }
         }

         //persist the new Filter set
         _workspaceManager.SaveFilters(_savedFilterItems.ConvertToSerSavedFilterList(true), CurrentFilter.SerSavedFilter);
         NotifyPropertyChanged("SavedFilterItems");
      }

      /// <summary>
      /// Loads the saved filter at index SavedFilterItem into the live filter properties, under one
      /// deferral, then filters once. The caller has already resolved the index, and the filter is
      /// read from the list at that index.
      /// </summary>
      private void ExecuteSelectedFilter()
      {
         _deferRefresh = true;

         // A null FilterText on the saved filter sets the text to null, and an empty text shows
         // all sources.
         ISerSavedFilter newFilter = SavedFilterItems[SavedFilterItem].SerSavedFilter;
         FilterText = newFilter.FilterText;
         SiteFilterItem = FindSiteModelById(newFilter.SiteIdFilter);
         StatusFilterItem = newFilter.StatusFilter;
         RecordingFilterItem = newFilter.RecordingFilter;
         StreamingFilterItem = newFilter.StreamingFilter;
         OnScreenFilterItem = newFilter.OnScreenFilter;
         OnboardStorageFilterItem = newFilter.OnboardStorageFilter;
         TypeFilterItem = newFilter.TypeFilter;

         SelectedTags.Clear();
         if (newFilter.TagIDs != null)
         {
            SelectedTags.AddRange(newFilter.TagIDs);
         }

         _deferRefresh = false;
         FilterCollection();
      }

      /// <summary>
      /// Every filter change ends here. The order is: refresh the view, recount the selection text,
      /// persist the current filter, then rebuild the folder tree from the new view contents. The
      /// two async calls are not awaited.
      /// </summary>
      private void FilterCollection()
      {
         if (DataView != null && !_deferRefresh)
         {
            DataView.Refresh();

            UpdateSelectionText();
            UpdateCurrentFilter();

            LoadTreeList();
         }
      }

      /// <summary>
      /// A source passes only if it is enabled and clears every active filter in turn: site, type,
      /// status, recording, streaming, on-screen, edge storage, then text. It fails as soon as one
      /// check rejects it. Non-source items are rejected.
      /// </summary>
      private bool OnFilter(object item)
      {
         ISerDataSource ds = item as ISerDataSource;
         if (ds == null)
         {
            return false;
         }

         if (!ds.Enabled)
         {
            return false;
         }

         // Site "0" is the all-sites entry and skips this check. An aggregated site keeps
         // aggregated sources whose Member ID equals the site Id. A plain site keeps
         // non-aggregated sources whose SystemId equals the site Id.
         if (SiteFilterItem != null && SiteFilterItem.Id != "0")
         {
            // Check for local/aggregate status
            if (SiteFilterItem.IsAggregated)
            {
               // If the selected SiteFilter item is aggregated, then the datasource has to be a member of the current aggregated site
               if (!ds.IsAggregated || ds.Member?.ID != SiteFilterItem.Id)
               {
                  return false;
               }
            }
            else
            {
               // If the selected SiteFilter item is NOT aggregated, then the datasource must be local to this site
               if (ds.IsAggregated || ds.SystemId != SiteFilterItem.Id)
               {
                  return false;
               }
            }
         }

         // && binds tighter than ||, so this reads as (PTZ-only and not PTZ) or (fixed-only and
         // PTZ).
         if (TypeFilterItem == 1 && !ds.IsPTZ || TypeFilterItem == 2 && ds.IsPTZ)
         {
            return false;
         }

         // Index 1 keeps offline sources by hiding those in the "Online" state, and index 2 does
         // the reverse. A state that is neither string passes both, and the comparison ignores
         // case.
         if ((StatusFilterItem == 1 && string.Compare(ds.State, "Online", StringComparison.OrdinalIgnoreCase) == 0) ||
             (StatusFilterItem == 2 && string.Compare(ds.State, "Offline", StringComparison.OrdinalIgnoreCase) == 0))
         {
            return false;
         }

         if ((RecordingFilterItem == 1 && ds.Recording) || (RecordingFilterItem == 2 && !ds.Recording))
         {
            return false;
         }

         if ((StreamingFilterItem == 1 && ds.Capturing) || (StreamingFilterItem == 2 && !ds.Capturing))
         {
            return false;
         }

         // Asks the on-screen manager for each item during the filter pass, so the result follows
         // the screen state at the last Refresh.
         bool isOnScreen = _workspaceManager.OnScreenDataSourceManager.IsDataSourceOnScreen(ds.ID);
         if (OnScreenFilterItem == 2 && !isOnScreen ||
             OnScreenFilterItem == 1 && isOnScreen)
         {
            return false;
         }

         if (OnboardStorageFilterItem == 1 && !ds.SupportsEdgeStorage ||
            OnboardStorageFilterItem == 2 && ds.SupportsEdgeStorage)
         {
            return false;
         }

         // The empty text and these regex forms match any string, so the regex is skipped for
         // them. For example, ".*" shows every source that has passed the other filters.
         if (string.IsNullOrEmpty(FilterText) ||
             FilterText.Equals("^") ||
             FilterText.Equals("^.") ||
             FilterText.Equals("^.*") ||
             FilterText.Equals(".") ||
             FilterText.Equals(".*"))
         {
            return true;
         }

         // A source matches if the regex hits any of four fields: number, name, embedded device
         // model or IP. A null field is tested as an empty string. For example, "^12" matches
         // number 123 even if the name does not match.
         bool isMatch = false;

         try
         {
            if (RegExp != null)
            {
               isMatch = RegExp.IsMatch(ds?.Number?.ToString() ?? "") ||
                         RegExp.IsMatch(ds?.Name ?? "") ||
                         RegExp.IsMatch(ds?.EmbeddedDevice?.Model ?? "") ||
                         RegExp.IsMatch(ds?.IP ?? "");
            }
         }
         catch (Exception)
         {
            isMatch = false;
         }

         return isMatch;
      }

      /// <summary>
      /// Negative indexes are clamped to 0. The chosen entry's type selects save, apply or clear.
      /// Other types, such as the current-filter entry, do nothing.
      /// </summary>
      private void SavedFilter_SelectionChanged(SelectionChangedEventArgs e)
      {
         if (SavedFilterItem <= 0)
         {
            SavedFilterItem = 0;
         }

         SavedFilterModel savedFilter;

         // Without added items in the event, the entry at the current index is used, which also
         // covers a call with null arguments.
         if (e == null || e.AddedItems == null || e.AddedItems.Count == 0)
         {
            savedFilter = SavedFilterItems[SavedFilterItem];
         }
         else
         {
            savedFilter = (SavedFilterModel)e.AddedItems[0];
         }

         if (savedFilter == null)
         {
            return;
         }

         if (savedFilter.Type == SavedFilterModelType.NewFilter)
         {
            SaveNewFilter();
         }
         else if (savedFilter.Type == SavedFilterModelType.SavedFilter)
         {
            ExecuteSelectedFilter();
         }
         else if (savedFilter.Type == SavedFilterModelType.ClearSavedFilters)
         {
            ClearSavedFilterSets();
         }

         // Going back to index 0 makes the combo show the current-filter entry again after each
         // action, so choosing the same action twice raises the selection change both times.
         if (SavedFilterItem != 0)
         {
            SavedFilterItem = 0;
         }
      }

      /// <summary>
      /// Only the workspace-loaded notification is handled. It re-attaches the view, reloads tags
      /// and saved filters, and can restore the last used filter. Then InitCurrentFilter starts the
      /// first load.
      /// </summary>
      private void NotificationMessageReceived(NotificationMessage notificationMessage)
      {
         if (notificationMessage == null)
         {
            return;
         }

         if (notificationMessage.Notification == Dranetia.Phoenix.UI.Util.Constants.WorkspaceManagerLoadedMessage)
         {
            _userLoggedOff = false;
            // Restores the view that logoff set to null. It is the same default view as before,
            // and it still carries its filter and sort.
            DataView = GetCollectionView(DataSources);
            RefreshTags().RunAsync();

            // The last used filter replaces the current one only when the user setting asks for
            // it. Otherwise the current filter from the previous session in this instance stays.
            SavedFilterItems = SavedFilterHelper.LoadFilters(_workspaceManager.SavedFilters, true, true).ToObservableCollection();
            if (Properties.Settings.Default.LoadLastUsedFilterOnLogin)
            {
               CurrentFilter = new SavedFilterModel(_workspaceManager.CurrentFilter);
            }

            // When loading returned no entries, the list is loaded once more and the result is
            // persisted, so stored data exists for later sessions.
            if (_savedFilterItems.Count == 0)
            {
               SavedFilterItems = SavedFilterHelper.LoadFilters(_workspaceManager.SavedFilters, true, true).ToObservableCollection();
               _workspaceManager.SaveFilters(_savedFilterItems.ConvertToSerSavedFilterList(true), CurrentFilter?.SerSavedFilter);
            }

            InitCurrentFilter();

            // The loading text for a non-admin user is set here, before any page arrives. An admin
            // user gets it only when a refresh starts.
            if (!IsUserLocalAdmin)
            {
               LoadingText = PhoenixStrings.SourceListDefaultLoadingInfo;
            }

            NotifyPropertyChanged("IsUserLocalAdmin");
            NotifyPropertyChanged("ShowFolderView");
         }
      }

      /// <summary>
      /// Performs a linear search of the current list by ID. Any exception thrown while enumerating
      /// is logged and treated as not found, just like an empty or missing list.
      /// </summary>
      private ISerDataSource FindDataSourceByID(string dataSourceId)
      {
         var dsList = DataSources;
         if (dsList != null && dsList.Count > 0)
         {
            try
            {
               return dsList.FirstOrDefault(ds => String.Equals(ds?.ID, dataSourceId));
            }
            catch (Exception ex)
            {
               Log.DebugException(ex);
            }
         }

         return null;
      }

      /// <summary>
      /// Only the first alarm in the message decides the state. An online or offline situation type
      /// sets the source's State, and other types leave it as it is. The alarm status is refreshed
      /// whenever the source is found.
      /// </summary>
      private void AlarmStatusMessageReceived(AlarmStatusMessage msg)
      {
         ISerDataSource dataSource = FindDataSourceByID(msg.DataSourceID);
         if (dataSource != null)
         {
            if (msg.Alarms != null && msg.Alarms.Count > 0)
            {
               // The comparison is exact and ordinal, so the situation type must equal this text
               // in its case.
               if (String.Equals(msg.Alarms[0].SituationType, "system/device_online"))
               {
                  dataSource.State = "Online";
               }
               else if (String.Equals(msg.Alarms[0].SituationType, "system/device_offline"))
               {
                  dataSource.State = "Offline";
               }
               // The state moves the source in or out of the status filter.
               if (StatusFilterItem > 0)
               {
                  RefreshDataViewFilter();
               }
            }

            dataSource.RefreshAlarmStatus();
         }
      }

      /// <summary>
      /// Online and offline messages only change the source's State. The view is refreshed only
      /// when the status filter is active, since only that filter reads State.
      /// </summary>
      private void DataSourceOnlineMessageReceived(DataSourceOnlineMessage msg)
      {
         ISerDataSource dataSource = FindDataSourceByID(msg.DataSourceID);

         if (dataSource != null)
         {
            dataSource.State = "Online";
            // The state moves the source in or out of the status filter.
            if (StatusFilterItem > 0)
            {
               RefreshDataViewFilter();
            }
         }
      }
      private void DataSourceOfflineMessageReceived(DataSourceOfflineMessage msg)
      {
         ISerDataSource dataSource = FindDataSourceByID(msg.DataSourceID);

         if (dataSource != null)
         {
            dataSource.State = "Offline";
            // The state moves the source in or out of the status filter.
            if (StatusFilterItem > 0)
            {
               RefreshDataViewFilter();
            }
         }
      }

      /// <summary>
      /// Updates only the fields that the message marks as changed. Sources not found in the
      /// current list are skipped.
      /// </summary>
      private void DataSourceModifiedMessageReceived(DataSourceModifiedMessage msg)
      {
         if (msg == null)
         {
            return;
         }

         ISerDataSource dataSource = FindDataSourceByID(msg.DataSourceID);

         if (dataSource != null)
         {
            if (msg.HasNameChanged)
            {
               dataSource.Name = msg.DataSourceName;
            }

            if (msg.HasNumberChanged)
            {
               dataSource.Number = msg.DataSourceNumber;
            }
         }
      }

      /// <summary>
      /// The order matters here. The logoff flag is set first and the view is detached second, so
      /// clearing the filter neither queues a tag reload nor refreshes a view.
      /// </summary>
      private void UserLogoffMessageReceived(UserLogoffMessage msg)
      {
         // SelectedTagsChanged returns early while this flag is set.
         _userLoggedOff = true;
         DataView = null;
         ExecuteClearFilterCommand();
         SelectionText = "";
         Log.Debug("Are we getting cleaned up before logoff message sent?");
      }

      /// <summary>
      /// The option lists are rebuilt from PhoenixStrings and change notifications are raised, so
      /// the combo boxes rebind to lists holding the current string values. The selected indexes
      /// are kept.
      /// </summary>
      private void UserLogInMessageReceived(UserLoginMessage obj)
      {
         FilterText = null;

         _statusFilterItems = new ObservableCollection<string>
         {
            PhoenixStrings.NoFilter,
            PhoenixStrings.OfflineFilter,
            PhoenixStrings.OnlineFilter
         };

         NotifyPropertyChanged("StatusFilterItems");

         _recordingFilterItems = new ObservableCollection<string>
         {
            PhoenixStrings.NoFilter,
            PhoenixStrings.NotRecordingFilter,
            PhoenixStrings.RecordingFilter
         };

         NotifyPropertyChanged("RecordingFilterItems");

         _streamingFilterItems = new ObservableCollection<string>
         {
            PhoenixStrings.NoFilter,
            PhoenixStrings.NotStreamingFilter,
            PhoenixStrings.StreamingFilter
         };

         NotifyPropertyChanged("StreamingFilterItems");

         _onScreenFilterItems = new ObservableCollection<string>
         {
            PhoenixStrings.NoFilter,
            PhoenixStrings.NotOnScreenFilter,
            PhoenixStrings.OnScreenFilter
         };

         NotifyPropertyChanged("OnScreenFilterItems");

         _onboardStorageFilterItems = new ObservableCollection<string>
         {
            PhoenixStrings.NoFilter,
            PhoenixStrings.CameraStorageFilter,
            PhoenixStrings.NoCameraStorageFilter
         };

         NotifyPropertyChanged("OnboardStorageFilterItems");
         NotifyPropertyChanged("ShowFolderView");
      }

      /// <summary>
      /// Clears the list and cancels any earlier paged load before subscribing again. Pages from an
      /// old query can't then mix with the new one.
      /// </summary>
      private void LoadDataSources(bool refresh)
      {
         DataSources.Clear();
         CancelCurrentDataSourceLoad();

         var dataSourcesQuery = GetLoadDataSourcesQuery(refresh);

         // Page, error and completion callbacks are marshalled to the UI dispatcher, because they
         // change a bound collection and bound properties.
         _dataSourceLoadSubscription = dataSourcesQuery.Observable.ObserveOn(_dispatcher.UnderlyingDispatcher, DispatcherPriority.Normal)
            .Subscribe(OnNextDataSourcePageLoaded, OnDataSourceLoadError, OnAllDataSourcesLoaded);
      }

      public ObservableCollection<TreeNodeModel> DataSourceTreeViewCollection
      {
         get { return _dataSourceTreeViewCollection; }
         set
         {
            Set(ref _dataSourceTreeViewCollection, value);
         }
      }

      /// <summary>
      /// Rebuilds the folder tree from the connected systems, the repository's folder tags and the
      /// sources that the view currently shows. The result is shared with the workspace manager.
      /// With no folder tags, the tree stays empty.
      /// </summary>
      private async Task LoadTreeList()
      {
         bool isCurrentFilterEmpty = CurrentFilter.IsEmptyFilter();
         var systems = Repository.ConnectionStore.GetConnectedSystems();
         var folderTags = await Repository.GetAllFolderTags();
         DataSourceTreeViewCollection.Clear();

         if (folderTags != null && folderTags.Count > 0)
         {
            IDictionary<string, FolderTagState> folderState = null;
            if (_workspaceManager.SavedFolderTagState != null && _workspaceManager.SavedFolderTagState.Count > 0)
            {
               folderState = _workspaceManager.SavedFolderTagState;
            }

            // Only sources that pass the current filter go into the tree. Any saved
            // expanded/collapsed state is passed along, and an empty saved state is passed as
            // null.
            List<TreeNodeModel> items = _treeViewManager.TreeViewBuilder.BuildTreeView(systems, folderTags, DataView.Cast<ISerDataSource>().ToList(), savedFolderTagState: folderState).ToList();

            // In single-server mode the one system root is dropped and its children become the top
            // level. For example, one root holding three folders gives three top-level items.
            if (!IsMultiServerModeSelected && items.Count > 0)
            {
               items = items[0].Children.ToList();
            }

            foreach (var t in items)
            {
               DataSourceTreeViewCollection.Add(t);
            }
         }

         // The no-tags panel shows only when folder tags loaded and the list is empty. A null
         // result leaves it hidden.
         ShowNoTagsPanel = folderTags != null && folderTags.Count <= 0;
         _workspaceManager.DataSourceTreeViewCollection = DataSourceTreeViewCollection;
         NotifyPropertyChanged("DataSourceTreeViewCollection");
      }

      /// <summary>
      /// Only expandable nodes with children take part in the tri-state check, so leaf folders
      /// don't affect the toggle.
      /// </summary>
      private bool ShouldCheckForIsExpandedState(TreeNodeModel node)
      {
         return node.IsExpandable && node.Children.Count > 0;
      }

      /// <summary>
      /// Computes IsFolderViewExpanded. It first checks the top level, where one expanded and one
      /// collapsed node already give null. Then it walks each checked folder tree, returns null on
      /// the first mix, and otherwise returns false or true.
      /// </summary>
      private void CheckTreeViewIsExpandedState()
      {
         var expandedItemsCount = DataSourceTreeViewCollection.Count(d =>
            ShouldCheckForIsExpandedState(d) && d.IsExpanded);

         var collapsedItemsCount = DataSourceTreeViewCollection.Count(d =>
            ShouldCheckForIsExpandedState(d) && !d.IsExpanded);

         // A quick pass over the top level. If any top-level mix is found, deeper levels are not
         // visited.
         if (expandedItemsCount > 0 && collapsedItemsCount > 0)
         {
            IsFolderViewExpanded = null;
            return;
         }

         expandedItemsCount = 0;
         collapsedItemsCount = 0;

         // The counters restart because the walk below counts the top-level nodes again as part of
         // each subtree.
         foreach (var folderNode in DataSourceTreeViewCollection.Where(n => ShouldCheckForIsExpandedState(n)))
         {
            CheckIsExpandedState(folderNode, ref expandedItemsCount, ref collapsedItemsCount);
            if (expandedItemsCount > 0 && collapsedItemsCount > 0)
            {
               IsFolderViewExpanded = null;
               return;
            }
         }

         // No expanded folder was found, so the result is false. This includes a tree with no
         // checked nodes at all.
         if (expandedItemsCount == 0)
         {
            IsFolderViewExpanded = false;
            return;
         }

         if (collapsedItemsCount == 0)
         {
            IsFolderViewExpanded = true;
         }
      }

      /// <summary>
      /// Counts this node, then each checked child, and recurses into a child that has children.
      /// Some nodes are counted more than once, but only whether each counter is non-zero decides
      /// the result. It stops at the first mix.
      /// </summary>
      private void CheckIsExpandedState(TreeNodeModel model, ref int expandedItemsCount,
         ref int collapsedItemsCount)
      {
         if (!model.IsExpandable)
         {
            return;
         }

         if (model.IsExpanded)
         {
            expandedItemsCount++;
         }
         else
         {
            collapsedItemsCount++;
         }

         if (expandedItemsCount > 0 && collapsedItemsCount > 0)
         {
            IsFolderViewExpanded = null;
            return;
         }

         // Children are filtered by the same rule as the top level, so leaf folders are skipped at
         // every depth.
         foreach (var folderNode in model.Children.Where(n => ShouldCheckForIsExpandedState(n)))
         {
            if (folderNode.IsExpanded)
            {
               expandedItemsCount++;
            }
            else
            {
               collapsedItemsCount++;
            }

            if (expandedItemsCount > 0 && collapsedItemsCount > 0)
            {
               IsFolderViewExpanded = null;
               return;
            }

            if (folderNode.Children != null && folderNode.Children.Any())
            {
               CheckIsExpandedState(folderNode, ref expandedItemsCount, ref collapsedItemsCount);
            }
         }
      }

      /// <summary>
      /// Opens the tags window on its folder-tags tab, index 2, with no sources pre-selected.
      /// </summary>
      private void ExecuteManageFolderTagsCommand()
      {
         FolderTagsViewModel folderTagsViewModel = ViewModelLocator.Container.Resolve<FolderTagsViewModel>();
         TagsWindowViewModel tagsWindowViewModel = new TagsWindowViewModel(null, _securityManager, _globalWindowManager, folderTagsViewModel)
         {
            SelectedTabIndex = 2
         };
         _globalWindowManager.ShowTagsWindow(tagsWindowViewModel);
      }

      private bool CanExecuteToggleExpandCollapseAllCommand()
      {
         return !IsExpandCollapseAllInProgress;
      }

      /// <summary>
      /// A mixed or fully expanded tree collapses, and a fully collapsed one expands. The flag
      /// stays set during the walk, so every node's expand/collapse event skips the delayed
      /// re-check. The known end state is then set directly.
      /// </summary>
      private void ExecuteToggleExpandCollapseAllCommand()
      {
         IsExpandCollapseAllInProgress = true;

         try
         {
            var expand = false;

            // A null state stands for a mix, and a mix collapses the tree, because expand stays
            // false.
            if (IsFolderViewExpanded != null)
            {
               expand = !(bool)IsFolderViewExpanded;
            }

            SetExpandedStateInModel(DataSourceTreeViewCollection, expand);
            IsFolderViewExpanded = expand;
         }
         finally
         {
            IsExpandCollapseAllInProgress = false;
         }
      }

      /// <summary>
      /// Applies the state top-down to each expandable node and its descendants. Nodes that can't
      /// expand are skipped, and so are their subtrees.
      /// </summary>
      private void SetExpandedStateInModel(IEnumerable<TreeNodeModel> nodes, bool isExpanded)
      {
         if (nodes == null)
         {
            return;
         }

         foreach (var node in nodes.Where(n => n.IsExpandable))
         {
            node.IsExpanded = isExpanded;
            SetExpandedStateInModel(node.Children, isExpanded);
         }
      }

      /// <summary>
      /// Safe to call when no load is running. A null field after the call is what
      /// RefreshAllSourceListDataAsync checks to tell that a load was cancelled.
      /// </summary>
      private void CancelCurrentDataSourceLoad()
      {
         _dataSourceLoadSubscription?.Dispose();
         _dataSourceLoadSubscription = null;
      }

      /// <summary>
      /// Picks the query: a tag query when tags are selected, whatever the refresh flag says.
      /// Otherwise a server refresh or a plain fetch, depending on refresh.
      /// </summary>
      private Dranetia.Serenity.Transport.ObservableResult<ISerDataSource> GetLoadDataSourcesQuery(bool refresh)
      {
         var tagTexts = SelectedTags.Select(t => t.ToString()).ToList();

         if (tagTexts.Any())
         {
            return Repository.GetAllDataSourcesByTagAsync(tagTexts);
         }
         else
         {
            return refresh ? Repository.RefreshDataSources() : Repository.GetAllDataSourcesAsync();
         }
      }

      /// <summary>
      /// Shows progress as retrieved of total. For example, 200 of 1000 after the first page. It
      /// adds only the page items that should appear in the source list.
      /// </summary>
      private void OnNextDataSourcePageLoaded(PageData<ISerDataSource> page)
      {
         LoadingText = string.Format(PhoenixStrings.SourceListLoadingInfo, page.ItemsRetrieved, page.TotalItems);

         DataSources.AddRange(page.Data.Where(ds => ds.ShouldAddDataSourceToSourceList()));

         // A missing total is stored as 0, which the timeout dialog then shows.
         _lastTotalDataSourceEstimate = page.TotalItems ?? 0;
      }

      /// <summary>
      /// After logoff, completion is ignored. Otherwise the deferral is lifted, the loading text
      /// cleared and the view refreshed at the same priority as the pages. The folder tree is then
      /// rebuilt from the result.
      /// </summary>
      private void OnAllDataSourcesLoaded()
      {
         if (_userLoggedOff)
         {
            return;
         }

         _deferRefresh = false;
         LoadingText = null;
         UpdateSelectionText();
         RefreshDataViewFilter(DispatcherPriority.Normal).RunAsync();

         LoadTreeList();
      }

      /// <summary>
      /// Ends the load phase as completion does, but keeps the sources that loaded so far. Only a
      /// timeout shows a dialog, with the count loaded against the last estimate, and other errors
      /// are only logged.
      /// </summary>
      private void OnDataSourceLoadError(Exception ex)
      {
         Log.Error("DataSources failed to load", ex);

         _deferRefresh = false;
         LoadingText = null;

         if (ex is TimeoutException)
         {
            ShowDataSourcesTimeoutDialog(_lastTotalDataSourceEstimate);
         }
      }

      /// <summary>
      /// Saved-filter entries are re-evaluated whenever a filter property or the saved list
      /// changes, so the new-filter and clear entries enable or disable at once.
      /// </summary>
      private void SourceList_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == "SiteFilterItem" ||
             e.PropertyName == "StatusFilterItem" ||
             e.PropertyName == "TypeFilterItem" ||
             e.PropertyName == "RecordingFilterItem" ||
             e.PropertyName == "StreamingFilterItem" ||
             e.PropertyName == "OnScreenFilterItem" ||
             e.PropertyName == "OnboardStorageFilterItem" ||
             e.PropertyName == "FilterText" ||
             e.PropertyName == "SelectedTags" ||
             e.PropertyName == "SavedFilterItems")
         {
            SetSelectableSavedFilters();
         }
      }

      /// <summary>
      /// Any reset or change in the view, including each Refresh, recounts the selection text.
      /// </summary>
      private void DataView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         UpdateSelectionText();
      }

      private void OnVideoAdded(OnScreenDataSource dataSourceAdded)
      {
         OnVideoStreamingStatusChanged(dataSourceAdded, true);
      }

      private void OnVideoRemoved(OnScreenDataSource dataSourceRemoved)
      {
         OnVideoStreamingStatusChanged(dataSourceRemoved, false);
      }

      /// <summary>
      /// The on-screen filter is the only one that depends on the screen state, so other filter
      /// settings need no refresh here. The arguments are not used.
      /// </summary>
      private void OnVideoStreamingStatusChanged(OnScreenDataSource dataSourceChanged, bool isStreaming)
      {
         if (OnScreenFilterItem > 0)
         {
            RefreshDataViewFilter(DispatcherPriority.Normal);
         }
      }

      /// <summary>
      /// Runs Refresh on the view's own dispatcher at the given priority and logs any exception
      /// instead of throwing. It returns a completed task when no view is attached.
      /// </summary>
      private Task RefreshDataViewFilter(DispatcherPriority priority = DispatcherPriority.Normal)
      {
         if (DataView == null)
         {
            return Task.CompletedTask;
         }

         return DispatcherWrapper.InvokeAsync(() =>
         {
            try
            {
               DataView.Refresh();
            }
            catch (Exception e)
            {
               Log.DebugException(e);
            }
         }, DataView.Dispatcher, priority, true);
      }

      /// <summary>
      /// A click on an item's expander is left unhandled so the tree toggles it itself. A click
      /// elsewhere on an item with children flips its expansion by hand.
      /// </summary>
      private void ExecuteSourceTreeViewPreviewMouseLeftButtonDown(MouseButtonEventArgs args)
      {
         //ignore the mouse left up event from the expand/collapse toggle button, so the TV_Selection will not be changed.
         ToggleButton toggleButton;
         if ((toggleButton = (args.OriginalSource as FrameworkElement).FindVisualParent<ToggleButton>()) != null)
         {
            args.Handled = false;
            return;
         }

         // Only items with children are toggled, so clicking a leaf source node leaves its
         // expansion unchanged.
         TreeViewItem treeViewItem = (args.OriginalSource as FrameworkElement).FindVisualParent<TreeViewItem>();
         if (treeViewItem != null && treeViewItem.HasItems)
         {
            treeViewItem.IsExpanded = !treeViewItem.IsExpanded;
         }
      }

      /// <summary>
      /// A right-click focuses the tree item under the pointer and marks the event handled. If the
      /// click lands on a source node, the context menu flags are computed for that one source.
      /// </summary>
      private void SourceTreeViewSelectedItemChanged(MouseButtonEventArgs e)
      {
         var sourceElements = (e.OriginalSource as FrameworkElement).FindVisualParent<TreeViewItem>();

         if (sourceElements != null)
         {
            sourceElements.Focus();
            e.Handled = true;
         }

         // The data context of the clicked element decides the source. Folder nodes don't produce
         // a source, so they leave the menu flags unchanged.
         var model = ((FrameworkElement)e.OriginalSource).DataContext as DataSourceTreeNodeModel;
         if (model != null && model.DataSource != null)
         {
            var dataSource = model.DataSource;
            IList<ISerDataSource> list = new List<ISerDataSource>();
            list.Add(dataSource);

            IList<ISerDataSource> listStreamable = new List<ISerDataSource>();
            if (dataSource.IsStreamable())
            {
               listStreamable.Add(dataSource);
            }

            RefreshContextMenuVisibility(dataSource, list, listStreamable);
         }
      }

      /// <summary>
      /// Before the grid's context menu opens, the relay items are rebuilt for the first selected
      /// camera. Exceptions are logged, because an async void method can't surface them.
      /// </summary>
      private async void ExecuteSourceListPreviewMouseRightButtonDown(MouseButtonEventArgs e)
      {
         try
         {
            DataGrid dataGrid = e.Source as DataGrid;
            if (dataGrid != null)
            {
               ISerDataSource selectedDataSource = null;
               var selectedSourceList = GetSelectedSourceList(dataGrid);
               if (selectedSourceList != null)
               {
                  selectedDataSource = selectedSourceList.FirstOrDefault();
                  ShowRelaysItem = await BuildRelayMenuItems(selectedDataSource);
               }
            }
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
         }
      }

      /// <summary>
      /// GetSelectedSourceList returns null when no camera is selected. The streamable list is then
      /// empty and the menu flags are turned off.
      /// </summary>
      private void SourceList_SelectionChanged(SelectionChangedEventArgs e)
      {
         DataGrid dataGrid = e.Source as DataGrid;
         if (dataGrid != null)
         {
            ISerDataSource selectedDataSource = null;
            var selectedSourceList = GetSelectedSourceList(dataGrid);
            IList<ISerDataSource> selectedStreamableSourceList;

            if (selectedSourceList != null)
            {
               selectedDataSource = selectedSourceList.FirstOrDefault();
               selectedStreamableSourceList = selectedSourceList.Where(d => d.IsStreamable()).ToList();
            }
            else
            {
               selectedStreamableSourceList = new List<ISerDataSource>();
            }

            RefreshContextMenuVisibility(selectedDataSource, selectedSourceList, selectedStreamableSourceList);
         }
      }

      /// <summary>
      /// Sets each menu flag from the selection. Configuration needs any selected camera. Sending
      /// needs a streamable selection plus the permission to launch remote views. Editing needs
      /// CanEdit on the first camera, and tags need a first camera.
      /// </summary>
      private async void RefreshContextMenuVisibility(ISerDataSource selectedSource, IList<ISerDataSource> selectedSourceList, IList<ISerDataSource> selectedStreamableSourceList)
      {
         try
         {
            // Updates the count shown in the selection text before the flags change, so the text
            // follows every selection change.
            _selectionCount = selectedStreamableSourceList.Count;
            UpdateSelectionText();
            ShowOpenCameraConfigurationItem = (selectedSourceList != null && selectedSourceList.Count > 0);
            ShowSendDataSourceItem = (_selectionCount > 0 && _savedViewManager.HasLaunchRemoteViewsPermissions);
            ShowEditDataSourceItem = selectedSource != null && selectedSource.CanEdit;
            ShowTagsItem = (selectedSource != null);
            ShowRelaysItem = await BuildRelayMenuItems(selectedSource);
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
         }
      }
      #region Relay Actions and menu setup

      /// <summary>
      /// Builds two menu entries for each relay of the source, activate and deactivate, sorts them,
      /// and stores them in RelayMenuItems. Returns true only when the device has relays.
      /// </summary>
      private async Task<bool> BuildRelayMenuItems(ISerDataSource selectedDataSource)
      {
         if (selectedDataSource == null)
         {
            return false;
         }

         // Existing items are cleared before the await, so menu items from an earlier selection
         // are not shown while the new query runs.
         RelayMenuItems = null;

         var relays = await GetRelays(selectedDataSource);

         if (relays == null || relays.Count() == 0)
         {
            return false;
         }


         IList<SortableRelayMenuItem> menuItems = new List<SortableRelayMenuItem>();
         int relayCount = 1;
         foreach (var relay in relays)
         {
            // Only unnamed relays are numbered, in order. For example, unnamed, "Door", unnamed
            // gives relay 1, Door, relay 2.
            string relayName = string.IsNullOrEmpty(relay.Name) ? string.Format(PhoenixStrings.RelayText, relayCount++) : relay.Name;

            string action = PhoenixStrings.ActivateRelayText;
            string menuText = $"{action} \"{relayName}\"";
            RelayMenuItem child = new RelayMenuItem(relayName, action, relay.Id);
            child.Header = menuText;
            child.Command = new AsyncDelegateCommand<ISerRelayOutput>(RelayActivate);
            child.CommandParameter = relay;
            menuItems.Add(child);

            action = PhoenixStrings.DeactivateRelayText;
            menuText = $"{action} \"{relayName}\"";
            child = new RelayMenuItem(relayName, action, relay.Id);
            child.Header = menuText;
            child.Command = new AsyncDelegateCommand<ISerRelayOutput>(RelayDeactivate);
            child.CommandParameter = relay;
            menuItems.Add(child);
         }

         // Items are sorted first by the relay comparer, then by action text in natural order, so
         // each relay's activate and deactivate entries stay next to each other.
         var sortedRelayMenuItems = menuItems.OrderBy(r => r, new SortableRelayMenuItemComparer()).ThenBy(r => r.SortCriteria.Action, new StringNaturalComparer()).ToList();
         RelayMenuItems = sortedRelayMenuItems;
         return relays?.Count() > 0;
      }

      /// <summary>
      /// Activation and deactivation run from menu commands, so exceptions are only logged and
      /// nothing is reported to the user.
      /// </summary>
      private async Task RelayActivate(ISerRelayOutput relay)
      {
         try
         {
            await relay.ActivateRelayAsync();
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
         }
      }

      private async Task RelayDeactivate(ISerRelayOutput relay)
      {
         try
         {
            await relay.DeactivateRelayAsync();
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
         }
      }

      /// <summary>
      /// Setting the items also raises ShowContextMenu, which reads the relay flag through
      /// ShowRelaysItem.
      /// </summary>
      public IEnumerable RelayMenuItems
      {
         get { return _relayMenuItems; }
         set
         {
            Set(ref _relayMenuItems, value);
            NotifyPropertyChanged(nameof(ShowContextMenu));
         }
      }

      private IEnumerable _relayMenuItems;

      /// <summary>
      /// Fetches the device's relay outputs through the source's device. An empty list stands in
      /// for a null device response or a null relay list.
      /// </summary>
      public async Task<IList<ISerRelayOutput>> GetRelays(ISerDataSource selectedDataSource)
      {
         return (await (await selectedDataSource?.GetDevice())?.GetSerRelayOutputsAsync())?.Relays ?? new List<ISerRelayOutput>();
      }

      #endregion Relay Actions
      //Prime Camera double-click
      private void SourceList_MouseDblClk(MouseEventArgs e)
      {
         // With Ctrl held, a double-click does nothing here. Otherwise a tree double-click loads
         // the selected source node, and a grid double-click loads the last streamable selected
         // row into the next free cell.
         if (Keyboard.Modifiers != ModifierKeys.Control)
         {
            TreeView treeViewSource = e.Source as TreeView;
            if (treeViewSource != null && (treeViewSource.SelectedItem) is DataSourceTreeNodeModel)
            {
               ISerDataSource selectedDataSource = ((DataSourceTreeNodeModel)treeViewSource.SelectedItem).DataSource;
               _workspaceManager.LoadCellSourceInNextAvailableCell(selectedDataSource, LaunchContentSourceTriggerType.MOUSE_DOUBLE_CLICK, null);
            }
            else
            {
               // Double-clicks on the scroll viewer or inside a scrollbar are not row
               // double-clicks and are ignored.
               if (e.OriginalSource is ScrollViewer)
               {
                  return;
               }

               DataGrid dataGridSource = e.Source as DataGrid;
               if (dataGridSource != null && (((DependencyObject)e.OriginalSource).FindVisualParent<ScrollBar>() == null))
               {
                  IList<ISerDataSource> selectedSourceList = GetSelectedStreamableSourceList(dataGridSource);
                  if (selectedSourceList != null && selectedSourceList.Count > 0)
                  {
                     // The last streamable item in the selection list is launched, not the first
                     // one.
                     ISerDataSource selectedDataSource = selectedSourceList[selectedSourceList.Count - 1];
                     if (selectedDataSource != null)
                     {
                        _workspaceManager.LoadCellSourceInNextAvailableCell(selectedDataSource, LaunchContentSourceTriggerType.MOUSE_DOUBLE_CLICK, null);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// local/remote drag/drop contianer drag enter logic
      /// </summary>
      /// <param name="e"></param>
      private void SourceList_DragEnter(DragEventArgs e)
      {
         // Accepts a list of source info view models or valid launch content as a copy. Anything
         // else shows no-drop, and the event is marked handled in both cases.
         if (e.Data.GetDataPresent(typeof(IList<DataSourceInfoViewModel>)) || e.IsValidLaunchContent())
         {
            IsDropTarget = true;
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
         }
         else
         {
            IsDropTarget = false;
            e.Effects = DragDropEffects.None;
            e.Handled = true;
         }
      }
      /// <summary>
      /// local/remote drag/drop contianer drag leave logic
      /// </summary>
      /// <param name="e"></param>
      private void SourceList_DragLeave(DragEventArgs e)
      {

         if (IsDropTarget)
         {
            IsDropTarget = false;
            e.Handled = true;
         }
      }
      /// <summary>
      /// local/remote drag/drop contianer drop logic
      /// </summary>
      /// <param name="e"></param>
      private void SourceList_Drop(DragEventArgs e)
      {
         // A drop only ends the highlight and resets the cursor override. Nothing is added to the
         // list.
         if (IsDropTarget)
         {
            IsDropTarget = false;
            e.Handled = true;
             CursorHelper.OverrideCursor(null);
         }
         else
         {
            e.Effects = DragDropEffects.None;
         }
      }

      /// <summary>
      /// A grid gives its streamable selected rows. A tree gives every selected source node, with
      /// no streamable check. Any other element gives an empty list.
      /// </summary>
      private IList<ISerDataSource> GetDraggableSelectedSourceList(FrameworkElement source)
      {
         IList<ISerDataSource> selectedSourceList = new List<ISerDataSource>();

         if (source is DataGrid)
         {
            var dataGrid = source as DataGrid;
            selectedSourceList = GetSelectedStreamableSourceList(dataGrid);
         }
         else if (source is TreeView && SelectedTreeViewItems != null && SelectedTreeViewItems.Any())
         {
            foreach (var item in SelectedTreeViewItems.OfType<DataSourceTreeNodeModel>())
            {
               selectedSourceList.Add(item.DataSource);
            }
         }

         return selectedSourceList;
      }

      /// <summary>
      /// The detail panel is set to auto-close before the check, so it stays set even when no drag
      /// starts. The drag context shows only the first source.
      /// </summary>
      public bool CanStartDrag(FrameworkElement source)
      {
         AutoCloseDataSourceDetailPanel = true;

         var selectedSourceList = GetDraggableSelectedSourceList(source);
         if ((selectedSourceList != null) && (selectedSourceList.Count > 0))
         {
            var selectedDataSource = selectedSourceList[0];
            if (selectedDataSource != null)
            {
               source.SetDragContext(_hoverContentPanelViewModelFactory.NewDataSourceInfoViewModel(selectedDataSource, true, false));
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Builds the payload from the same selection that CanStartDrag checked, through the launch
      /// content factory.
      /// </summary>
      public object GetDragObject(FrameworkElement source)
      {
         var selectedSourceList = GetDraggableSelectedSourceList(source);
         return _launchContentFactory.Get(selectedSourceList);
      }

      public Type GetDragObjectType()
      {
         return _launchContentFactory.GenericPayloadListType;
      }

      /// <summary>
      /// An empty payload ends here, without clearing AutoCloseDataSourceDetailPanel.
      /// </summary>
      public void DragCompleted(DragDropEffects result,
                                IDataObject dragObject,
                                Rect newDropWindowCoords)
      {

         var payload = dragObject.GetDropPayload();
         if (!payload.DataSources.Any())
         {
            Log.Debug("null draggedList");
            return;
         }

         // A drag that no target accepted opens a new tab window at the drop coordinates with the
         // dragged sources. An accepted drop sends no message.
         if (result == DragDropEffects.None) // not dropped in the source window's Panel
         {
            var newTab = new NewTabWindowMessage
            {
               Placement = newDropWindowCoords,
               LaunchContents = payload.DataSources,
               SourceTrigger = LaunchContentSourceTriggerType.DRAG_AND_DROP
            };

            Messenger.Default.Send(newTab);
         }
         AutoCloseDataSourceDetailPanel = false;
      }

      /// <summary>
      /// A Grid stands for the tree view's template here: it reads the selected tree nodes and
      /// keeps streamable sources. A DataGrid uses its own overload. Any other object gives an
      /// empty list.
      /// </summary>
      private IList<ISerDataSource> GetSelectedStreamableSourceList(object obj)
      {
         var selectedSourceList = new List<ISerDataSource>();

         if (obj is Grid)
         {
            if (SelectedTreeViewItems != null && SelectedTreeViewItems.Any())
            {
               selectedSourceList.AddRange(SelectedTreeViewItems.OfType<DataSourceTreeNodeModel>().Where(s => s.DataSource != null && s.DataSource.IsStreamable()).Select(s => s.DataSource));
            }
         }
         else if (obj is DataGrid)
         {
            return GetSelectedStreamableSourceList(obj as DataGrid);
         }

         return selectedSourceList;
      }

      /// <summary>
      /// Returns the selected rows that are streamable sources. It returns an empty list, never
      /// null, when the grid is null or has nothing selected.
      /// </summary>
      private IList<ISerDataSource> GetSelectedStreamableSourceList(DataGrid dataGrid)
      {
         IList<ISerDataSource> selectedSourceList = new List<ISerDataSource>();

         if (dataGrid != null && dataGrid.SelectedItems != null && dataGrid.SelectedItems.Count > 0)
         {
            selectedSourceList = dataGrid.SelectedItems.OfType<ISerDataSource>().ToList();
            selectedSourceList = selectedSourceList.Where(d => d.IsStreamable()).ToList();
         }

         return selectedSourceList;
      }

      /// <summary>
      /// Sends the first selected camera's ID and number, as text, to whatever handles map
      /// centering. Any failure is logged.
      /// </summary>
      private void ExecuteCenterOnMapCommand(object o)
      {
         try
         {
            var selectedSourceList = GetSelectedSourceList(o);
            if (selectedSourceList != null)
            {
               var selectedDataSource = selectedSourceList.FirstOrDefault();
               if (selectedDataSource != null)
               {
                  Messenger.Default.Send(new CenterCameraOnMapMessage(selectedDataSource.ID, selectedDataSource.Number.ToString()));
               }
            }
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
         }
      }

      /// <summary>
      /// Sending needs a destination. If no UI controller device is known, UI and monitor devices
      /// are fetched, and an error dialog ends the command when there are none. Otherwise the first
      /// streamable selection goes to the saved view launcher.
      /// </summary>
      private async void ExecuteSendDataSourceCommand(object obj)
      {
         try
         {
            //CHECK IF THERE IS AT LEAST ANY DEVICE OF DEVICE TYPE UICONTROLLER
            var siteActiveConnected = _securityManager.Repository.Devices.Resources?
               .Any(dev => dev.DeviceType == Serenity.Interfaces.DeviceType.UiController) == true;

            // The double negation reduces to a test that siteActiveConnected is false, meaning no
            // UI controller was found.
            if (!siteActiveConnected==true)
            {
               //CHECK IF THERE IS AT LEAST ANY DEVICE OF DEVICE TYPE MONITOR
               var monitorList = await _securityManager.Repository.Devices.GetUiAndMonitorDevicesAsync(null, null);

               if (!monitorList.Any())
               {
                  var noDestinationDialog = new ErrorDialogViewModel(PhoenixStrings.ErrorLabel, PhoenixStrings.NoDestinationsFound, null, 500);
                  _globalWindowManager.ShowErrorDialog(noDestinationDialog);
                  return;
               }

            }

            // The command parameter decides the source: a tree Grid or a DataGrid.
            var selectedSourceList = GetSelectedStreamableSourceList(obj);

            if (selectedSourceList != null)
            {
               var selectedDataSource = selectedSourceList.FirstOrDefault();
               _sendToHelper.SendDataSourceToSavedViewLauncher(selectedDataSource, SavedViewLauncherPosition.PRIME, null);
            }
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
         }
      }

      /// <summary>
      /// Opens the tags window on its default tab, with the selection from the grid or tree node.
      /// </summary>
      private void ExecuteShowTagsCommand(object obj)
      {
         FolderTagsViewModel folderTagsViewModel = ViewModelLocator.Container.Resolve<FolderTagsViewModel>();
         TagsWindowViewModel tagsWindowViewModel = new TagsWindowViewModel(GetSelectedSourceList(obj), _securityManager, _globalWindowManager, folderTagsViewModel);
         _globalWindowManager.ShowTagsWindow(tagsWindowViewModel);
      }

      private void ExecuteContextMenuOpeningCommand()
      {
         NotifyPropertyChanged("ShowCenterOnMapItem");
      }

      /// <summary>
      /// Opens each selected camera's IP over HTTP in the system handler, and a failed launch for
      /// one camera doesn't stop the others. An IPv6 address is wrapped in square brackets, as URLs
      /// require.
      /// </summary>
      private async void ExecuteOpenCameraConfigurationCommand(object obj)
      {
         try
         {
            var selectedSourceList = GetSelectedSourceList(obj);
            if (selectedSourceList != null)
            {
               bool firstBrowserLaunch = true;
               foreach (var currentSource in selectedSourceList)
               {
                  try
                  {
                     System.Diagnostics.Process.Start(string.Format("http://{0}", currentSource.IP.IsIPv6()?$"[{currentSource.IP}]":currentSource.IP));
                     if (firstBrowserLaunch)
                     {
                        firstBrowserLaunch = false;
                        // The pause comes only after the first launch succeeds, so the later
                        // sources open without a delay.
                        await Task.Delay(750); //Give the browser a chance to launch before waiting on another website.
                     }
                  }
                  catch (Exception ex)
                  {
                     Log.DebugException(ex);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
         }
      }

      /// <summary>
      /// Enabled only when the external app exists and the parameter resolves to a selected source.
      /// </summary>
      private bool CanExecuteOpenDrareDorCommand(object obj)
      {
         return _drareDorManager.AppExists && GetSelectedSourceList(obj)?.FirstOrDefault() != null;
      }

      private async void ExecuteOpenDrareDorCommand(object obj)
      {
         try
         {
            var selectedDataSource = GetSelectedSourceList(obj)?.FirstOrDefault();

            if (selectedDataSource != null)
            {
               await _drareDorManager.Open(selectedDataSource);
            }
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
         }
      }

      /// <summary>
      /// Only the first selected camera is edited, and only when CanEdit is set. A camera that
      /// can't be edited only writes a debug line.
      /// </summary>
      private void ExecuteEditDataSourceCommand(object obj)
      {
         var selectedSourceList = GetSelectedSourceList(obj);

         if (selectedSourceList != null)
         {
            var selectedDataSource = selectedSourceList.FirstOrDefault();

            if (selectedDataSource != null && selectedDataSource.CanEdit)
            {
               _globalWindowManager.ShowEditDataSourceDialog(new OccDataSourceModel(selectedDataSource), false);
            }
            else
            {
               Log.Debug("DataSource Edit Link is missing.");
            }
         }
      }

      /// <summary>
      /// A Grid gives its tree node's source, even when that source is null. A DataGrid uses the
      /// camera-only overload, which can return null. Callers of this method must therefore handle
      /// both an empty list and null.
      /// </summary>
      private IList<ISerDataSource> GetSelectedSourceList(object obj)
      {
         var selectedSourceList = new List<ISerDataSource>();

         if (obj is Grid)
         {
            var model = (obj as Grid).DataContext as DataSourceTreeNodeModel;
            if (model != null)
            {
               selectedSourceList.Add(model.DataSource);
            }
         }
         else if (obj is DataGrid)
         {
            return GetSelectedSourceList(obj as DataGrid);
         }

         return selectedSourceList;
      }

      /// <summary>
      /// Keeps only selected rows whose device type is defined. It returns null rather than an
      /// empty list when nothing qualifies.
      /// </summary>
      private IList<ISerDataSource> GetSelectedSourceList(DataGrid sourceGrid)
      {
         if (sourceGrid == null || sourceGrid.SelectedItems.Count == 0)
            return null;

         var dataSources = sourceGrid.SelectedItems.OfType<ISerDataSource>()
           .Where(t => DataSourceIsCamera(t)).ToList();

         return dataSources.Count > 0 ? dataSources : null;
      }

      /// <summary>
      /// A source counts as a camera when its streaming device type is anything other than
      /// Undefined, and null is never a camera.
      /// </summary>
      private bool DataSourceIsCamera(ISerDataSource dataSource)
      {
         if (dataSource == null)
            return false;
         return dataSource.DeviceInfo.DeviceType != Dranetia.Phoenix.Interfaces.Devices.StreamingDeviceType.Undefined;
      }

      private void ExecuteToggleDataSourceViewCommand()
      {
         ShowFolderView = !ShowFolderView;
      }

      /// <summary>
      /// Builds the site list starting with the all-sites entry, Id "0". Errors are logged and the
      /// list is still assigned, so the combo always has at least that entry. The selection then
      /// goes back to the current filter's site or to all sites.
      /// </summary>
      private async Task LoadSystemsAsync()
      {
         ObservableCollection<SystemFilterModel> siteFilterItems = new ObservableCollection<SystemFilterModel>
         {
            new SystemFilterModel("0", PhoenixStrings.AllSitesFilter, true)
         };

         try
         {
            if (IsMultiServerModeSelected)
            {
               await BuildMultipleSiteFilterList(siteFilterItems);
            }
            else
            {
               await BuildSiteFilterList(siteFilterItems);
            }
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
         }

         // The new list must be assigned before FindSiteModelById is called, otherwise the lookup
         // would return a standalone all-sites item.
         SiteFilterItems = siteFilterItems;
         SiteFilterItem = FindSiteModelById(!string.IsNullOrEmpty(CurrentFilter?.SiteIdFilter) ? CurrentFilter.SiteIdFilter : "0");
      }

      /// <summary>
      /// Local members and connected sites are merged and sorted by name after the all-sites entry.
      /// </summary>
      private async Task BuildSiteFilterList(ObservableCollection<SystemFilterModel> siteFilterItems)
      {
         var localMembers = (await Repository.GetMembersAsync()).Select(member => new SystemFilterModel(member.ID, member.Name, true)).ToList();
         var connectedSites = Repository.ConnectionStore.GetConnectedSites().Select(cn => new SystemFilterModel(cn)).ToList();

         var sites = new List<SystemFilterModel>(localMembers);
         sites.AddRange(connectedSites);

         siteFilterItems.AddRange(sites.OrderBy(t => t.Name));
      }

      /// <summary>
      /// As in single-site mode, but with models that carry the host. Every site sharing its name
      /// with another is flagged, so the UI can tell them apart.
      /// </summary>
      private async Task BuildMultipleSiteFilterList(ObservableCollection<SystemFilterModel> siteFilterItems)
      {
         var localMembers = (await Repository.GetMembersAsync()).Select(member => new MultipleSiteSystemFilterModel(member.ID, member.Name, member.Host, true)).ToList();
         var connectedSites = Repository.ConnectionStore.GetConnectedSites().Select(cn => new MultipleSiteSystemFilterModel(cn)).ToList();

         var sites = new List<MultipleSiteSystemFilterModel>(localMembers);
         sites.AddRange(connectedSites);

         // Collects each name that occurs more than once. For example, two sites named North give
         // one key, and both North models are then flagged.
         var namesWithDuplicates = sites.GroupBy(x => x.Name).Where(g => g.Count() > 1).Select(y => y.Key).ToList();

         foreach (var duplicateName in namesWithDuplicates)
         {
            sites.Where(s => s.Name == duplicateName).ForEach(x => x.IsDuplicateName = true);
         }

         siteFilterItems.AddRange(sites.OrderBy(t => t.Name));
      }

      /// <summary>
      /// Method to find the SystemFilterModel object given the System ID.  
      /// If the id is null, the all-sites item is returned.
      /// </summary>
      /// <param name="id"></param>
      /// <returns></returns>
      private SystemFilterModel FindSiteModelById(string id)
      {
         // Returns null for an id not in the list. It also gives a new all-sites object, which is
         // not in SiteFilterItems, when the list isn't built yet.
         return SiteFilterItems == null ?
            new SystemFilterModel("0", PhoenixStrings.AllSitesFilter, true) :  // in case for some reason, the SiteFilterItem is set before Component is initialized
            (id == null ? SiteFilterItems.FirstOrDefault(m => m.Id == "0") :
            SiteFilterItems.FirstOrDefault(m => m.Id == id));
      }

      /// <summary>
      /// Copies the changed model onto the matching entry in the repository's last results, which
      /// ExecuteClearFilterCommand reuses. Other model types and unknown IDs are ignored.
      /// </summary>
      private void DataSourceChangedMessageReceived(DataSourceChangedMessage msg)
      {
         var newDataSourceModel = msg.DataSource;
         var localDataSource = Repository.LastDataSourceRequestResults.FirstOrDefault(sds => sds != null && sds.ID == newDataSourceModel.DataSourceID);

         if (localDataSource != null)
         {
            (newDataSourceModel as OccDataSourceModel)?.CopyTo(localDataSource);
         }
      }

      /// <summary>
      /// Starts a data-interface refresh, without awaiting it, for each listed source in the
      /// current list.
      /// </summary>
      private void DataInterfaceRefreshMessageReceived(DataInterfaceRefreshMessage msg)
      {
         var collection = DataSources;
         if (collection == null)
         {
            return;
         }

         collection.Where(ds => msg.DataSourceIDs.Contains(ds.ID)).ForEachAsync(ds=>ds.RefreshDataInterfaces()).RunAsync();
      }

      private void RefreshTagsMessageReceived(RefreshTagsMessage obj)
      {
         RefreshAllSourceListDataAsync(true).RunAsync();
      }

      /// <summary>
      /// Clears the on-screen state, starts a paged load and reloads tags. Sites are rebuilt and
      /// streams queried only if the load is still active after the tag await. Errors cancel the
      /// load, and the loading text is always cleared at the end.
      /// </summary>
      private async Task RefreshAllSourceListDataAsync(bool forceRefresh = true)
      {
         // We don't want to display loading since mock data is too fast, no use case for users
         if (!string.Equals(SerSystem?.Name, "mockSystem"))
         {
            LoadingText = PhoenixStrings.SourceListDefaultLoadingInfo;
         }

         try
         {
            _workspaceManager.OnScreenDataSourceManager.Clear();
            LoadDataSources(forceRefresh);
            await RefreshTags();

            //Stop if other tasks cancelled the data source loading
            if (_dataSourceLoadSubscription == null)
            {
               // Returning here skips the site and stream steps, because another call disposed the
               // load subscription while tags were loading.
               return;
            }

            await LoadSystemsAsync();
            _workspaceManager.OnScreenDataSourceManager.QueryAllStreams();
         }
         catch (Exception ex)
         {
            Log.DebugException(ex);
            CancelCurrentDataSourceLoad();
         }
         finally
         {
            // Clears the loading text when this method ends, even while pages are still arriving.
            // OnNextDataSourcePageLoaded sets it again for each later page.
            _navigationManager.UpdateSelectedCellSerDataSource(false);
            LoadingText = null;
         }
      }

      /// <summary>
      /// Fills the text with the loaded count and the expected total, shown together with the
      /// request-timeout status name.
      /// </summary>
      private void ShowDataSourcesTimeoutDialog(int currentTotal)
      {
         var errorMessage = string.Format(PhoenixStrings.SourceListTimeoutText, DataSources.Count, currentTotal);
         var dialog = new ErrorDialogViewModel(PhoenixStrings.SourceListTimeoutTitle, errorMessage, HttpStatusCode.RequestTimeout.ToString(), 500);
         _globalWindowManager.ShowErrorDialog(dialog);
      }

      /// <summary>
      /// Connection changes pass through the 250 ms delayer before the connected flag is
      /// re-announced and a forced full refresh runs.
      /// </summary>
      private void SystemConnectionChangedMessageReceived(SystemConnectionChangedMessage msg)
      {
         _refreshAllDataDelayer.Execute(() =>
         {
            NotifyPropertyChanged(nameof(AnySystemConnected));
            RefreshAllSourceListDataAsync(true).RunAsync();
         });
      }

      /// <summary>
      /// A saved configuration may switch multi-site mode, so bindings re-read it. The site list is
      /// rebuilt on the next refresh.
      /// </summary>
      private void ConfigurationSavedMessageReceived(ConfigurationSavedMessage msg)
      {
         NotifyPropertyChanged(nameof(IsMultiServerModeSelected));
      }

      /// <summary>
      /// Single expand or collapse events re-check the tree state through the delayer. They are
      /// skipped while expand-all or collapse-all is running, which sets the final state itself.
      /// </summary>
      private void ExecuteTreeViewItemCollapsedCommand(EventArgs obj)
      {
         if (IsExpandCollapseAllInProgress == false)
         {
            _checkTreeViewExpandedStateDelayer.Execute(() =>
            {
               CheckTreeViewIsExpandedState();
            });
         }
      }

      private void ExecuteTreeViewItemExpandedCommand(EventArgs obj)
      {
         if (IsExpandCollapseAllInProgress == false)
         {
            _checkTreeViewExpandedStateDelayer.Execute(() =>
            {
               CheckTreeViewIsExpandedState();
            });
         }
      }
   }
}
