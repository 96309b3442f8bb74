using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Unity.Resolution;
using NSubstitute;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.PhoenixInputDevices;
using Dranetia.Phoenix.Shared.Alerts;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Components;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Messages;
using Dranetia.Phoenix.UI.Util.Workspace;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DataSourceModel = Dranetia.Phoenix.UI.Prime.SourceList.DataSourceModel;

namespace Dranetia.Phoenix.UI.Core.Components
{
    /// <summary>
    /// Each command is created in the constructor, and its handler runs only when the bound control
    /// invokes it, so handlers can read fields assigned later in the constructor.
    /// </summary>
    internal class ComponentsTestWindowViewModel : SeViewModelBase
    {
        /// <summary>
        /// Backing field for Value; it is set inside the MinValue to MaxValue range so date
        /// controls bound to all three start in a valid state.
        /// </summary>
        private DateTime _value;

        private DateTime _minValue;

        private DateTime _maxValue;

        private BookmarkModel _editBookmark;

        /// <summary>
        /// Used once in the constructor to run GetAvailableLanguages one second after construction
        /// instead of during it; the two flag arguments are passed as they stand.
        /// </summary>
        private readonly ActionDelayer _startupDelayer = new ActionDelayer(TimeSpan.FromSeconds(1), false, true);

        private readonly ISecurityManager _securityManager;

        private readonly IAlertsManager _alertsManager;

        private ISerDataSource _dataSource;

        private readonly IDispatcher _dispatcher;

        private readonly IGlobalWindowManager _globalWindowManager;

        private IWorkspaceManager _workspaceManager;

        /// <summary>
        /// Substitute workspace manager handed to the preferences window opened by
        /// ShowUserPreferencesWindowCommand, so that window never touches the injected manager.
        /// </summary>
        private IWorkspaceManager _mockWorkspaceManager;

        private readonly IDrareDorManager _drareDorManager;

        private ILoginManager _loginManager;

        private readonly Random _random = new Random();

        private readonly ISchedulerFactory _schedulerFactory;

        private readonly ICustomUiComponent _customUiComponent;

        private readonly IViewModelFactory _viewModelFactory;

        private readonly ISerClientFactory _serClientFactory;

        private readonly LoginInitializer _loginInitializer;

        /// <summary>
        /// Counter for data sources added to the alarm sequence. It starts at zero and goes up
        /// after each add, so the first added entry gets ID "0" and the next gets "1".
        /// </summary>
        private int _nextAlaramSequenceDataSourceId;

        private string _selectedLanguage;

        /// <summary>
        /// Fires every 1000 ms at background priority once enabled, and each tick starts one fake
        /// alert; ToggleFakeEventTimer is the only code that turns it on or off after construction.
        /// </summary>
        private readonly DispatcherTimer _fakeEventTimer;

        /// <summary>
        /// The linked PTZ manager.
        /// </summary>
        private readonly ILinkedPtzManager _linkedPtzManager;

        /// <summary>
        /// The launch associated video helper.
        /// </summary>
        private readonly LaunchAssociatedVideoHelper _launchAssociatedVideoHelper;

        /// <summary>
        /// The messenger.
        /// </summary>
        private readonly IMessenger _messenger;

        /// <summary>
        /// The hover content panel view model factory.
        /// </summary>
        private readonly HoverContentPanelViewModelFactory _hoverContentPanelViewModelFactory;

        /// <summary>
        /// The serenity repository.
        /// </summary>
        private readonly ISerRepository _serRepository;

        /// <summary>
        /// Cameras fetched when the fake event timer is enabled; FakeEvent picks from this list at
        /// random. It stays null until the first enable and is refreshed on each later enable.
        /// </summary>
        private IList<ISerDevice> _cameraDevicesForFakeEvents;

        private DataSourceInfoViewModel _dataSourceInfoViewModel;

        private string _serializedData;

        private readonly ConfigureWorkstationWindowViewModel _configureWorkstationWindowViewModel;

        /// <summary>
        /// Set only while GetAvailableLanguages assigns the first SelectedLanguage, so that the
        /// initial pick does not change the string resources culture.
        /// </summary>
        private bool _suppressChangeLanguage;

        /// <summary>
        /// Built from the workspace manager's predefined layouts each time a workspace reload
        /// message arrives, and null before the first one.
        /// </summary>
        private ObservableCollection<TabDefinitionModel> _newTabMenuLayouts;

        /// <summary>
        /// Rebuilt by CreateNewTabMenuTabs on each workspace reload, which filters playback tabs by
        /// permission.
        /// </summary>
        private ObservableCollection<TabDefinitionModel> _newTabMenuTabs;

        /// <summary>
        /// Holds the substitute tab definition built in the constructor from a single-cell grid
        /// layout.
        /// </summary>
        private ITabDefinitionModel _fiveByFiveTabDefinition;

        private BookmarkModel _bookmark;

        private string _dataSourceInfoViewID;

        private string _selectedText = "Success!";

        private string _filterText = "";

        public RelayCommand MimicConnectionLostCommand { get; private set; }

        public RelayCommand ShowErrorDialogCommand { get; private set; }

        public RelayCommand<string> EditTabNameCommand { get; private set; }

        public RelayCommand<string> NewTabCommand { get; private set; }

        public RelayCommand DecoderResolutionMismatchWarningCommand { get; private set; }

        public RelayCommand EditDataSourceCommand { get; private set; }

        public RelayCommand ShowSelectEventWindowCommand { get; private set; }

        public RelayCommand AddCameraToAlarmSequenceCommand { get; private set; }

        public RelayCommand RemoveCameraFromAlarmSequenceCommand { get; private set; }

        public RelayCommand ShowUserPreferencesWindowCommand { get; private set; }

        public RelayCommand ShowMonitorConfigurationWindowCommand { get; private set; }

        public RelayCommand ShowSharedDisplayExitDialogCommand { get; private set; }

        public RelayCommand ShowSharedDisplayLoginWindowCommand { get; private set; }

        public RelayCommand<string> ShowDialogCommand { get; }

        public RelayCommand SerializeCommand { get; }

        public RelayCommand DeserializeCommand { get; }

        public RelayCommand DeserializeTestCommand { get; }

        public RelayCommand StartFakeEventTimer { get; }

        /// <summary>
        /// Sends a frame-reverse jog message through the injected messenger, as an input device
        /// would.
        /// </summary>
        public ICommand MimicKDB5000FrameReverseCommand { get; }

