/*
 * Connects the event viewer to its host and loads events, users, categories and sort options into
 * the shared MainViewModel. Setting TheHost resolves the host interfaces that later calls use for
 * the base URI, the token, connected systems, streams and drag and drop. StartBackgroundLoading
 * runs ReloadSystem on the WPF dispatcher. ReloadSystem picks the address and token, then either
 * adds built-in test data or authenticates through CommunicationManager and fetches lists and
 * events. A flag prevents overlapping loads, and a request made during a load runs once
 * afterwards. The view model must be set before any load starts.
 */
using System;
using System.Timers;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PluginLogger;

using CommonServiceLocator;
using Dranetia.Phoenix.EventViewer.Managers;
using Dranetia.Phoenix.EventViewer.ViewModel;
using Dranetia.Phoenix.PluginHostInterfaces;
using Dranetia.Phoenix.EventViewer.Utilities;

namespace Dranetia.Phoenix.EventViewer.PluginAPI
{
    public class PluginHostManager : IPluginHostManager
    {
        private Plugin _evPlugin;
        /// <summary>
        /// Cache fields behind AuthTokenStore and BaseURIStore; null means the host has not been
        /// asked yet or gave null.
        /// </summary>
        private string _authToken;
        private string _baseURI;
        private PluginLogger.PluginLog _logger;
        private CommunicationManager _communicationManager;
        /// <summary>
        /// Must be set before a load starts, because LoadingInBackground and every load step
        /// dereference it.
        /// </summary>
        public MainViewModel _mainViewModel;
        /// <summary>
        /// True from the start of a background load until the closing dispatcher call in
        /// ReloadSystem clears it.
        /// </summary>
        private bool _loadingInBackground;
        /// <summary>
        /// Set when a load is requested while another is running; several such requests collapse
        /// into this one flag and so into one extra reload.
        /// </summary>
        private bool _reloadNeeded;

        // Serenity/Ops Center stuff
        private IHost _host;
        /// <summary>
        /// Each host interface stays null when the host does not provide it, and the methods that
        /// use them check for null before calling.
        /// </summary>
        private IOCCHost1 _IOCCHost1;
        private IOCCHostJoystick _IOCCHostJoystick;
        private IOCCHostSerenity _IOCCHostSerenity;
        private IOCCHostRegisterForDragDrop _IOCCHostDragDrop;

        /// <summary>
        /// Counts LoadTestData calls; its parity chooses which test event set is added.
        /// </summary>
        private int _eventSet;

        /// <summary>
        /// Writes ShowLoading only on a real change, so assigning the same value twice leaves the
        /// view model untouched.
        /// </summary>
        private bool LoadingInBackground
        {
            get { return _loadingInBackground; }
            set
            {
                if (_loadingInBackground != value)
                {
                    _loadingInBackground = value;
                    _mainViewModel.ShowLoading = _loadingInBackground;
                }
            }
        }

        /// <summary>
        /// Recomputed at each load start from whether the user list is empty, so this initial true
        /// is always replaced before ReloadSystem reads it.
        /// </summary>
        private bool _needToLoadUsersAndSitCats = true;

        /// <summary>
        /// Any user added on the server refetches the user list and adds the users not yet listed.
        /// </summary>
        public PluginHostManager(PluginLogger.PluginLog logger, CommunicationManager communicationManager)
        {
            _logger = logger;
            _communicationManager = communicationManager;
            // The handler calls RefreshUsers, which needs Application.Current and the view model
            // to exist when the event fires.
            _communicationManager.UserAdded += (sender, args) => { RefreshUsers(); };
        }

