/*
 * Wraps one event object as a bindable view model. The second constructor copies the event's
 * acknowledgement, severity, type, source, time and embedded-device fields into properties that
 * raise PropertyChanged, and it sets the banner kind and whether the item is draggable.
 * GetDataSourceId looks for a video data source once, trying three routes in turn, and keeps the
 * result in _dataSourceId and _clipSource. GetDataSourceFrames depends on that source and grabs
 * snapshots from a clip around the event time, keeping them in FrameList. The DatasourceChecked
 * and ClipsChecked flags make each lookup run once per object. Acknowledge, suppress and
 * unsuppress call the event and refresh Ack_State, which also notifies Status and HasOptions.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components.ComboBoxes;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Imaging;

using Dranetia.Serenity.Resources;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.EventViewer.Utilities
{
    public class SerEventDevice : INotifyPropertyChanged
    {
        public const string SOURCE_DEVICE_LINK
            = "/dranetia/rel/source_device";

        /// <summary>
        /// The wrapped event. SuppressAsync and UnSuppressAsync replace it with the updated event
        /// they get back. It stays null after the parameterless constructor, and then every method
        /// that checks it does nothing.
        /// </summary>
        private ISerEvent EventObj { get; set; }

        /// <summary>
        /// User list given to the constructor; GetCompleteUserName searches it. When it is null or
        /// empty, names are returned unchanged.
        /// </summary>
        private List<ISerUser> _users = null;

        // Situations
        #region Situations //
        #region Situations Properties //
        private ISerSystem _serSystem;
        /// <summary>
        /// Cached data source id. GetDataSourceId, GetDataSourceIdWithoutValidation or
        /// SetDataSourceId fill it, and once it is non-empty GetDataSourceId skips its lookups.
        /// </summary>
        private string _dataSourceId;
        /// <summary>
        /// Null until GetDataSourceFrames runs with a clip source; after that, every call returns
        /// this same list.
        /// </summary>
        private List<BitmapSource> FrameList;
        /// <summary>
        /// Video data source found by GetDataSourceId. GetDataSourceFrames fetches nothing while it
        /// is null.
        /// </summary>
        private ISerDataSource _clipSource;

        /// <summary>
        /// Resolves the id through three routes, each in its own try block so that a failure moves
        /// on to the next route: the event's resources, then the embedded device's sources, then a
        /// "data_source_id" entry in Properties looked up through the system. Later routes can
        /// overwrite earlier results.
        /// </summary>
        public async Task<string> GetDataSourceId()
        {
            if (!DatasourceChecked) {

                // The flag is set before the first await, so a second call made while the lookups
                // are still running skips them and returns the current _dataSourceId, which may
                // still be null.
                DatasourceChecked = true;

                // An id already given through SetDataSourceId skips all lookups, so _clipSource
                // stays null and GetDataSourceFrames will find no clips.
                if (string.IsNullOrEmpty(_dataSourceId) && EventObj != null) {

                    

                    try {
                        var embeddedDataSourceList = await EventObj.GetDataSourcesFromResources();

                        if (embeddedDataSourceList != null && embeddedDataSourceList.Count > 0) {
                            // Every video source in the list overwrites the previous one, so the
                            // last video source in the list wins.
                            foreach (var dataSource in embeddedDataSourceList) {
                                if (dataSource.DataSourceType == DataSourceType.Video) {
                                    // The source gets the event's Client through casts to
                                    // SerResourceBase; if either cast fails, the catch ends this
                                    // route.
                                    _clipSource = dataSource;
                                    _dataSourceId = dataSource.ID;
                                    ((SerResourceBase)_clipSource).Client = ((SerResourceBase)EventObj).Client;
                                }
                            }
                        }

                    } catch(Exception) { }
                    
                    try {
                        // This route runs whatever the first route found, so a video source on the
                        // embedded device replaces one taken from the resources.
                        if (EventObj.EmbeddedDevice != null) {


                            var embeddedDataSourceList = await EventObj.EmbeddedDevice.GetDataSourcesAsync(null);

                            if (embeddedDataSourceList != null && embeddedDataSourceList.Count > 0) {
                                foreach (var dataSource in embeddedDataSourceList) {
                                    if (dataSource.DataSourceType == DataSourceType.Video) {
                                        _clipSource = dataSource;
                                        _dataSourceId = dataSource.ID;
                                        ((SerResourceBase)_clipSource).Client = ((SerResourceBase)EventObj).Client;
                                    }
                                }
                            }

                        }

                    } catch(Exception) { }

                    try {

                        // The property route is tried only when neither earlier route found a
                        // video source.
                        if (_dataSourceId == null && Properties != null) {
                            if (Properties.ContainsKey("data_source_id") && _serSystem != null) {

                                object dsIdObj = null;
                                // A null value under the key makes ToString throw; the catch then
                                // ends the route with the id still null.
                                Properties.TryGetValue("data_source_id", out dsIdObj);

                                // Takes the first match; if the call returns a null list, the ?.
                                // operator yields null.
                                var ds = 
                                    (await _serSystem.GetAllDataSourcesAsync(dsIdObj.ToString(), false))
                                    ?.FirstOrDefault();

                                // When the property route fails (no source returned, a non-video
                                // source, a missing key or no system), dragging is switched off.
                                if (ds != null) {
                                    if (ds.DataSourceType == DataSourceType.Video) {
                                        _clipSource = ds;
                                        // The id is taken from the property value itself, not from
                                        // ds.ID.
                                        _dataSourceId = dsIdObj.ToString();
                                    } else
                                        IsDragable = false;
                                } else
                                    IsDragable = false;
                            } else
                                IsDragable = false;
                        }

                    } catch(Exception) { }
                }
            }

            // This check runs on every call, cached or not, so any call that ends with no id turns
            // dragging off.
            if (_dataSourceId == null && IsDragable)
                IsDragable = false;

            return _dataSourceId;
        }

        /// <summary>
        /// Captures snapshots from the first usable clip near the event, once per object. The query
        /// window is event time plus or minus (evenNumberOfFrames / 2) × timeBetweenFrames; for
        /// example, 20 frames at 500 ms give ±5 s. Returns null when no clip source exists. Returns
        /// an empty or partly filled list when the time fails to parse, there are no clips, or an
        /// error occurs.
        /// </summary>
        public async Task<List<BitmapSource>> GetDataSourceFrames(TimeSpan timeBetweenFrames, int evenNumberOfFrames)
        {
            if (!DatasourceChecked) {
                // The result is discarded; the call is made only to fill _clipSource.
                string dataSourceId = await GetDataSourceId();
            }

            if (!ClipsChecked) {

                // Set before any await, so a concurrent or later call returns FrameList as it
                // stands, possibly still filling.
                ClipsChecked = true;

                if (_clipSource != null) {

                    try {
                        // The list is created before the awaits, so after an exception the caller
                        // still gets whatever frames were added.
                        FrameList = new List<BitmapSource>();
                        
                        DateTime eventTimeOfOccurance;

                        if (EventObj != null && TimeHelper.UtcStringToDateTime(EventObj.Time, out eventTimeOfOccurance)) {

                            var totalTimeBeforeAndAfterFrame = TimeSpan.FromMilliseconds(0);

                            // Integer division rounds an odd count down: 5 / 2 = 2 frames on each
                            // side.
                            var halfOfFrames = evenNumberOfFrames / 2; // e.g. 20/2 = 10 frames before and 10 frames after the event, 

                            // Repeated addition, equal to halfOfFrames × timeBetweenFrames; 10 ×
                            // 500 ms = 5 s.
                            for (int i = 0; i < halfOfFrames; i++) {

                                totalTimeBeforeAndAfterFrame = totalTimeBeforeAndAfterFrame.Add(timeBetweenFrames);
                            }


                            var fromTime = eventTimeOfOccurance.Subtract(totalTimeBeforeAndAfterFrame);
                            var toTime = eventTimeOfOccurance.Add(totalTimeBeforeAndAfterFrame);


                            // Both bounds are converted with ToUniversalTime before the clip
                            // query; a DateTime whose Kind is already Utc is left unchanged.
                            fromTime= fromTime.ToUniversalTime();
                            toTime = toTime.ToUniversalTime();

                            var clipsList = await _clipSource.GetClipsAsync(ClipType.Normal, fromTime, toTime);

                            if (clipsList != null && clipsList.Count > 0) {

                                // Only the first clip whose start and end both parse is used; the
                                // break after its frames ends the loop.
                                foreach (var clip in clipsList) {

                                    DateTime clipStarTime;

                                    if (TimeHelper.UtcStringToDateTime(clip.StartTime, out clipStarTime)) {

                                        var frameTime = clipStarTime.ToUniversalTime();

                                        DateTime clipEndTime;

                                        if (TimeHelper.UtcStringToDateTime(clip.EndTime, out clipEndTime)) {

                                            var cETime = clipEndTime.ToUniversalTime();

                                            int frames = 0;

                                            var dif = cETime.Subtract(frameTime);

                                            // Counts interval steps, rounding up: a 3.2 s clip at
                                            // 500 ms steps gives 7 frames.
                                            while (dif.TotalMilliseconds > 0) {

                                                dif = dif.Subtract(timeBetweenFrames);
                                                frames++;
                                            }

                                            // Caps the count, so a 30 s clip at 500 ms (60 steps)
                                            // with evenNumberOfFrames 20 yields at most 20 frames.
                                            if (frames > evenNumberOfFrames) {
                                                frames = evenNumberOfFrames;
                                            }

                                            for (int i = 0; i < frames; i++) {

                                                BitmapSource bmpSource = null;

                                                // Frames start at the clip's start, not at the event
                                                // time. A null snapshot is skipped, but frameTime
                                                // still advances.
                                                bmpSource = await clip.GetSnapShotAsync(frameTime, 200);

                                                if (bmpSource != null) {
                                                    FrameList.Add(bmpSource);
                                                }

                                                frameTime = frameTime.Add(timeBetweenFrames);
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    } catch(Exception) { }

                }
            }

            return FrameList;
        }

        // Extracted the check from GetDataSourceId to a seperate method to prevent recursive call if there is invalid datasource in sui.
        public string GetDataSourceIdWithoutValidation()
        {
            // Reads the id straight from Properties. It does not query the system or touch
            // DatasourceChecked, _clipSource or IsDragable.
            if(string.IsNullOrEmpty(_dataSourceId)) {

                try {

                    // An empty-string id passes the check above but fails this one, so an empty id
                    // is returned as it is.
                    if(_dataSourceId == null && Properties != null) {

                        foreach (var kvp in Properties) {
                            // Any key that contains the text matches. The last matching key wins,
                            // but only while _serSystem is set.
                            if (kvp.Key.Contains("data_source_id") && _serSystem != null) {
                                // A value that is not a string yields null here, because of the as
                                // cast.
                                _dataSourceId = kvp.Value as string;
                            }
                        }
                    }
                } catch (Exception) { }
            }


            return _dataSourceId;
        }

        //Added a method to set Datasource to the event by accessing it from event list grid ViewModel if it is not resolved within this object after all available resources are examinded.
        public void SetDataSourceId(string value)
        {
            // Sets only the id. _clipSource and DatasourceChecked stay as they are, and later
            // GetDataSourceId calls skip their lookups because the id is non-empty.
            _dataSourceId = value;
        }
        #endregion Situations Properties //


        #region Situations Methods //
        /// <summary>
        /// Declared async void, so callers cannot await it. Exceptions from the event call are
        /// caught, and Ack_State changes only after a successful call, which also refreshes Status
        /// and HasOptions.
        /// </summary>
        public async void AcknowledgeAsync()
        {
            if (EventObj != null) {
                try {
                    await EventObj.AcknowledgeAsync();
                    Ack_State = "acked";
                } catch (Exception) { }
            }
        }
        #endregion Situations Methods //
        #endregion Situations //

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property. The Ack_State, Ack_User and
        /// Source_User_Name setters also use it for the computed properties that depend on them.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) {
                PropertyChanged(this, e);
            }

        }

        /// <summary>
        /// With no event, the async methods and GetDataSourceId do nothing; only the banner flag is
        /// set.
        /// </summary>
        public SerEventDevice()
        {
            IsNoBanner = true;
        }

        /// <summary>
        /// 3600 seconds, that is one hour, passed to SilenceAsync by SuppressAsync.
        /// </summary>
        public const int DEFAULT_SUPPRESS_TIME_IN_SECONDS = 3600;

        /// <summary>
        /// Replaces EventObj with the updated event and copies its Ack_State and Ack_User. An
        /// unsuccessful result leaves everything as it was. Exceptions are not caught here, unlike
        /// AcknowledgeAsync.
        /// </summary>
        public async Task SuppressAsync()
        {
            if (EventObj != null) {
                var result = await EventObj.SilenceAsync(DEFAULT_SUPPRESS_TIME_IN_SECONDS);

                if (result.Success && result.UpdatedEvent != null) {
                    EventObj = result.UpdatedEvent;
                    Ack_State = EventObj.Ack_State;
                    Ack_User = EventObj.Ack_User;
                }
            }
        }

        /// <summary>
        /// Passes 0 to SilenceAsync. On success only Ack_State is refreshed; Ack_User keeps its
        /// previous value.
        /// </summary>
        public async Task UnSuppressAsync()
        {
            if (EventObj != null) {
                var result = await EventObj.SilenceAsync(0);

                if (result.Success && result.UpdatedEvent != null) {
                    EventObj = result.UpdatedEvent;
                    Ack_State = EventObj.Ack_State;
                }
            }
        }

        /// <summary>
        /// Copies the event into the bindable properties. The whole body is in one try block, so an
        /// exception, for example from a null eventObj, leaves every later property at its default.
        /// </summary>
        public SerEventDevice(ISerEvent eventObj, ISerSystem serSystem, bool isBanner, bool requiresAck, List<ISerUser> users)
        {

            _users = users;

            try {
                _serSystem = serSystem;

                EventObj = eventObj;

                // Starts as no-banner. For a banner, clearing IsNoBanner runs its setter (which
                // clears the other two flags), and then exactly one of IsAckBanner and IsBanner is
                // set.
                IsNoBanner = true;
                if (isBanner) {
                    IsNoBanner = false;
                    if (requiresAck) {
                        IsAckBanner = true;
                    } else {
                        IsBanner = true;
                    }
                }

                Ack_State = eventObj.Ack_State;
                Ack_Time = eventObj.Ack_Time;
                Ack_User = eventObj.Ack_User;

                Audible_Notify = eventObj.Audible_Notify;

                Generator_Device_ID = eventObj.Generator_Device_ID;

                ID = eventObj.ID;

                // A new dictionary, so later changes to the event's dictionary are not seen here,
                // though the value objects are shared.
                Properties = eventObj.Properties == null ? null : new Dictionary<string, object>(eventObj.Properties);

                Severity = eventObj.Severity;
                // Reverses the scale: severity 1 becomes 10, and 10 becomes 1.
                UserSeverity = 11 - eventObj.Severity; // Convert to user severity (1 - 10)

                Situation_Type = eventObj.Situation_Type;

                SituationTypeForDisplay = SituationTypeToDisplayStringConverter.Convert(eventObj.Situation_Type);

                Source_Device_ID = eventObj.Source_Device_ID;

                Source_User_Name = eventObj.Source_User_Name;

                // Stores a formatted display string; GetDataSourceFrames parses EventObj.Time
                // instead.
                Time = TimeHelper.UtcStringToUtcFormattedString(eventObj.Time, "M/d/yyyy hh:mm:ss tt");

                Wakeup = eventObj.Wakeup;

                // Dragging starts off. It is turned on by a camera embedded device or by a
                // property key containing "data_source_id", and GetDataSourceId may turn it off
                // again.
                IsDragable = false;

                if (eventObj.EmbeddedDevice != null) { // Embedded device
                    
                    
                    Dev_DeviceType = eventObj.EmbeddedDevice.DeviceType;

                    if (Dev_DeviceType == DeviceType.Camera)
                        IsDragable = true;

                    Dev_Enabled = eventObj.EmbeddedDevice.Enabled;
                    Dev_Id = eventObj.EmbeddedDevice.Id;
                    Dev_Ip = eventObj.EmbeddedDevice.Ip;
                    Dev_Model = eventObj.EmbeddedDevice.Model;
                    Dev_Name = eventObj.EmbeddedDevice.Name;
                    Dev_Serial = eventObj.EmbeddedDevice.Serial;
                    Dev_State = eventObj.EmbeddedDevice.State;
                    Dev_Version = eventObj.EmbeddedDevice.Version;
                    // Defaults the displayed source to the device name. Without a device it stays
                    // empty unless the logon case below sets it.
                    EventSourceForDisplay = Dev_Name;
                }

                switch (eventObj.Situation_Type) {

                    case "client/logon":

                        // Keeps the text before the first '@': "operator@site" gives "operator".
                        var logonPortalName = Source_User_Name.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries)[0];

                        if (eventObj.EmbeddedDevice != null) {
                            EventSourceForDisplay = string.Format("{0}: {1}", logonPortalName, eventObj.EmbeddedDevice.Name);
                        } else {
                            EventSourceForDisplay = string.Format("{0}: Admin Portal", logonPortalName);
                        }
                    break;
                }

                if (Properties != null) {
                    foreach (var kvp in Properties) {
                        // A substring match, so any key containing "data_source_id" counts.
                        if (kvp.Key.Contains("data_source_id")) {
                            IsDragable = true;
                            break;
                        }
                    }
                }

            } catch(Exception ) {
            }
        }


        // Text for Status
        public string Status {
            // Strips an "@local" suffix (any case) from the acknowledging user and expands the
            // name through the user list. "acked" and "silenced" states add the local "h:mm tt"
            // time when Ack_Time parses. Unknown states show "Logged".
            get {

                var tmpAckUser = Ack_User;

                if (tmpAckUser != null && tmpAckUser.ToUpper().Contains("@LOCAL")) {
                    tmpAckUser = tmpAckUser.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries)[0];
                }

                var completeName = GetCompleteUserName(tmpAckUser);

                switch (Ack_State) {
                    case "acked":
                        if (string.IsNullOrWhiteSpace(completeName)) {
                            return "Acknowledged";
                        } else {
                            DateTime ackUtcTime;
                            if (TimeHelper.UtcStringToDateTime(Ack_Time, out ackUtcTime)) {
                                var uTime = TimeHelper.UtcStringToLocalTimeString(Ack_Time, "h:mm tt");

                                return "Acknowledged (" + uTime + ") by " + completeName;
                            } else {
                                return "Acknowledged by " + completeName;
                            }
                        }

                    case "ack_needed":
                        return "Needs Attention";

                    case "no_ack_needed":
                    case "auto_acked":
                        return "Logged";

                    // A silenced event is shown as in progress, with the user and time when they
                    // are known.
                    case "silenced":
                        if (!string.IsNullOrWhiteSpace(completeName)) {
                            DateTime ackUtcTime;
                            if (TimeHelper.UtcStringToDateTime(Ack_Time, out ackUtcTime)) {
                                var uTime = TimeHelper.UtcStringToLocalTimeString(Ack_Time, "h:mm tt");
                                return "In-Progress (" + uTime + ") by " + completeName;
                            } else {
                                return "In-Progress by " + completeName;
                            }
                        } else {
                            return "In-Progress";
                        }
                    
                    default:
                        return "Logged";
                }
            }
        }

        // IsBanner
        #region IsBanner
        private bool _isBanner = false;

        /// <summary>
        /// When this flag goes from true to false, the setter also sets the other two banner flags
        /// to false. Setting it to true leaves them as they are.
        /// </summary>
        public bool IsBanner {
            get {
                return _isBanner;
            }
            set {
                if (_isBanner != value) {
                    if (_isBanner) {
                        IsAckBanner = false;
                        IsNoBanner = false;
                    }
                    _isBanner = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsBanner"));
                }
            }
        }
        #endregion IsBanner

        // IsNoBanner
        #region IsNoBanner
        private bool _isNoBanner = false;

        /// <summary>
        /// Follows the same rule as IsBanner: leaving true also sets the other two banner flags to
        /// false.
        /// </summary>
        public bool IsNoBanner {
            get {
                return _isNoBanner;
            }
            set {
                if (_isNoBanner != value) {
                    if (_isNoBanner) {
                        IsAckBanner = false;
                        IsBanner = false;
                    }
                    _isNoBanner = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsNoBanner"));
                }
            }
        }
        #endregion IsNoBanner

        // DatasourceChecked
        #region DatasourceChecked
        private bool _datasourceChecked = false;

        /// <summary>
        /// Guards GetDataSourceId's lookups. Setting it back to false lets the next call run them
        /// again.
        /// </summary>
        public bool DatasourceChecked {
            get {
                return _datasourceChecked;
            }
            set {
                if (_datasourceChecked != value) {
                    _datasourceChecked = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DatasourceChecked"));
                }
            }
        }
        #endregion DatasourceChecked

        // ClipsChecked
        #region ClipsChecked
        private bool _clipsChecked = false;

        /// <summary>
        /// Guards GetDataSourceFrames. Setting it back to false lets the next call fetch again and
        /// replace FrameList.
        /// </summary>
        public bool ClipsChecked {
            get {
                return _clipsChecked;
            }
            set {
                if (_clipsChecked != value) {
                    _clipsChecked = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ClipsChecked"));
                }
            }
        }
        #endregion ClipsChecked

        // IsAckBanner
        #region IsAckBanner
        private bool _isAckBanner = false;

        /// <summary>
        /// Follows the same rule as IsBanner: leaving true also sets the other two banner flags to
        /// false.
        /// </summary>
        public bool IsAckBanner {
            get {
                return _isAckBanner;
            }
            set {
                if (_isAckBanner != value) {
                    if (_isAckBanner) {
                        IsBanner = false;
                        IsNoBanner = false;
                    }
                    _isAckBanner = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsAckBanner"));
                }
            }
        }
        #endregion IsAckBanner

        // Ack_State
        #region Ack_State
        private string _ackState = "";

        /// <summary>
        /// Also raises Status and HasOptions, because both are computed from this value.
        /// </summary>
        public string Ack_State {
            get {
                return _ackState;
            }
            set {
                if (_ackState.CompareTo(value) != 0) {
                    _ackState = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ack_State"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Status"));
                    OnPropertyChanged(new PropertyChangedEventArgs("HasOptions"));
                }
            }
        }
        #endregion Ack_State

        // Ack_Time
        #region Ack_Time
        private string _ackTime = "";

        public string Ack_Time {
            get {
                return _ackTime;
            }
            set {
                if (_ackTime.CompareTo(value) != 0) {
                    _ackTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ack_Time"));
                }
            }
        }
        #endregion Ack_Time

        // Ack_User
        #region Ack_User
        private string _ackUser = "";

        /// <summary>
        /// Also raises Status. The null check on the old value lets a null stored value be
        /// replaced.
        /// </summary>
        public string Ack_User {
            get {
                return _ackUser;
            }
            set {
                if (_ackUser == null || _ackUser.CompareTo(value) != 0) {
                    _ackUser = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ack_User"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Status"));
                }
            }
        }
        #endregion Ack_User

        // Audible_Notify
        #region Audible_Notify
        private bool _audibleNotify = false;

        public bool Audible_Notify {
            get {
                return _audibleNotify;
            }
            set {
                if (_audibleNotify != value) {
                    _audibleNotify = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Audible_Notify"));
                }
            }
        }
        #endregion Audible_Notify

        // Generator_Device_ID
        #region Generator_Device_ID
        private string _generatorDeviceID = "";

        public string Generator_Device_ID {
            get {
                return _generatorDeviceID;
            }
            set {
                if (_generatorDeviceID.CompareTo(value) != 0) {
                    _generatorDeviceID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Generator_Device_ID"));
                }
            }
        }
        #endregion Generator_Device_ID

        // ID
        #region ID
        private string _ID = "";

        public string ID {
            get {
                return _ID;
            }
            set {
                if (_ID.CompareTo(value) != 0) {
                    _ID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ID"));
                }
            }
        }
        #endregion ID

        /// <summary>
        /// The constructor's copy of the event properties, or null if the event had none.
        /// </summary>
        public Dictionary<string, object> Properties {
            get;
            set;

        }

        // Severity
        #region Severity
        private int _severity = 1;

        public int Severity {
            get {
                return _severity;
            }
            set {
                if (_severity != value) {
                    _severity = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Severity"));
                }
            }
        }
        #endregion Severity

        // UserSeverity
        #region UserSeverity
        private int _userSeverity = 1;
        //Adding Severity into the display 
        public int UserSeverity {
            get {
                return _userSeverity;
            }
            set {
                if (_userSeverity != value) {
                    _userSeverity = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("UserSeverity"));
                }
            }
        }
        #endregion UserSeverity

        // Situation_Type
        #region Situation_Type
        private string _situationType = "";

        public string Situation_Type {
            get {
                return _situationType;
            }
            set {
                if (_situationType.CompareTo(value) != 0) {
                    _situationType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Situation_Type"));
                }
            }
        }
        #endregion Situation_Type

        // SituationTypeForDisplay
        #region SituationTypeForDisplay
        private string _situationTypeForDisplay = "";

        /// <summary>
        /// Allows easy on the fly upgrades to the event type display string without requiring a search
        ///   and replace of provisioned SituationTypes.
        /// </summary>
        public string SituationTypeForDisplay {
            get {
                return _situationTypeForDisplay;
            }
            set {
                if (_situationTypeForDisplay.CompareTo(value) != 0) {
                    _situationTypeForDisplay = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SituationTypeForDisplay"));
                }
            }
        }
        #endregion SituationTypeForDisplay

        // Source_Device_ID
        #region Source_Device_ID
        private string _sourceDeviceID = "";

        public string Source_Device_ID {
            get {
                return _sourceDeviceID;
            }
            set {
                if (_sourceDeviceID.CompareTo(value) != 0) {
                    _sourceDeviceID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Source_Device_ID"));
                }
            }
        }
        #endregion Source_Device_ID

        // Source_User_Name
        #region Source_User_Name
        private string _sourceUserName = "";

        /// <summary>
        /// Also raises SourceUserNameForDisplay, which is computed from this value.
        /// </summary>
        public string Source_User_Name {
            get {
                return _sourceUserName;
            }
            set {
                var val = value;
                if (_sourceUserName.CompareTo(val) != 0) {
                    _sourceUserName = val;
                    OnPropertyChanged(new PropertyChangedEventArgs("Source_User_Name"));
                    OnPropertyChanged(new PropertyChangedEventArgs("SourceUserNameForDisplay"));
                }
            }
        }
        public string SourceUserNameForDisplay {
            get {
                var userName = _sourceUserName;

                if (userName != null && userName.ToUpper().Contains("@LOCAL")) {
                    userName = userName.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries)[0];
                }

                return GetCompleteUserName(userName);
            }
        }
        #endregion Source_User_Name

        // Time
        #region Time
        private string _time = "";

        public string Time {
            get {
                return _time;
            }
            set {
                if (_time.CompareTo(value) != 0) {
                    _time = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Time"));
                }
            }
        }
        #endregion Time

        // Wakeup
        #region Wakeup
        private int _wakeup = 0;

        public int Wakeup {
            get {
                return _wakeup;
            }
            set {
                if (_wakeup != value) {
                    _wakeup = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Wakeup"));
                }
            }
        }
        #endregion Wakeup

        private DeviceType _devDeviceType;

        /// <summary>
        /// Set only when the event has an embedded device; otherwise it keeps the default
        /// DeviceType value.
        /// </summary>
        public DeviceType Dev_DeviceType {
            get {
                return _devDeviceType;
            }
            set {
                if (_devDeviceType != value) {
                    _devDeviceType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dev_DeviceType"));
                }
            }
        }


        private bool _devEnabled = false;

        public bool Dev_Enabled {
            get {
                return _devEnabled;
            }
            set {
                if (_devEnabled != value) {
                    _devEnabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dev_Enabled"));
                }
            }
        }

        // Dev_Id
        #region Dev_Id
        private string _devId = "";

        public string Dev_Id {
            get {
                return _devId;
            }
            set {
                if (_devId.CompareTo(value) != 0) {
                    _devId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dev_Id"));
                }
            }
        }
        #endregion Dev_Id

        // Dev_Ip
        #region Dev_Ip
        private string _devIp = "";

        public string Dev_Ip {
            get {
                return _devIp;
            }
            set {
                if (_devIp.CompareTo(value) != 0) {
                    _devIp = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dev_Ip"));
                }
            }
        }
        #endregion Dev_Ip

        // Dev_Model
        #region Dev_Model
        private string _devModel = "";

        public string Dev_Model {
            get {
                return _devModel;
            }
            set {
                if (_devModel.CompareTo(value) != 0) {
                    _devModel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dev_Model"));
                }
            }
        }
        #endregion Dev_Model

        // Dev_Name
        #region Dev_Name
        private string _devName = "";

        public string Dev_Name {
            get {
                return _devName;
            }
            set {
                if (_devName.CompareTo(value) != 0) {
                    _devName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dev_Name"));
                }
            }
        }
        #endregion Dev_Name

        // Dev_Serial
        #region Dev_Serial
        private string _devSerial = "";

        public string Dev_Serial {
            get {
                return _devSerial;
            }
            set {
                if (_devSerial.CompareTo(value) != 0) {
                    _devSerial = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dev_Serial"));
                }
            }
        }
        #endregion Dev_Serial

        // Dev_State
        #region Dev_State
        private string _devState = "";
          
        public string Dev_State {
            get {
                return _devState;
            }
            set {
                if (_devState.CompareTo(value) != 0) {
                    _devState = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dev_State"));
                }
            }
        }
        #endregion Dev_State

        // Dev_Version
        #region Dev_Version
        private string _devVersion = "";

        public string Dev_Version {
            get {
                return _devVersion;
            }
            set {
                if (_devVersion.CompareTo(value) != 0) {
                    _devVersion = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dev_Version"));
                }
            }
        }
        #endregion Dev_Version

        private bool _isDragable = false;

        public bool IsDragable {
            get {
                return _isDragable;
            }
            set {
                if (_isDragable != value) {
                    _isDragable = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsDragable"));
                }
            }
        }


        // HasOptions
        #region HasOptions

        public bool HasOptions {
            // True for "ack_needed" and "silenced"; false for every other state, including an
            // empty one.
            get {
                if (Ack_State.CompareTo("ack_needed") == 0 || Ack_State.CompareTo("silenced") == 0) {
                    return true;
                } else {
                    return false;
                }
            }
        }
        #endregion HasOptions

        // EventSourceForDisplay
        #region EventSourceForDisplay
        private string _eventSourceForDisplay = "";

        public string EventSourceForDisplay {
            get {
                return _eventSourceForDisplay;
            }
            set {
                if (_eventSourceForDisplay.CompareTo(value) != 0) {
                    _eventSourceForDisplay = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("EventSourceForDisplay"));
                }
            }
        }
        #endregion EventSourceForDisplay

        /// <summary>
        /// Looks for list entries whose Name equals the input under a case-sensitive
        /// string.Compare, and appends whichever first and last names are present. For example,
        /// Name "operator", FirstName "Ann", LastName "Lee" gives "operator (Ann Lee)". A later
        /// match overwrites an earlier one. No match returns the input, and null returns null. Each
        /// element is cast to IEmployeeInfo in the loop, so an element of another type throws.
        /// </summary>
        public string GetCompleteUserName(string userName)
        {
            var result = userName;

            if (userName != null) {
                if (_users != null && _users.Count > 0) {
                    foreach (IEmployeeInfo user in _users) {


                        if (string.Compare(user.Name, userName) == 0) {

                            if (!string.IsNullOrEmpty(user.FirstName) && !string.IsNullOrEmpty(user.LastName)) {
                                result = user.Name + " (" + user.FirstName + " " + user.LastName + ")";
                            } else if (!string.IsNullOrEmpty(user.FirstName)) {
                                result = user.Name + " (" + user.FirstName + ")";
                            } else if (!string.IsNullOrEmpty(user.LastName)) {
                                result = user.Name + " (" + user.LastName + ")";
                            } else {
                                result = user.Name;
                            }
                        }
                    }
                }
            }

            return result;

        }
    }
}