        public ComponentsTestWindowViewModel(IAlertsManager alertsManager, ISecurityManager securityManager, IWorkspaceManager workspaceManager, ILoginManager loginManager, IDispatcher dispatcher, IGlobalWindowManager globalWindowManager, ISchedulerFactory schedulerFactory, ICustomUiComponent customUiComponent, IViewModelFactory viewModelFactory, ConfigureWorkstationWindowViewModel configureWorkstationWindowViewModel, ISerClientFactory serClientFactory, IDrareDorManager drareDorManager, ITabLayoutManager tabLayoutManager, ILinkedPtzManager linkedPtzManager, LaunchAssociatedVideoHelper launchAssociatedVideoHelper, IMessenger messenger, HoverContentPanelViewModelFactory hoverContentPanelViewModelFactory, ISerRepository serRepository)
        {
            // Fixed local times are converted to UTC so the date range and its current value match
            // the UTC times the rest of the view model uses; Value falls between the two limits.
            MinValue = new DateTime(2013, 11, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
            MaxValue = new DateTime(2014, 12, 5, 14, 0, 0, DateTimeKind.Local).ToUniversalTime();
            Value = new DateTime(2014, 12, 1, 13, 0, 0, DateTimeKind.Local).ToUniversalTime();
            // A few entries repeat with a number suffix and one is very long, so list and
            // multi-select controls show scrolling and text trimming; SelectedItems holds two of
            // these same strings.
            Items = new ObservableCollection<string>();
            Items.Add("Chennai");
            Items.Add("Trichy");
            Items.Add("Bangalore");
            Items.Add("Coimbatore");
            Items.Add("Coimbatore1");
            Items.Add("Coimbatore2");
            Items.Add("Chennai2");
            Items.Add("Trichy2");
            Items.Add("Bangalore3");
            Items.Add("Coimbatore3");
            Items.Add("Coimbatore4");
            Items.Add("Coimbatore5");
            Items.Add("Coimbatore5 Coimbatore5 Coimbatore5 Coimbatore5 Coimbatore5");
            SelectedItems = new ObservableCollection<string>();
            SelectedItems.Add("Chennai");
            SelectedItems.Add("Trichy");
            // Long captions test trimming, and the "-" caption entry sits between them as a
            // separator-like item.
            ComboBoxItems = new ObservableCollection<ComboBoxItemModel>();
            ComboBoxItems.Add(new ComboBoxItemModel
            {
                Caption = "Item 1 Item 1 Item 1 Item 1 Item 1 Item 1 Item 1 Item 1 Item 1 Item 1 Item 1"
            });
            ComboBoxItems.Add(new ComboBoxItemModel
            {
                Caption = "Item 2 Item 2 Item 2 Item 2 Item 2 Item 2 Item 2 Item 2 Item 2 Item 2 Item 2"
            });
            ComboBoxItems.Add(new ComboBoxItemModel
            {
                Caption = "-"
            });
            ComboBoxItems.Add(new ComboBoxItemModel
            {
                Caption = "Item 3"
            });
            ComboBoxItems.Add(new ComboBoxItemModel
            {
                Caption = "Item 4"
            });
            ComboBoxItems.Add(new ComboBoxItemModel
            {
                Caption = "Item 5"
            });
            // Substitute data interface that reports RTP over UDP; it becomes the only entry in
            // DataSource.DataInterfaces.
            ISerDataInterface serDataInterface = Substitute.For<ISerDataInterface>();
            serDataInterface.Protocol.Returns(StreamProtocol.RTP_OVER_UDP);
            IList<ISerDataInterface> interaces = new List<ISerDataInterface>
            {
                serDataInterface
            };
            // DataSource is a substitute with fixed ID, name, address and number. SaveAsync
            // returns a completed true, so the edit dialog can save without a server. It must be
            // set before CreateDataSourceInfoViewModel and the sequence loop below, which both
            // read it.
            DataSource = Substitute.For<ISerDataSource>();
            DataSource.ID.Returns(Guid.NewGuid().ToString());
            DataSource.Name.Returns("Item 2 Item 2 Item 2");
            DataSource.IP.Returns("127.0.0.1");
            DataSource.Number.Returns(12345);
            DataSource.DataInterfaces.Returns(interaces);
            DataSource.SaveAsync().Returns(Task.FromResult(true));
            // The very long DataSourceName shows how the bookmark editor handles text that
            // overflows its field.
            EditBookmark = new BookmarkModel(DataSource, DateTime.UtcNow, true)
            {
                DataSourceName = "Really Really Really Really Really Really Really Really Really Really Really Really Really Really Really Really Really Really Long Name!",
                Description = "My bookmark notes!"
            };
            MimicConnectionLostCommand = new RelayCommand(ExecuteMimicConnectionLostCommand);
            _securityManager = securityManager;
            _alertsManager = alertsManager;
            _dispatcher = dispatcher;
            _workspaceManager = workspaceManager;
            _loginManager = loginManager;
            _globalWindowManager = globalWindowManager;
            _schedulerFactory = schedulerFactory;
            _customUiComponent = customUiComponent;
            _viewModelFactory = viewModelFactory;
            _serClientFactory = serClientFactory;
            _drareDorManager = drareDorManager;
            _linkedPtzManager = linkedPtzManager;
            _launchAssociatedVideoHelper = launchAssociatedVideoHelper;
            _messenger = messenger;
            _hoverContentPanelViewModelFactory = hoverContentPanelViewModelFactory;
            _serRepository = serRepository;

            // Built only after the service fields above are assigned, since it takes them
            // directly; it is later passed to the shared display login window.
            _loginInitializer = new LoginInitializer(_securityManager, _globalWindowManager, _serClientFactory, _loginManager, _schedulerFactory);
            // Three info panels share the same sample data but differ in UsersViewing: a full
            // list, null, and an empty collection, so each viewing-users case can be seen side by
            // side.
            DataSourceInfoViewModel = CreateDataSourceInfoViewModel();
            DataSourceInfoNullSessionsViewModel = CreateDataSourceInfoViewModel();
            DataSourceInfoNullSessionsViewModel.UsersViewing = null;
            DataSourceInfoZeroSessionsViewModel = CreateDataSourceInfoViewModel();
            DataSourceInfoZeroSessionsViewModel.UsersViewing = new ReadOnlyCollection<UserModel>(new List<UserModel>());
            ShowErrorDialogCommand = new RelayCommand(ExecuteShowErrorDialogCommand);
            // The collection must exist before the NewTab loop adds to it.
            TabViewModels = new ObservableCollection<TabViewModel>();
            try
            {
                // Pre-decrement starting at 20 runs the body for i = 19 down to 0, so 20 tabs from
                // "Test 19" to "Test 0" are added. If container resolution throws, the loop stops
                // there and the tabs already added stay.
                for (int i = 20; --i >= 0; )
                {
                    NewTab("Test " + i);
                }
            }
            catch (Exception) { }

            // Renames the first tab, so it needs at least one entry in TabViewModels. A null or
            // empty name is replaced by a new GUID string.
            EditTabNameCommand = new RelayCommand<string>(
                delegate (string name)
                {
                    if (name.HasValue())
                    {
                        TabViewModels[0].CustomDisplayName = name;
                    }
                    else
                    {
                        TabViewModels[0].CustomDisplayName = Guid.NewGuid().ToString();
                    }
                });
            // Adds a tab through the same NewTab path as the startup loop, using a new GUID string
            // when no name is given.
            NewTabCommand = new RelayCommand<string>(
                delegate (string name)
                {
                    if (name.HasValue())
                    {
                        NewTab(name);
                    }
                    else
                    {
                        NewTab(Guid.NewGuid().ToString());
                    }
                });
            // Shows the decoder resolution mismatch error at width 512 with a fixed detail line,
            // and routes the call through the dispatcher so the window manager runs on the UI
            // thread.
            DecoderResolutionMismatchWarningCommand = new RelayCommand(delegate
            {
                var vm = new ErrorDialogViewModel(PhoenixStrings.DecoderResolutionMismatchDialogTitle, PhoenixStrings.DecoderResolutionMismatchErrorMessage, @"Set monitor 4 to 1920x1080.", 512);
                _dispatcher.Dispatch(() => _globalWindowManager.ShowErrorDialog(vm));
            });
            // Each call adds a plain data source whose ID and name come from the counter, for
            // example "0" and "DataSource 0", to the alarm sequencer host. The host is assigned
            // later in the constructor, which is fine because the command only runs after
            // construction.
            AddCameraToAlarmSequenceCommand = new RelayCommand(
                () => {
                    var dataSource = new DataSourceModel()
                    {
                        DataSourceID = _nextAlaramSequenceDataSourceId.ToString(),
                        Name = string.Format("DataSource {0}", _nextAlaramSequenceDataSourceId)
                    };

                    AlarmCellSequencerHost.CellSequencer.OnDataSourceAddedToSequence(dataSource);
                    ++_nextAlaramSequenceDataSourceId;
                });
            RemoveCameraFromAlarmSequenceCommand = new RelayCommand(() =>
            {
            });
            EditDataSourceCommand = new RelayCommand(ExecuteEditDataSourceCommand);
            ShowSelectEventWindowCommand = new RelayCommand(ExecuteShowSelectEventWindowCommand);
            // Post-increment against 20 runs the body with j from 1 to 21, giving 21 entries named
            // "Test 1" to "Test 21", all wrapping the same DataSource.
            SequenceTabModeModel sequenceTabModeModel = new SequenceTabModeModel();
            int j = 0;
            while (j++ <= 20)
            {
                sequenceTabModeModel.DataSources.Add(new OccDataSourceModel(DataSource)
                {
                    Name = "Test " + j
                });
            }
            // The tab mode view model is made by the factory from the filled sequence model, with
            // null passed as the second argument.
            SequenceTabModeViewModel = _viewModelFactory.CreateTabModeViewModel(sequenceTabModeModel, null);
            AlarmCellSequencerHost = new MockAlarmSequencerHost(_schedulerFactory);
            _mockWorkspaceManager = Substitute.For<IWorkspaceManager>();
            // Opens preferences without blocking, owned by the main window and centred on screen,
            // using the substitute workspace manager rather than the injected one.
            ShowUserPreferencesWindowCommand = new RelayCommand(delegate
            {
                UserPreferencesWindow userPreferencesWindow = new UserPreferencesWindow();
                userPreferencesWindow.DataContext = new UserPreferencesWindowViewModel(_mockWorkspaceManager, _globalWindowManager, _loginManager, _schedulerFactory);
                userPreferencesWindow.Owner = System.Windows.Application.Current.MainWindow;
                userPreferencesWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                userPreferencesWindow.Show();
            });
            ShowMonitorConfigurationWindowCommand = new RelayCommand(ExecuteShowMonitorConfigurationWindowCommand);
            // Both shared display windows open modally, so the calling command returns only after
            // they close.
            ShowSharedDisplayExitDialogCommand = new RelayCommand(delegate
            {
                SharedDisplayExitDialog window = new SharedDisplayExitDialog();
                window.ShowDialog();
            });
            ShowSharedDisplayLoginWindowCommand = new RelayCommand(delegate
            {
                SharedDisplayLoginWindow window = new SharedDisplayLoginWindow();
                window.DataContext = new SharedDisplayLoginWindowViewModel(_loginInitializer);
                window.ShowDialog();
            });
            ShowDialogCommand = new RelayCommand<string>(ExecuteShowDialogCommand);
            // Serializes a default NormalTabModeModel into SerializedData, so the bound text shows
            // the produced format and can be edited and fed to DeserializeCommand.
            SerializeCommand = new RelayCommand(delegate
            {
                NormalTabModeModel value = new NormalTabModeModel();
                SerializedData = value.SerializeTabModeModel();
            });
            // Parses whatever text SerializedData holds. The result is not kept, and any exception
            // is caught and dropped.
            DeserializeCommand = new RelayCommand(delegate
            {
                try
                {
                    SerializedData.DeserializeTabModeModel();
                }
                catch (Exception) { }
            });
            // For every type in the binder's type list, creates a default instance, serializes it,
            // and deserializes both the original string and a copy with one substring replaced.
            // The first exception, including one from a type that is not a TabModeModel, ends the
            // whole loop.
            DeserializeTestCommand = new RelayCommand(delegate
            {
                try
                {
                    Type[] tabModeTypes = TabModeDeserializationBinder.TAB_MODE_TYPES;
                    foreach (Type type in tabModeTypes)
                    {
                        string serialized = (Activator.CreateInstance(type) as TabModeModel).SerializeTabModeModel();
                        string replaced = serialized.Replace("VxOpsCenter", "OpsCenter");
                        serialized.DeserializeTabModeModel();
                        replaced.DeserializeTabModeModel();
                    }
                }
                catch (Exception) { }
            });
            _configureWorkstationWindowViewModel = configureWorkstationWindowViewModel;
            // Languages stays null until this delayed call runs, about one second after
            // construction.
            _startupDelayer.Execute(delegate
            {
                GetAvailableLanguages();
            });
            // Registers with the default messenger, not the injected one, so NewTabMenuLayouts and
            // NewTabMenuTabs are filled only when a reload message is sent there.
            Messenger.Default.Register<WorkspaceManagerReLoadedMessage>(this, WorkspaceReloaded);
            // Substitute grid with a single 24 by 24 cell at row 0, column 0, index 0, used as the
            // layout of a Normal tab definition.
            ISerCellDefinition serCellDefinition = Substitute.For<ISerCellDefinition>();
            serCellDefinition.Width = 24u;
            serCellDefinition.Height = 24u;
            serCellDefinition.Row = 0u;
            serCellDefinition.Column = 0u;
            serCellDefinition.Index = 0u;
            ISerCellGridDefinition serCellGridDefinition = Substitute.For<ISerCellGridDefinition>();
            serCellGridDefinition.Cells = new List<ISerCellDefinition>();
            serCellGridDefinition.Cells.Add(serCellDefinition);
            ITabDefinitionModel tabDefinitionModel = Substitute.For<ITabDefinitionModel>();
            tabDefinitionModel.Layout.Returns(serCellGridDefinition);
            tabDefinitionModel.TabType.Returns(TabType.Normal);
            FiveByFiveTabDefinition = tabDefinitionModel;
            // The first substitute is the audio source and the second is a video source whose
            // AudioDataSource points to it. Bookmark is locked at its own time and carries a
            // bookmark on the audio source as its AudioBookmark.
            ISerDataSource serDataSource = Substitute.For<ISerDataSource>();
            serDataSource.ID.Returns(Guid.NewGuid().ToString());
            serDataSource.Name.Returns("Audio DataSource Bookmark Test");
            ISerDataSource serDataSource2 = Substitute.For<ISerDataSource>();
            serDataSource2.ID.Returns(Guid.NewGuid().ToString());
            serDataSource2.Name.Returns("DataSource Bookmark Test");
            serDataSource2.HasAudio.Returns(true);
            serDataSource2.AudioDataSource.Returns(serDataSource);
            Bookmark = new BookmarkModel(serDataSource2, DateTime.UtcNow, true) { Name = "Bookmark Name", Description = "Bookmark Description" };
            Bookmark.Lock = new BookmarkLockModel(Bookmark.Time);
            Bookmark.Lock.IsLocked = true;
            BookmarkModel bookmarkModel = new BookmarkModel(serDataSource, DateTime.UtcNow, true);
            Bookmark.AudioBookmark = bookmarkModel;
            // Ticks run on the dispatcher's underlying WPF dispatcher, and each tick starts
            // SendFakeEvent without awaiting it. This DispatcherTimer constructor starts the
            // timer, so the next line turns it off at once.
            _fakeEventTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(1000.0), DispatcherPriority.Background, delegate
           {
               SendFakeEvent().RunAsync();
           }, _dispatcher.UnderlyingDispatcher);
            _fakeEventTimer.IsEnabled = false;
            // The command only toggles the timer; enabling may also fetch cameras, so the toggle
            // runs asynchronously.
            StartFakeEventTimer = new RelayCommand(delegate
            {
                ToggleFakeEventTimer().RunAsync();
            });
            LoadDataSourceInfoViewByIDCommand = new AsyncDelegateCommand(ExecuteLoadDataSourceInfoViewByIDCommand);
            MimicKDB5000FrameReverseCommand = new RelayCommand(ExecuteMimicKDB5000FrameReverseCommand);
        }