        public IHost TheHost
        {
            get { return _host; }
            set
            {
                // A null host is stored and logged, while the interfaces resolved from an earlier
                // host stay as they were.
                if (value == null)
                {
                    _host = value;
                    _logger.TraceError("Host interface is null.");
                }
                else if (_host != value)
                {
                    // The host is stored before the lookups so that ReportFatalError below can
                    // reach the new host. Assigning the same host again skips all lookups.
                    _host = value;

                    // Each lookup is checked and reported on its own, and resolution continues
                    // after a failure, so a host lacking all four interfaces receives four fatal
                    // reports.
                    _IOCCHost1 = ServiceProviderUtil.GetService<IOCCHost1>(_host);
                    if (_IOCCHost1 == null)
                    {
                        _logger.TraceCritical("IOCCHost1 could not be resolved.");
                        ReportFatalError("IOCCHost1 could not be resolved.", string.Empty);
                    }

                    _IOCCHostSerenity = ServiceProviderUtil.GetService<IOCCHostSerenity>(_host);
                    if (_IOCCHostSerenity == null)
                    {
                        _logger.TraceCritical("IOCCHostSerenity could not be resolved.");
                        ReportFatalError("IOCCHostSerenity could not be resolved.", string.Empty);
                    }

                    _IOCCHostJoystick = ServiceProviderUtil.GetService<IOCCHostJoystick>(_host);
                    if (_IOCCHostJoystick == null)
                    {
                        _logger.TraceCritical("IOCCHostJoystick could not be resolved.");
                        ReportFatalError("IOCCHostJoystick could not be resolved.", string.Empty);
                    }

                    _IOCCHostDragDrop = ServiceProviderUtil.GetService<IOCCHostRegisterForDragDrop>(_host);
                    if (_IOCCHostDragDrop == null)
                    {
                        _logger.TraceCritical("IOCCHostDragDrop could not be resolved.");
                        ReportFatalError("IOCCHostDragDrop could not be resolved.", string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// True only for a token that is not null, empty or whitespace and does not contain the
        /// test marker. For example, a null token from a standalone run gives false, which sends
        /// ReloadSystem to the test data.
        /// </summary>
        public bool IsSerenity
        {
            get
            {
                if (string.IsNullOrWhiteSpace(AuthTokenStore) || AuthTokenStore.Contains("ABCDEFTOKEN"))
                {
                    return false;
                }
                return true;
            }
        }

        public MainViewModel TheMainViewModel
        {
            get { return _mainViewModel; }
            set { _mainViewModel = value; }
        }

        public Plugin EVPlugin
        {
            get { return _evPlugin; }
            set { _evPlugin = value; }
        }

        public void UpdateCurrentFilter(bool ignoreIncomingEvents)
        {
            _communicationManager.UpdateCurrentFilter(ignoreIncomingEvents);
        }

        /// <summary>
        /// Awaiting the DispatcherOperation waits only until the async lambda reaches its first
        /// await, so callers resume before the load finishes. Completion shows up through
        /// LoadingInBackground and ShowLoading instead.
        /// </summary>
        public async Task StartBackgroundLoading()
        {
            await Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
            {
                // This check and the set below run on the dispatcher thread, so no other request's
                // check can come between them.
                if (!LoadingInBackground)
                {
                    LoadingInBackground = true;

                    _logger.TraceInformation("--->  Start a BackgroundWorker() to load or reload or load more events.");

                    // Users and categories are loaded only while the user list is empty (a system
                    // change empties it), so a filter's reload keeps the lists its boxes show.
                    _needToLoadUsersAndSitCats = _mainViewModel.Users.Count == 0;

                    // GetFromStart restarts paging at index 0 and empties the list. Otherwise the
                    // list and StartIndex are left as they are for GetEvents.
                    if (_mainViewModel.GetFromStart)
                    {
                        _communicationManager.StartIndex = 0;
                        _mainViewModel.ClearEventsList();
                    }

                    await ReloadSystem();
                }
                else
                {
                    _logger.TraceInformation("--->  We are in the middle of loading, so defer this requeset and start loading again after we are finished.");
                    // ReloadSystem reads this flag when it finishes and starts one more load. For
                    // example, three requests during one load still cause only one reload.
                    _reloadNeeded = true;
                }
            }), null);
        }

        /// <summary>
        /// Each list is filled only while it is empty, so repeated loads add no duplicates. Index 0
        /// is Time and Descending.
        /// </summary>
        public async Task LoadSortLists()
        {
            await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _mainViewModel.InsideLoadSortLists = true;
                if (_mainViewModel.SortTypes.Count == 0)
                {
                    var sortType = new SerSortType("Time");
                    _mainViewModel.SortTypes.Add(sortType);
                    sortType = new SerSortType("Severity");
                    _mainViewModel.SortTypes.Add(sortType);
                }
                if (_mainViewModel.SortDirections.Count == 0)
                {
                    var sortDirection = new SerSortDirection("Descending");
                    _mainViewModel.SortDirections.Add(sortDirection);
                    sortDirection = new SerSortDirection("Ascending");
                    _mainViewModel.SortDirections.Add(sortDirection);
                }
                // The query reads both sorts, so until the user picks one they start on the
                // first entries, the defaults Clear all uses.
                if (_mainViewModel.SortType == null)
                    _mainViewModel.SortType = _mainViewModel.SortTypes[0];
                if (_mainViewModel.SortDirection == null)
                    _mainViewModel.SortDirection = _mainViewModel.SortDirections[0];
                _mainViewModel.InsideLoadSortLists = false;
            }), null);
        }