        /// <summary>
        /// Sends the message through the injected messenger, so only recipients registered on that
        /// instance receive it.
        /// </summary>
        private void ExecuteMimicKDB5000FrameReverseCommand()
        {
            _messenger.Send(new KBD5000JogInputDeviceMessage(KBD5000JogInputDeviceMessage.CommandType.FrameReverse));
        }

        /// <summary>
        /// Inverts the timer state. Before enabling it fetches all cameras, and it stays off if the
        /// result is null or empty, so FakeEvent always has a non-empty cache while ticks run.
        /// Disabling keeps the cached list.
        /// </summary>
        private async Task ToggleFakeEventTimer()
        {
            bool newValue = !_fakeEventTimer.IsEnabled;
            if (newValue)
            {
                _cameraDevicesForFakeEvents = await _securityManager.SerSystem.GetAllDevicesAsync(null, DeviceType.Camera);
                if ((_cameraDevicesForFakeEvents?.Count ?? 0) == 0)
                {
                    return;
                }
            }

            _fakeEventTimer.IsEnabled = newValue;
        }

        /// <summary>
        /// A null source device ID makes FakeEvent pick a random camera; the event always uses the
        /// motion analytic type with an ack-needed state.
        /// </summary>
        private Task SendFakeEvent()
        {
            return FakeEvent("analytic/motion", "ack_needed", null);
        }