        /// <summary>
        /// Fills the view model without a server. Users and categories are added only while their
        /// lists are empty, and events are added on every call. Each list starts with an "All"
        /// entry that carries SelectionText.
        /// </summary>
        public async Task LoadTestData()
        {
            // The await returns once the dispatcher has run the synchronous fill of the sort
            // lists.
            await LoadSortLists();

            if (_mainViewModel.Users.Count == 0)
            {
                var tmpUser = new ESerUser
                {
                    Name = "All Users",
                    UPN = "",
                    SelectionText = "Select a user"
                };
                _mainViewModel.Users.Add(tmpUser);

                tmpUser = new ESerUser
                {
                    Name = "Alpha",
                    UPN = ""
                };
                _mainViewModel.Users.Add(tmpUser);
                tmpUser = new ESerUser
                {
                    Name = "FolkSong",
                    UPN = ""
                };
                _mainViewModel.Users.Add(tmpUser);

                tmpUser = new ESerUser
                {
                    Name = "FoxTrot",
                    UPN = ""
                };
                _mainViewModel.Users.Add(tmpUser);
            }

            if (_mainViewModel.SitCats.Count == 0)
            {
                var tmpSitCat = new SerSitCat
                {
                    Name = "All Categories",
                    Situations = new List<SerSituation>() { },
                    SelectionText = "Select a category"
                };
                _mainViewModel.SitCats.Add(tmpSitCat);

                tmpSitCat = new SerSitCat()
                {
                    Name = "Admin",
                    Situations = new List<SerSituation>() { }
                };
                // Each test category lists "All Events" first; only in Admin does that entry carry
                // SelectionText.
                var sit = new SerSituation
                {
                    Name = "All Events",
                    SelectionText = "Select an event type"
                };
                tmpSitCat.Situations.Add(sit);
                sit = new SerSituation
                {
                    Name = "Admin1"
                };
                tmpSitCat.Situations.Add(sit);
                sit = new SerSituation
                {
                    Name = "Admin2"
                };
                tmpSitCat.Situations.Add(sit);
                _mainViewModel.SitCats.Add(tmpSitCat);

                tmpSitCat = new SerSitCat()
                {
                    Name = "Analytical",
                    Situations = new List<SerSituation>() { }
                };
                sit = new SerSituation
                {
                    Name = "All Events"
                };
                tmpSitCat.Situations.Add(sit);
                sit = new SerSituation
                {
                    Name = "Analytical1"
                };
                tmpSitCat.Situations.Add(sit); sit = new SerSituation
                {
                    Name = "Analytical2"
                };
                tmpSitCat.Situations.Add(sit);
                _mainViewModel.SitCats.Add(tmpSitCat);
            }

            // Parity alternates the set: the first call raises the counter to 1 (odd) and adds one
            // event, and the second raises it to 2 (even) and adds five. Events are added without
            // clearing, so the list keeps growing unless GetFromStart emptied it first.
            _eventSet++;
            if (_eventSet % 2 == 0)
            {
                SerEventDevice tmpEvent;

                tmpEvent = new SerEventDevice
                {
                    Ack_State = "no_ack_needed",
                    IsNoBanner = true,
                    Ack_Time = "2015-09-22T18:30:58.279Z",
                    Ack_User = null,
                    Audible_Notify = false,
                    Generator_Device_ID = null,
                    ID = "78a8166a-a061-44b9-898f-5b1c6def52c0",
                    Properties = null,
                    Severity = 2,
                    UserSeverity = 9,
                    Situation_Type = "admin/user_new_password",
                    SituationTypeForDisplay = SituationTypeToDisplayStringConverter.Convert("admin/user_new_password"),
                    Source_Device_ID = "c874f214-885e-4a37-8e09-142ad76716fd",
                    Source_User_Name = "user1@local",
                    Time = "9/23/2015 6:30:58 PM",
                    Wakeup = 0,
                    Dev_DeviceType = Serenity.Interfaces.DeviceType.Camera,
                    Dev_Enabled = true,
                    Dev_Id = "111",
                    Dev_Ip = "10.221.213.111",
                    Dev_Model = "Lightening",
                    Dev_Name = "Front Room 1 - Interior In Wall Camera - Infrared Capable",
                    EventSourceForDisplay = "Front Room 1 - Interior In Wall Camera - Infrared Capable",
                    Dev_Serial = "<serial number>",
                    Dev_State = "<state>",
                    Dev_Version = "<version>",
                    IsDragable = true
                };
                // Only some test events are given a data source id; the others keep whatever
                // SerEventDevice starts with.
                tmpEvent.SetDataSourceId("TestValue1");
                _mainViewModel.Events.Add(tmpEvent);

                tmpEvent = new SerEventDevice
                {
                    Ack_State = "ack_needed",
                    IsAckBanner = true,
                    Ack_Time = "2015-09-23T18:30:58.279Z",
                    Ack_User = null,
                    Audible_Notify = false,
                    Generator_Device_ID = null,
                    ID = "78a8166a-a061-44b9-898f-5b1c6def2222",
                    Properties = null,
                    Severity = 7,
                    UserSeverity = 4,
                    Situation_Type = "analytic/motion",
                    SituationTypeForDisplay = SituationTypeToDisplayStringConverter.Convert("analytic/motion"),
                    Source_Device_ID = "c874f214-885e-4a37-8e09-142ad7672222",
                    Source_User_Name = "user2@siteb",
                    Time = "9/23/2015 6:30:58 PM",
                    Wakeup = 0,
                    Dev_DeviceType = Serenity.Interfaces.DeviceType.Camera,
                    Dev_Enabled = true,
                    Dev_Id = "222",
                    Dev_Ip = "10.221.213.222",
                    Dev_Model = "Inviso",
                    Dev_Name = "Back Room 2",
                    EventSourceForDisplay = "Back Room 2",
                    Dev_Serial = "<serial number>",
                    Dev_State = "<state>",
                    Dev_Version = "<version>",
                    IsDragable = false
                };
                _mainViewModel.Events.Add(tmpEvent);

                tmpEvent = new SerEventDevice
                {
                    Ack_State = "no_ack_needed",
                    IsBanner = true,
                    Ack_Time = "2015-09-23T18:30:58.279Z",
                    Ack_User = null,
                    Audible_Notify = false,
                    Generator_Device_ID = null,
                    ID = "78a8166a-a061-44b9-898f-5b1c6def3333",
                    Properties = null,
                    Severity = 7,
                    UserSeverity = 4,
                    Situation_Type = "analytic/motion",
                    SituationTypeForDisplay = SituationTypeToDisplayStringConverter.Convert("analytic/motion"),
                    Source_Device_ID = "c874f214-885e-4a37-8e09-142ad7673333",
                    Source_User_Name = "user5",
                    Time = "9/23/2015 6:30:58 PM",
                    Wakeup = 0,
                    Dev_DeviceType = Serenity.Interfaces.DeviceType.Camera,
                    Dev_Enabled = true,
                    Dev_Id = "333",
                    Dev_Ip = "10.221.213.333",
                    Dev_Model = "Inviso",
                    Dev_Name = "Back Room 3",
                    EventSourceForDisplay = "Back Room 3",
                    Dev_Serial = "<serial number>",
                    Dev_State = "<state>",
                    Dev_Version = "<version>",
                    IsDragable = true
                };
                tmpEvent.SetDataSourceId("TestValue2");
                _mainViewModel.Events.Add(tmpEvent);

                tmpEvent = new SerEventDevice
                {
                    Ack_State = "acked",
                    IsAckBanner = true,
                    Ack_Time = "2015-09-23T18:30:58.279Z",
                    Ack_User = null,
                    Audible_Notify = false,
                    Generator_Device_ID = null,
                    ID = "78a8166a-a061-44b9-898f-5b1c6def2222",
                    Properties = null,
                    Severity = 7,
                    UserSeverity = 4,
                    Situation_Type = "analytic/motion",
                    SituationTypeForDisplay = SituationTypeToDisplayStringConverter.Convert("analytic/motion"),
                    Source_Device_ID = "c874f214-885e-4a37-8e09-142ad7672222",
                    Source_User_Name = "user3@sitec",
                    Time = "9/23/2015 6:30:58 PM",
                    Wakeup = 0,
                    Dev_DeviceType = Serenity.Interfaces.DeviceType.Camera,
                    Dev_Enabled = true,
                    Dev_Id = "222",
                    Dev_Ip = "10.221.213.222",
                    Dev_Model = "Inviso2",
                    Dev_Name = "Back Room 22",
                    EventSourceForDisplay = "Back Room 22",
                    Dev_Serial = "<serial number>",
                    Dev_State = "<state>",
                    Dev_Version = "<version>",
                    IsDragable = false
                };
                _mainViewModel.Events.Add(tmpEvent);

                tmpEvent = new SerEventDevice
                {
                    Ack_State = "silenced",
                    IsNoBanner = true,
                    Ack_Time = "2015-09-23T18:30:58.279Z",
                    Ack_User = null,
                    Audible_Notify = false,
                    Generator_Device_ID = null,
                    ID = "78a8166a-a061-44b9-898f-5b1c6def4444",
                    Properties = null,
                    Severity = 7,
                    UserSeverity = 4,
                    Situation_Type = "analytic/motion",
                    SituationTypeForDisplay = SituationTypeToDisplayStringConverter.Convert("analytic/motion"),
                    Source_Device_ID = "c874f214-885e-4a37-8e09-142ad7674444",
                    Source_User_Name = "user4@sited",
                    Time = "9/23/2015 6:30:58 PM",
                    Wakeup = 0,
                    Dev_DeviceType = Serenity.Interfaces.DeviceType.Camera,
                    Dev_Enabled = true,
                    Dev_Id = "444",
                    Dev_Ip = "10.221.213.444",
                    Dev_Model = "Inviso",
                    Dev_Name = "Back Room 4",
                    EventSourceForDisplay = "Back Room 4",
                    Dev_Serial = "<serial number>",
                    Dev_State = "<state>",
                    Dev_Version = "<version>",
                    IsDragable = false
                };
                _mainViewModel.Events.Add(tmpEvent);
            }
            else
            {
                var tmpEvent = new SerEventDevice
                {
                    Ack_State = "no_ack_needed",
                    IsBanner = true,
                    Ack_Time = "2015-09-22T18:30:58.279Z",
                    Ack_User = null,
                    Audible_Notify = false,
                    Generator_Device_ID = null,
                    ID = "78a8166a-a061-44b9-898f-5b1c6defaaaa",
                    Properties = null,
                    Severity = 5,
                    UserSeverity = 6,
                    Situation_Type = "analytic/motion",
                    SituationTypeForDisplay = SituationTypeToDisplayStringConverter.Convert("analytic/motion"),
                    Source_Device_ID = "c874f214-885e-4a37-8e09-142ad767aaaa",
                    Source_User_Name = null,
                    Time = "9/23/2015 6:30:58 PM",
                    Wakeup = 0,
                    Dev_DeviceType = Serenity.Interfaces.DeviceType.Camera,
                    Dev_Enabled = true,
                    Dev_Id = "111",
                    Dev_Ip = "10.221.213.444",
                    Dev_Model = "Lightening",
                    Dev_Name = "Front Room 1 - Interior In Wall Camera - Infrared Capable",
                    EventSourceForDisplay = "Front Room 1 - Interior In Wall Camera - Infrared Capable",
                    Dev_Serial = "<serial number>",
                    Dev_State = "<state>",
                    Dev_Version = "<version>",
                    IsDragable = true
                };

                tmpEvent.SetDataSourceId("TestValue3");
                _mainViewModel.Events.Add(tmpEvent);
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread from StartBackgroundLoading. Both the URI and the token
        /// are passed to the CommunicationManager and copied into the stores, so IsSerenity below
        /// tests this load's token.
        /// </summary>
        private async Task ReloadSystem()
        {
            try
            {
                string baseUri, authToken;
                if (TheMainViewModel.SelectedSystem != null)
                {
                    baseUri = TheMainViewModel.SelectedSystem.BaseURI;
                    authToken = TheMainViewModel.SelectedSystem.AuthToken;
                }
                else
                {
                    // Without a host, both calls return null unless a value was already stored by
                    // an earlier load.
                    baseUri = GetBaseURI();
                    authToken = GetAuthToken();
                }
                _communicationManager.BaseUri = baseUri;
                _communicationManager.AuthToken = authToken;
                BaseURIStore = baseUri;
                AuthTokenStore = authToken;

                if (IsSerenity == false)
                {
                    // Invoke returns once the lambda first awaits, so the closing block below runs
                    // before the test data is added; both places set LoadingInBackground to false.
                    Application.Current.Dispatcher.Invoke(new Action(async () =>
                    {
                        await LoadTestData();

                        LoadingInBackground = false;
                    }));
                }
                else
                {
                    // A failed authentication skips the lists and events, and the loading flag is
                    // still cleared below.
                    bool ret = await _communicationManager.Authenticate();
                    if (ret)
                    {
                        if (_needToLoadUsersAndSitCats)
                        {
                            // The web socket is created only on loads where the user list was
                            // empty, such as the first load.
                            _communicationManager.CreateWebSocket();
                        }
                        if (_needToLoadUsersAndSitCats)
                        {
                            await LoadSortLists();

                            // RefreshUsers returns before its users arrive, so they may not yet be
                            // listed when the user default below is chosen. The category fetch is
                            // awaited and is complete by then.
                            RefreshUsers();
                            await _communicationManager.TryGetSitCats(_mainViewModel.SitCats);

                            // The user and category boxes start on their "All" entries, as Clear all
                            // sets them; the category's change applies a state restored before the
                            // lists were loaded (SitCatSelectionChanged).
                            if (_mainViewModel.User == null && _mainViewModel.Users.Count > 0)
                                _mainViewModel.User = _mainViewModel.Users[0];
                            if (_mainViewModel.SitCategory == null && _mainViewModel.SitCats.Count > 0)
                                _mainViewModel.SitCategory = _mainViewModel.SitCats[0];
                        }

                        // Events are fetched on every authenticated load, using the view model's
                        // saved plugin state and its GetFromStart value.
                        await
                            _communicationManager.GetEvents(_mainViewModel.Events, _mainViewModel.EventPluginState,
                                _mainViewModel.GetFromStart);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so the closing block still clears the
                // loading flag and runs a pending reload.
                _logger.TraceCritical("Unable to make serenity call: " + ex.Message);
            }


            _logger.TraceInformation("worker_LoadInBackground() -> Finished loading in the background.");

            // Without an Application.Current, this closing step is skipped and the loading flag
            // stays set.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(async () =>
                {
                    LoadingInBackground = false;

                    if (_reloadNeeded)
                    {
                        // The flag is reset before restarting. LoadingInBackground is already
                        // false, so StartBackgroundLoading takes its loading branch instead of
                        // deferring again.
                        _reloadNeeded = false;
                        await StartBackgroundLoading();
                    }
                }));
            }
        }

        /// <summary>
        /// Adds the fetched users the list doesn't hold yet (by name), so the bound pick stays.
        /// Because the lambda is async, Invoke returns before the users arrive.
        /// </summary>
        private void RefreshUsers()
        {
            _logger.TraceInformation("loading users.");

            Application.Current.Dispatcher.Invoke(new Action(async () =>
            {
                // A separate collection is filled so the bound Users list is never emptied during
                // the fetch.
                var users = new ObservableCollection<ESerUser>();
                await _communicationManager.TryGetUsers(users);
                foreach (var user in users)
                {
                    // Names are compared with string ==, which is ordinal and case-sensitive, so
                    // "alpha" and "Alpha" are both kept. Users already listed keep their existing
                    // objects.
                    if (!_mainViewModel.Users.Any((u) => u.Name == user.Name))
                        _mainViewModel.Users.Add(user);
                }
            }));
        }

        /// <summary>
        /// Does nothing when no host is set, as on the standalone path.
        /// </summary>
        public void ReportFatalError(string userMessage, string fullExceptionText)
        {
            if (_host != null)
                _host.ReportFatalError(userMessage, fullExceptionText);
        }

        public int HostProcessId
        {
            get
            {
                throw new InvalidOperationException();
            }
        }

        public Object GetService(Type serviceType)
        {
            throw new InvalidOperationException();
        }

        public void RequestClose()
        {
            if (_host != null)
                _host.RequestClose();
        }

        public void RequestFullScreen()
        {
            throw new NotImplementedException();
        }

        public void ReturnFromFullScreen()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Without a resolved IOCCHost1, the camera list is dropped and only the attempt is logged.
        /// </summary>
        public void InitiateStreams(List<string> cameraList)
        {
            if (_IOCCHost1 != null)
            {
                _IOCCHost1.InitiateStreams(cameraList);
            }
            else
            {
                _logger.TraceInformation("Attempt to call InitiateStreams() failed.");
            }
        }

        public void RegisterForThumbnailPreference(bool send)
        {
            throw new NotImplementedException();
        }

        public void RegisterForOnScreenNotifications(bool send)
        {
            throw new NotImplementedException();
        }

        public void StoreCredentials(string credentials)
        {
            throw new NotImplementedException();
        }

        public string AuthTokenStore
        {
            get { return _authToken; }
            set { _authToken = value; }
        }

        public string BaseURIStore
        {
            get { return _baseURI; }
            set { _baseURI = value; }
        }

        /// <summary>
        /// The host is asked only while the store is null. Once ReloadSystem has stored a selected
        /// system's token, a later load with no selection gets that token instead of the host's. A
        /// null from the host leaves the store null, so the host is asked again next time.
        /// </summary>
        public string GetAuthToken()
        {
            if (AuthTokenStore == null)
            {
                if (_IOCCHostSerenity != null)
                {
                    AuthTokenStore = _IOCCHostSerenity.GetAuthToken();
                }
                else
                {
                    _logger.TraceInformation("Attempt to call GetAuthToken() failed.");
                }
            }
            return AuthTokenStore;
        }

        /// <summary>
        /// Uses the same caching as GetAuthToken, so a stored URI, possibly from a selected system,
        /// takes precedence over the host's.
        /// </summary>
        public string GetBaseURI()
        {
            if (BaseURIStore == null)
            {
                if (_IOCCHostSerenity != null)
                {
                    BaseURIStore = _IOCCHostSerenity.GetBaseURI();
                }
                else
                {
                    _logger.TraceInformation("Attempt to call GetBaseURI() failed.");
                }
            }
            return BaseURIStore;
        }

        public void RegisterForJoystickNotifications(bool send)
        {
            throw new NotImplementedException();
        }

        public void SetJoystickLimits(int xMin, int xMax, int yMin, int yMax, int zMin, int zMax, int uMin, int uMax)
        {
            throw new NotImplementedException();
        }

        public void EscJoystick()
        {
            throw new NotImplementedException();
        }

        public void RegisterForDragDrop(bool send)
        {
            if (_IOCCHostDragDrop != null)
            {
                _IOCCHostDragDrop.RegisterForDragDrop(true);
            }
            else
            {
                _logger.TraceInformation("Attempt to call RegisterForDragDrop() failed.");
            }
        }

        /// <summary>
        /// Returns a new empty list when the Serenity host interface is missing; otherwise it
        /// returns the host's list as given.
        /// </summary>
        public List<SystemInfo> GetConnectedSystems()
        {
            List<SystemInfo> systems = new List<SystemInfo>();
            if (_IOCCHostSerenity != null)
            {
                systems = _IOCCHostSerenity.GetConnectedSystems();
            }

            return systems;
        }
    }
}