        /// <summary>
        /// Looks up DataSourceInfoViewID in the repository and replaces the main info panel only
        /// when a data source comes back. A missing ID leaves the current panel unchanged, and any
        /// exception is caught and dropped.
        /// </summary>
        private async Task ExecuteLoadDataSourceInfoViewByIDCommand()
        {
            try
            {
                var dataSource = await _serRepository.GetDataSourceAsync(DataSourceInfoViewID);
                if (dataSource != null)
                {
                    DataSourceInfoViewModel = _hoverContentPanelViewModelFactory.NewDataSourceInfoViewModel(dataSource, true);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Both menus are rebuilt on each reload message, so they follow the workspace manager's
        /// current definitions.
        /// </summary>
        private void WorkspaceReloaded(WorkspaceManagerReLoadedMessage msg)
        {
            NewTabMenuLayouts = new ObservableCollection<TabDefinitionModel>(_workspaceManager.PredefinedLayoutDefinitions);
            NewTabMenuTabs = CreateNewTabMenuTabs();
        }

        /// <summary>
        /// Playback tab definitions are dropped unless the system grants playback permission; a
        /// null SerSystem counts as no permission. Grouping by TabType and sorting by TabType then
        /// Name are added to the collection's default view, so bindings that use that view see the
        /// grouped order.
        /// </summary>
        private ObservableCollection<TabDefinitionModel> CreateNewTabMenuTabs()
        {
            List<TabDefinitionModel> list = new List<TabDefinitionModel>();
            if (_securityManager.SerSystem?.HasPlaybackPermission ?? false)
            {
                list = new List<TabDefinitionModel>(_workspaceManager.TabDefinitions);
            }
            else
            {
                list = new List<TabDefinitionModel>(_workspaceManager.TabDefinitions.Where((TabDefinitionModel t) => t.TabType != TabType.Playback));
            }

            ObservableCollection<TabDefinitionModel> observableCollection = new ObservableCollection<TabDefinitionModel>(list);
            ICollectionView defaultView = CollectionViewSource.GetDefaultView(observableCollection);
            defaultView.GroupDescriptions.Add(new PropertyGroupDescription("TabType"));
            defaultView.SortDescriptions.Add(new SortDescription("TabType", ListSortDirection.Ascending));
            defaultView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            return observableCollection;
        }

        /// <summary>
        /// Opens one test window or dialog chosen by the string parameter; any string that matches
        /// no case does nothing.
        /// </summary>
        private void ExecuteShowDialogCommand(string parameter)
        {
            switch (parameter)
            {
                case "AddPresetWindow":
                    AddPresetWindow addPresetWindow = new AddPresetWindow();
                    addPresetWindow.ShowDialog();
                    break;
                case "SelectEventWindow":
                    SelectEventWindow selectEventWindow = new SelectEventWindow();
                    selectEventWindow.ShowDialog();
                    break;
                case "TagsWindow":
                    // The tags window gets a fresh substitute security manager, ten generated data
                    // sources and a substitute folder tags view model, so only the window manager
                    // is a real service here.
                    ISecurityManager security = Substitute.For<ISecurityManager>();
                    IList<ISerDataSource> sources = GenerateMockDataSources();
                    FolderTagsViewModel folderTagsViewModel = Substitute.For<FolderTagsViewModel>();
                    TagsWindowViewModel tagsWindowViewModel = new TagsWindowViewModel(sources, security, _globalWindowManager, folderTagsViewModel);
                    TagsWindow tagsWindow = new TagsWindow();
                    tagsWindow.DataContext = tagsWindowViewModel;
                    tagsWindow.ShowDialog();
                    break;
                case "ConfigureWorkstationWindow":
                    ConfigureWorkstationWindow configureWorkstationWindow = new ConfigureWorkstationWindow();
                    configureWorkstationWindow.DataContext = _configureWorkstationWindowViewModel;
                    // The shared configuration view model is reused across openings, and this flag
                    // is forced to false each time so the window shows its non-unique monitor
                    // number state.
                    _configureWorkstationWindowViewModel.EditConfigurationViewModel.IsMonitorNumberUnique = false;
                    configureWorkstationWindow.ShowDialog();
                    break;
                case "NoEnhancedDecodersWithPro":
                    _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.NoEnhancedDecodersWithProTitle, PhoenixStrings.NoEnhancedDecodersWithProText, 525.0, new DialogButtonModel(PhoenixStrings.YesDisconnectDecoders), new DialogButtonCancel(PhoenixStrings.NoDoNotUseVxProButtonLabel)));
                    break;
                case "ChangePasswordWindow":
                    ChangePasswordWindow changePasswordWindow = new ChangePasswordWindow();
                    ChangePasswordWindowViewModel changePasswordWindowViewModel = new ChangePasswordWindowViewModel(_schedulerFactory, false, true, true, "Morgan", "System 1");
                    changePasswordWindow.DataContext = changePasswordWindowViewModel;
                    changePasswordWindow.ShowDialog();
                    break;
                case "UserPreferencesWindow":
                    // A fresh substitute workspace manager carrying substitute preferences is made
                    // on each opening, and the window is shown without blocking.
                    ISerPhxUserPreferences serPhxUserPreferences = Substitute.For<ISerPhxUserPreferences>();
                    IWorkspaceManager workspaceManager = Substitute.For<IWorkspaceManager>();
                    workspaceManager.UserPreferences = serPhxUserPreferences;
                    UserPreferencesWindow userPreferencesWindow = new UserPreferencesWindow();
                    UserPreferencesWindowViewModel userPreferencesWindowViewModel = new UserPreferencesWindowViewModel(workspaceManager, _globalWindowManager, _loginManager, _schedulerFactory);
                    userPreferencesWindow.DataContext = userPreferencesWindowViewModel;
                    userPreferencesWindow.Show();
                    break;
                case "ActionableItemDialog":
                    IActionableItem actionableItem = Substitute.For<IActionableItem>();
                    actionableItem.Name.Returns("Mock Actionable Item 1");
                    IActionableItem actionableItem2 = Substitute.For<IActionableItem>();
                    actionableItem2.Name.Returns("Mock Actionable Item 2");
                    IActionableItem actionableItem3 = Substitute.For<IActionableItem>();
                    actionableItem3.Name.Returns("Mock Actionable Item 3");
                    // Three substitute items named by number, with a single default cancel button.
                    ActionableItemDialogViewModel actionableItemDialogViewModel = new ActionableItemDialogViewModel("Dialog Title", new ObservableCollection<IActionableItem>
                    {
                        actionableItem,
                        actionableItem2,
                        actionableItem3
                    }, null, new DialogButtonModel[1]
                    {
                        new DialogButtonDefaultCancel()
                    });
                    ActionableItemDialog actionableItemDialog = new ActionableItemDialog(actionableItemDialogViewModel);
                    actionableItemDialog.ShowDialog();
                    break;
                case "ProgressDialog":
                    // Opened without blocking; nothing in this case closes it.
                    ProgressDialog progressDialog = new ProgressDialog(new ProgressDialogViewModel(PhoenixStrings.MonitorConfigSettingsRebootProgressDialogTitle, PhoenixStrings.MonitorConfigSettingsRebootProgressDialogText));
                    progressDialog.Show();
                    break;
                case "AddNewClipDialog":
                    AddNewClipDialogViewModel addNewClipDialogViewModel = new AddNewClipDialogViewModel(_globalWindowManager, PhoenixStrings.AddNewClipDialogHeader, PhoenixStrings.AddNewClipDialogDescription);
                    AddNewClipDialog addNewClipDialog = new AddNewClipDialog();
                    addNewClipDialog.DataContext = addNewClipDialogViewModel;
                    addNewClipDialog.ShowDialog();
                    break;
            }
        }

        /// <summary>
        /// Post-decrement from 10 runs the body with i from 9 down to 0, giving ten substitutes
        /// with new GUID IDs and names "DataSource 9" down to "DataSource 0".
        /// </summary>
        private IList<ISerDataSource> GenerateMockDataSources()
        {
            List<ISerDataSource> list = new List<ISerDataSource>();
            for (int i = 10; i-- > 0;)
            {
                ISerDataSource serDataSource = Substitute.For<ISerDataSource>();
                serDataSource.ID.Returns(Guid.NewGuid().ToString());
                serDataSource.Name.Returns(string.Format("DataSource {0}", i));
                list.Add(serDataSource);
            }
            return list;
        }

        public ICellSequencerHost AlarmCellSequencerHost { get; private set; }

        private void ExecuteShowSelectEventWindowCommand()
        {
            _customUiComponent.ShowSelectEventWindow();
        }

        /// <summary>
        /// Reads DataSource and the injected services, so it must run after both are set; the panel
        /// allows real time and not playback. It fills five tags, five statuses with mixed
        /// indicator states, a rendered thumbnail and thirteen viewing users.
        /// </summary>
        private DataSourceInfoViewModel CreateDataSourceInfoViewModel()
        {
            DataSourceInfoViewModel dataSourceInfoViewModel = new DataSourceInfoViewModel(DataSource, _workspaceManager, _loginManager, _dispatcher, _securityManager, _drareDorManager, _schedulerFactory, _messenger, _linkedPtzManager, _launchAssociatedVideoHelper, allowRealTime: true, allowPlayback: false);
            dataSourceInfoViewModel.SystemName = "Morgan's System";
            dataSourceInfoViewModel.Tags.Add(new OCCTagModel
            {
                Name = "Tag 1 Tag 1 Tag 3"
            });
            dataSourceInfoViewModel.Tags.Add(new OCCTagModel
            {
                Name = "Tag 2 Tag 2 Tag 3"
            });
            dataSourceInfoViewModel.Tags.Add(new OCCTagModel
            {
                Name = "Tag 3 Tag 2 Tag 3"
            });
            dataSourceInfoViewModel.Tags.Add(new OCCTagModel
            {
                Name = "Tag 4 Tag 2 Tag 3"
            });
            dataSourceInfoViewModel.Tags.Add(new OCCTagModel
            {
                Name = "Tag 5 Tag 2 Tag 3"
            });
            dataSourceInfoViewModel.Statuses.Add(new DataSourceInfoStatusModel("Test Status 1", Interfaces.Tooltip.ToolTipCameraStatus.Indicator2Flash));
            dataSourceInfoViewModel.Statuses.Add(new DataSourceInfoStatusModel("Test Status 2", Interfaces.Tooltip.ToolTipCameraStatus.Indicator1Flash));
            dataSourceInfoViewModel.Statuses.Add(new DataSourceInfoStatusModel("Test Status 3", Interfaces.Tooltip.ToolTipCameraStatus.IndicatorSolidOn));
            dataSourceInfoViewModel.Statuses.Add(new DataSourceInfoStatusModel("Test Status 4", Interfaces.Tooltip.ToolTipCameraStatus.Indicator2Flash));
            dataSourceInfoViewModel.Statuses.Add(new DataSourceInfoStatusModel("Test Status 5", Interfaces.Tooltip.ToolTipCameraStatus.Indicator1Flash));
            // The thumbnail is rendered from the application resource named
            // ThumbnailUnavailableImage; FindResource throws when that key cannot be found.
            dataSourceInfoViewModel.Thumbnail = GetBitmapSource(System.Windows.Application.Current.FindResource("ThumbnailUnavailableImage") as DrawingImage);
            dataSourceInfoViewModel.ThumbnailVisible = true;

            // Names repeat, one is very long, and role counts range from one to six, so the users
            // list shows duplicates, trimming and varied role lines.
            List<UserModel> userModels = new List<UserModel>();
            userModels.Add(CreateUserModel("Morgan@LOCAL", "admin", "operator"));
            userModels.Add(CreateUserModel("Riley", "admin"));
            userModels.Add(CreateUserModel("Casey", "operator"));
            userModels.Add(CreateUserModel("Jordan", "admin", "operator", "network admin"));
            userModels.Add(CreateUserModel("Really really really really really really looooooooong user name", "admin", "operator", "network admin", "admin 1", "operator 1", "network admin 1"));
            userModels.Add(CreateUserModel("Morgan@Morgan@LOCAL", "admin", "operator"));
            userModels.Add(CreateUserModel("Riley", "admin"));
            userModels.Add(CreateUserModel("Casey", "operator"));
            userModels.Add(CreateUserModel("Jordan", "admin", "operator", "network admin"));
            userModels.Add(CreateUserModel("Morgan", "admin", "operator"));
            userModels.Add(CreateUserModel("Riley", "admin"));
            userModels.Add(CreateUserModel("Casey", "operator"));
            userModels.Add(CreateUserModel("Jordan", "admin", "operator", "network admin"));
            dataSourceInfoViewModel.UsersViewing = new ReadOnlyCollection<UserModel>(userModels);

            return dataSourceInfoViewModel;
        }

        /// <summary>
        /// A null or empty role list gives the user model a null list rather than an empty one;
        /// each role name becomes one role model in the given order.
        /// </summary>
        private UserModel CreateUserModel(string userName, params string[] userRoleNames)
        {
            List<RoleModel> list = null;
            if (userRoleNames != null && userRoleNames.Length != 0)
            {
                list = new List<RoleModel>();
                foreach (string name in userRoleNames)
                {
                    list.Add(new OccRoleModel(name));
                }
            }
            return new OccUserModel(userName, list);
        }

        /// <summary>
        /// Wraps DataSource in a new model on each call and edits it in a modal dialog; saving goes
        /// through the substitute's SaveAsync, which completes with true.
        /// </summary>
        private void ExecuteEditDataSourceCommand()
        {
            OccDataSourceModel dataSource = new OccDataSourceModel(DataSource);
            EditDataSourceDialog editDataSourceDialog = new EditDataSourceDialog();
            editDataSourceDialog.DataSource = dataSource;
            editDataSourceDialog.ShowDialog();
        }

        /// <summary>
        /// The tab name travels inside a view model context under the "serTab" key. The container
        /// fills the TabViewModel constructor parameter named viewModelContext with it, so that
        /// parameter name must match.
        /// </summary>
        private void NewTab(string name)
        {
            ViewModelContext viewModelContext = new ViewModelContext();
            viewModelContext.AddOrSetParam("serTab", new SerTab
            {
                Name = name
            });
            TabViewModels.Add(ViewModelLocator.Container.Resolve<TabViewModel>(new ParameterOverride("viewModelContext", viewModelContext)));
        }

        /// <summary>
        /// The message contains bold markup to show how the error dialog renders formatted text;
        /// the dialog width is 300.
        /// </summary>
        private void ExecuteShowErrorDialogCommand()
        {
            _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel("Test", "Test <bold>bold text</bold>", "Test", 300.0));
        }

        private BitmapSource GetBitmapSource(DrawingImage source)
        {

            Image image = new System.Windows.Controls.Image
            {
                Source = source
            };
            // Set image size
            image.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            // Measuring with unbounded space yields the drawing's natural size, and arranging at
            // that size lays it out so it can be rendered.
            image.Arrange(new System.Windows.Rect(0, 0, image.DesiredSize.Width, image.DesiredSize.Height));

            // Render to bitmap
            RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int) image.DesiredSize.Width, (int) image.DesiredSize.Height, 96.0, 96.0, PixelFormats.Pbgra32);
            // At 96 DPI one pixel equals one device-independent unit; the int casts truncate, so a
            // desired width of 63.7 gives a 63-pixel bitmap.
            renderBitmap.Render(image);

            return renderBitmap;
        }

        /// <summary>
        /// Value, MinValue, MaxValue and EditBookmark raise change notification on every set, even
        /// when the value is unchanged, unlike the properties below that use Set.
        /// </summary>
        public DateTime Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                NotifyPropertyChanged("Value");
            }
        }

        public DateTime MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
                NotifyPropertyChanged("MinValue");
            }
        }

        public DateTime MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;
                NotifyPropertyChanged("MaxValue");
            }
        }

        public ObservableCollection<string> Items { get; private set; }

        public ObservableCollection<string> SelectedItems { get; private set; }

        public ObservableCollection<ComboBoxItemModel> ComboBoxItems { get; private set; }

        public ObservableCollection<TabViewModel> TabViewModels { get; private set; }

        public ObservableCollection<string> Languages { get; private set; }

        public BookmarkModel EditBookmark
        {
            get
            {
                return _editBookmark;
            }
            set
            {
                _editBookmark = value;
                NotifyPropertyChanged("EditBookmark");
            }
        }

        /// <summary>
        /// Does nothing while no system is available. A given device ID uses the first device
        /// returned; otherwise a random camera is taken from the cache, or from a fresh lookup when
        /// the cache is null. Three linked substitute events are built and the first is handed to
        /// the alerts manager as if it came from the web socket.
        /// </summary>
        internal async Task FakeEvent(string situationType, string ackState, string sourceDeviceId)
        {
            if (_securityManager.SerSystem == null)
            {
                return;
            }

            ISerDevice device;
            if (sourceDeviceId.HasValue())
            {
                var devices = await _securityManager.SerSystem.GetDevicesAsync(sourceDeviceId);
                device = devices.FirstOrDefault();
            }
            else
            {
                var devices = _cameraDevicesForFakeEvents;
                if (devices == null)
                {
                    devices = await _securityManager.SerSystem.GetDevicesAsync(null, DeviceType.Camera);
                    // An empty fresh lookup ends the call; a cached list is never empty because
                    // ToggleFakeEventTimer only enables the timer when cameras exist.
                    if (!devices.Any())
                    {
                        return;
                    }
                }

                // The upper bound of Random.Next is exclusive, so with three cameras the index is
                // 0, 1 or 2.
                int deviceIndex = _random.Next(0, devices.Count);
                device = devices[deviceIndex];
            }

            if (device == null)
            {
                return;
            }

            // The order matters: the acked copy takes its time, ID, type and severity from the
            // first event, so that event must exist before CreateAckedEvent runs.
            var mockEvent = await CreateEvent(device, situationType, ackState);
            var mockAckedEvent = CreateAckedEvent(mockEvent, device);
            var mockSilencedEvent = await CreateEvent(device, situationType, "silenced");
            var resultOkAck = new EventPostResult { Success = true, UpdatedEvent = mockAckedEvent };
            var resultOkSilence = new EventPostResult { Success = true, UpdatedEvent = mockSilencedEvent };
            var resultOkUnacknowledge = new EventPostResult { Success = true, UpdatedEvent = mockEvent };

            // Acknowledging the event yields the acked copy, and silencing it yields the silenced
            // event. Silencing that silenced event returns the original, so repeated silence calls
            // alternate between the two states.
            mockEvent.AcknowledgeAsync().Returns(Task.FromResult(resultOkAck));
            mockEvent.GetSourceDeviceAsync().Returns(Task.FromResult(device));
            mockEvent.SilenceAsync(Arg.Any<int>()).Returns(Task.FromResult(resultOkSilence));
            mockSilencedEvent.SilenceAsync(Arg.Any<int>()).Returns(Task.FromResult(resultOkUnacknowledge));

            (_alertsManager as IWebSocketManagerCallbacks).WebSocketEventReceived(null, mockEvent).RunAsync();
        }

        /// <summary>
        /// Severity comes from Random.Next(1, 10), so it is 1 to 9. The event uses the device's
        /// first data source, or null when the device has none, and is stamped with the current UTC
        /// time in the system's string format.
        /// </summary>
        private async Task<ISerEvent> CreateEvent(ISerDevice device, string situationType, string ackState)
        {
            var severity = _random.Next(1, 10);
            var dataSources = await device.GetDataSourcesAsync();
            var dataSource = dataSources?.FirstOrDefault();
            var mockEvent = Substitute.For<ISerEvent>();
            mockEvent.Time.Returns(DateTime.UtcNow.ToSerenityUTCString());
            mockEvent.ID.Returns(Guid.NewGuid().ToString());
            mockEvent.Situation_Type.Returns(situationType);
            mockEvent.Ack_State.Returns(ackState);
            mockEvent.Severity.Returns(severity);
            mockEvent.EmbeddedDevice.Returns(device);
            mockEvent.GetDataSourceFromProperties().Returns(dataSource);

            return mockEvent;
        }

        /// <summary>
        /// Copies time, ID, type, severity and device from the given event but reports the acked
        /// state, the current time as ack time and the signed-in user's name, or null when no user
        /// is set.
        /// </summary>
        private ISerEvent CreateAckedEvent(ISerEvent mockEvent, ISerDevice device)
        {
            var acknowlededEvent = Substitute.For<ISerEvent>();
            acknowlededEvent.Time.Returns(mockEvent.Time);
            acknowlededEvent.ID.Returns(mockEvent.ID);
            acknowlededEvent.Situation_Type.Returns(mockEvent.Situation_Type);
            acknowlededEvent.Ack_State.Returns("acked");
            acknowlededEvent.Ack_Time.Returns(DateTime.UtcNow.ToSerenityUTCString());
            acknowlededEvent.Ack_User.Returns(_securityManager.SerUser?.Name);
            acknowlededEvent.Severity.Returns(mockEvent.Severity);
            acknowlededEvent.EmbeddedDevice.Returns(mockEvent.EmbeddedDevice);
            acknowlededEvent.GetSourceDeviceAsync().Returns(Task.FromResult(device));
            return acknowlededEvent;
        }

        /// <summary>
        /// Routed through the dispatcher so the connection lost window is created on the UI thread.
        /// </summary>
        private void ExecuteMimicConnectionLostCommand()
        {
            _dispatcher.Dispatch(delegate
            {
                return _globalWindowManager.ShowWindow<ConnectionLostDialog>();
            });
        }

        public ISerDataSource DataSource
        {
            get
            {
                return _dataSource;
            }

            // Private setter: only the constructor replaces DataSource, and the notification lets
            // bindings pick up that assignment.
            private set
            {
                _dataSource = value;
                NotifyPropertyChanged("DataSource");
            }
        }

        /// <summary>
        /// Public setter so the load-by-ID command can swap in a panel built from repository data;
        /// Set raises notification only when it reports a change.
        /// </summary>
        public DataSourceInfoViewModel DataSourceInfoViewModel
        {
            get
            {
                return _dataSourceInfoViewModel;
            }

            set
            {
                Set(ref _dataSourceInfoViewModel, value, false, "DataSourceInfoViewModel");
            }
        }

        /// <summary>
        /// Built once in the constructor with UsersViewing set to null.
        /// </summary>
        public DataSourceInfoViewModel DataSourceInfoNullSessionsViewModel { get; }

        /// <summary>
        /// Built once in the constructor with an empty UsersViewing collection.
        /// </summary>
        public DataSourceInfoViewModel DataSourceInfoZeroSessionsViewModel { get; }

        public TabModeViewModel SequenceTabModeViewModel { get; private set; }

        /// <summary>
        /// The view model comes from the shared container rather than the injected factory; the
        /// window is modal and owned by the main window.
        /// </summary>
        private void ExecuteShowMonitorConfigurationWindowCommand()
        {
            MonitorConfigurationWindow monitorConfigurationWindow = new MonitorConfigurationWindow();
            MonitorConfigurationWindowViewModel viewModel = ViewModelLocator.Container.Resolve<MonitorConfigurationWindowViewModel>();
            monitorConfigurationWindow.DataContext = viewModel;
            monitorConfigurationWindow.Owner = System.Windows.Application.Current.MainWindow;
            monitorConfigurationWindow.ShowDialog();
        }

        /// <summary>
        /// Written by SerializeCommand and read by DeserializeCommand, so any edits made in the
        /// bound text box are what gets parsed.
        /// </summary>
        public string SerializedData
        {
            get
            {
                return _serializedData;
            }
            set
            {
                Set(ref _serializedData, value, false, "SerializedData");
            }
        }

        /// <summary>
        /// Probes every known culture for its own resource set without falling back to parent
        /// cultures, so only cultures that have their own string resources are listed. Cultures
        /// that throw CultureNotFoundException are skipped.
        /// </summary>
        private void GetAvailableLanguages()
        {
            List<string> list = new List<string>();
            ResourceManager rm = new ResourceManager(typeof(PhoenixStrings));
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
            foreach (var cultureInfo in cultures)
            {
                try
                {
                    if (rm.GetResourceSet(cultureInfo, createIfNotExists: true, tryParents: false) != null)
                    {
                        list.Add(cultureInfo.Name);
                    }
                }
                catch (CultureNotFoundException)
                {
                }
            }

            // Languages has a private setter without notification, so the change is raised by hand
            // before the first entry is selected.
            Languages = new ObservableCollection<string>(list);
            NotifyPropertyChanged("Languages");
            // The first language is selected with the guard flag set, and the flag is cleared in
            // finally so later user picks change the culture even if the setter throws.
            _suppressChangeLanguage = true;
            try
            {
                SelectedLanguage = Languages.FirstOrDefault();
            }
            finally
            {
                _suppressChangeLanguage = false;
            }
        }

        /// <summary>
        /// CreateSpecificCulture turns a neutral name into a specific culture, for example "de"
        /// into "de-DE", before it becomes the string resources culture. Any failure, such as a
        /// null selection, leaves the current culture in place.
        /// </summary>
        private void ChangeLanguage()
        {
            try
            {
                PhoenixStrings.Culture = CultureInfo.CreateSpecificCulture(SelectedLanguage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only a change reported by Set while the guard flag is clear calls ChangeLanguage, so
        /// reassigning the same language or the initial pick does not reload strings.
        /// </summary>
        public string SelectedLanguage
        {
            get
            {
                return _selectedLanguage;
            }

            set
            {
                if (Set(ref _selectedLanguage, value, false, "SelectedLanguage") && !_suppressChangeLanguage)
                {
                    ChangeLanguage();
                }
            }
        }

        /// <summary>
        /// Private setter: only WorkspaceReloaded replaces this collection.
        /// </summary>
        public ObservableCollection<TabDefinitionModel> NewTabMenuLayouts
        {
            get
            {
                return _newTabMenuLayouts;
            }

            private set
            {
                Set(ref _newTabMenuLayouts, value, false, "NewTabMenuLayouts");
            }
        }

        /// <summary>
        /// Private setter: set only from WorkspaceReloaded with the output of CreateNewTabMenuTabs.
        /// </summary>
        public ObservableCollection<TabDefinitionModel> NewTabMenuTabs
        {
            get
            {
                return _newTabMenuTabs;
            }

            private set
            {
                Set(ref _newTabMenuTabs, value, false, "NewTabMenuTabs");
            }
        }

        /// <summary>
        /// Starts as "Success!" and is bound two-way for controls that show a selected text.
        /// </summary>
        public string SelectedText
        {
            get { return _selectedText; }
            set { Set(ref _selectedText, value, false, "SelectedText"); }
        }

        /// <summary>
        /// Starts empty, so filter controls bound to it show every entry at first.
        /// </summary>
        public string FilterText
        {
            get { return _filterText; }
            set { Set(ref _filterText, value, false, "FilterText"); }
        }

        /// <summary>
        /// Set once by the constructor to the single-cell Normal tab substitute.
        /// </summary>
        public ITabDefinitionModel FiveByFiveTabDefinition { get => _fiveByFiveTabDefinition; set => Set(ref _fiveByFiveTabDefinition, value, false, "FiveByFiveTabDefinition"); }

        /// <summary>
        /// The constructor sets a locked bookmark on a video source that carries an audio bookmark.
        /// </summary>
        public BookmarkModel Bookmark { get => _bookmark; set => Set(ref _bookmark, value, false, "Bookmark"); }

        /// <summary>
        /// ID read by LoadDataSourceInfoViewByIDCommand when it runs; changing it alone does not
        /// reload the panel.
        /// </summary>
        public string DataSourceInfoViewID { get => _dataSourceInfoViewID; set => Set(ref _dataSourceInfoViewID, value, false, "DataSourceInfoViewID"); }

        /// <summary>
        /// Runs the repository lookup for DataSourceInfoViewID and replaces DataSourceInfoViewModel
        /// when a data source is found.
        /// </summary>
        public IAsyncCommand LoadDataSourceInfoViewByIDCommand { get; }
    }
}
