/*
 * Hosts the map view's startup, system tracking and server calls, with most shared state kept on
 * the MapViewModel.Instance singleton. The constructor reads the screen DPI, creates the two
 * popups and the recenter timer. Init awaits Initialize, runs ContinueInitialize for the usable
 * results and then shows one message per result. Start fires UpdateSystems every five seconds to
 * keep AllSystems in step with the host's connected systems. The remaining methods read and write
 * local files, and call the server through serClient with URIs built from BaseUri plus relative
 * links returned by the server.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DWGWrapper;
using Mapping.Serenity;
using Mapping.Util;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Mapping
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl, INotifyPropertyChanged
    {
        public bool ShouldShowThumbnailsInTooltip = true;

        /// <summary>
        /// Reading this property creates the folder whenever it is missing, so callers always get a
        /// path that exists. An exception from CreateDirectory, such as one for missing
        /// permissions, reaches whoever read the property.
        /// </summary>
        public string CommonAppDataFolder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dranetia\\OpsCenter\\Plugins\\Dranetia");
                if (!Directory.Exists(folder))
                { 
                    Directory.CreateDirectory(folder);
                }
                return folder;
            }
        }

        /// <summary>
        /// Reading this path goes through CommonAppDataFolder, so it also creates the plugin folder
        /// when it is missing.
        /// </summary>
        public string SystemIdPath
        {
            get
            {
                return Path.Combine(CommonAppDataFolder, "MappingSystemId.config");
            }
        }

        public IHost PluginHost { get; set; }

        public IOCCHost1 PluginOCCHost1 { get; set; }

        /// <summary>
        /// UpdateSystems does nothing while this is null, so the periodic timer is harmless until
        /// the host assigns it.
        /// </summary>
        public IOCCHostSerenity PluginOCCHostSerenity { get; set; }

        public IOCCPluginReserved PluginOCCReserved { get; set; }

        public IOCCHostJoystick PluginHostJoystick { get; set; }

        public IOCCPlugin1 Plugin1 { get; set; }

        public bool InitializingFirstTime = true;

        /// <summary>
        /// Stays true until Init has awaited Initialize and handled its result, including the
        /// result message.
        /// </summary>
        public bool Initializing = true;

        CancellationTokenSource loadCamerasTaskCancellation = new CancellationTokenSource();

        CancellationTokenSource loadMarkersTaskCancellation = new CancellationTokenSource();

        CancellationTokenSource loadDrawingMarkersTaskCancellation = new CancellationTokenSource();

        CancellationTokenSource mapCamerasTaskCancellation = new CancellationTokenSource();

        CancellationTokenSource centerOnCameraTaskCancellation = new CancellationTokenSource();

        public string AuthToken = string.Empty;

        /// <summary>
        /// Prefixed to every relative link the server returns to build request URIs. Its scheme
        /// also picks ws or wss for relative notifier addresses.
        /// </summary>
        private string BaseUri = string.Empty;
        readonly string tempPath = Path.GetTempPath();
        readonly string unAllowedPathChars = new string(Path.GetInvalidPathChars());
        readonly object _allDrawingMarkersLockObject = new object();

        Dictionary<string, List<MarkerAPI>> allDrawingMarkers = new Dictionary<string, List<MarkerAPI>>();
        Dictionary<string, CameraData> dictMovedCameraMarkers = new Dictionary<string, CameraData>();
        Dictionary<string, CameraData> dictNewCameraMarkers = new Dictionary<string, CameraData>();
        Dictionary<string, CameraData> dictDeletedCameraMarkers = new Dictionary<string, CameraData>();

        MainWindow dwgImportManager = new MainWindow();
        string updatedDWG = string.Empty;
        string existingDWG = string.Empty;

        bool isFirstLoad = true;

        List<string> ackNeededCameras = new List<string>();

        List<string> selectedCameras = new List<string>();
        List<string> selectedLayers = new List<string>();

        List<string> visibleLayers = new List<string>();

        double div = 1;
        string contentType = "dwg";
        List<string> allLayers = new List<string>();
        bool selectAllLayers = true;
        private SemaphoreSlim _updateCameraPreviewSem = new SemaphoreSlim(1);
        /// <summary>
        /// Keyed by camera type name; the value is an icon resource name. Immersive_360 and
        /// EvolutionCamera share the same 360 icon.
        /// </summary>
        private Dictionary<string, string> cameraCursorIcons = new Dictionary<string, string>
        {
            { "PTZ", "device-ptz-map-32x32-a" },
            { "Fixed", "device-fixed-map-32x32-a" },
            { "Immersive_180", "device-pano180-map-32x32-a" },
            { "Immersive_270", "device-pano270-map-32x32-a" },
            { "Immersive_360", "device-pano360-map-32x32-a" },
            { "EvolutionCamera", "device-pano360-map-32x32-a" }
        };

        CursorHelper helper = new CursorHelper();
        int _flikkeringCount = 2;

        /// <summary>
        /// Set in the constructor to screen DPI divided by 96: for example, 144 DPI gives 1.5. Both
        /// stay 1 when either axis would fall below 1.
        /// </summary>
        float _scaleX = 1;
        float _scaleY = 1;

        // Cached collection of camera recenter requests.
        Queue<Tuple<string, string>> _recenterRequestQueue = new Queue<Tuple<string, string>>();

        /// <summary>
        /// With a maximum count of 1, at most one UpdateSystems pass holds this at a time. The pass
        /// releases it inside its dispatcher delegate.
        /// </summary>
        private SemaphoreSlim _updateSystemsSem = new SemaphoreSlim(1, 1);

        #region Constructor

        public MainUserControl()
        {
            // A Graphics object for a zero window handle reads the screen's DPI; the using block
            // disposes it right after.
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                float dpiX = g.DpiX;
                float dpiY = g.DpiY;
                _scaleX = dpiX / 96;
                _scaleY = dpiY / 96;
                // If either axis is below 1, both axes reset to 1, so the scale never shrinks
                // drawing and X and Y stay consistent.
                if (_scaleX < 1 || _scaleY < 1)
                {
                    _scaleX = 1;
                    _scaleY = 1;
                }
            }

            // Registers ItemsLock with WPF for AvailableCameras. WPF then takes that lock when it
            // reads the collection, so code on other threads can change it as long as it holds the
            // same lock.
            BindingOperations.EnableCollectionSynchronization(MapViewModel.Instance.AvailableCameras, ItemsLock);
            InitializeComponent();

            //Camera Visible by default
            chkShowCameras.IsChecked = true;
            // Runs after InitializeComponent because content is an element created from the XAML.
            RenderOptions.SetBitmapScalingMode(this.content, BitmapScalingMode.HighQuality);
            this.GetBands();
            // Clears every trace listener in the process, including the default one, so Trace
            // output from any code goes nowhere.
            Trace.Listeners.Clear();
            initializeCursor();
            dtgFloorSelectList.DragEnter += OnListViewDragEnter;
            dtgAllCameras.PreviewMouseMove += dtgAllCameras_PreviewMouseMove;
            content.MouseLeftButtonDown += content_MouseLeftButtonDown;
            this.MouseLeave += MainUserControl_MouseLeave;
            // The primary screen's working area is read once here; later display changes do not
            // update it.
            workingRectangle = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            // Both popups start at 380 by 500. Each one is wired to its own set of handlers, so
            // they can be moved and closed independently.
            popup = new popUpChild();
            popup.Width = 380;
            popup.Height = 500;
            cameraListPopup = new popUpChild();
            cameraListPopup.Width = 380;
            cameraListPopup.Height = 500;
            popup.popUp_newSize_Changed += new popUpChild.PopUp_newSize_Changed(Popup_popUp_newSize_Changed);
            popup.popup_btnClose_Click += new popUpChild.Popup_btnClose_Click(Popup_popup_btnClose_Click);
            popup.popUp_Border_MouseDown += new popUpChild.PopUp_Border_MouseDown(Popup_popUp_Border_MouseDown);
            popup.popUp_TextBlock_MouseDown += new popUpChild.PopUp_TextBlock_MouseDown(Popup_popUp_TextBlock_MouseDown);
            popup.popUp_TextBox_PreviewMouseRightButtonUp += new popUpChild.PopUp_TextBox_PreviewMouseRightButtonUp(Popup_popUp_TextBox_PreviewMouseRightButtonUp);
            popup.popUp_TextBox_PreviewMouseDoubleClick += new popUpChild.PopUp_TextBox_PreviewMouseDoubleClick(Popup_popUp_TextBox_PreviewMouseDoubleClick);
            popup.popUp_SeExpander_Expanded += new popUpChild.PopUp_SeExpander_Expanded(Popup_popUp_SeExpander_Expanded);
            popup.popUp_ContentControl_Sizechanged += new popUpChild.PopUp_ContentControl_Sizechanged(Popup_popUp_ContentControl_Sizechanged);

            cameraListPopup.popUp_newSize_Changed += new popUpChild.PopUp_newSize_Changed(CameraListPopup_popUp_newSize_Changed);
            cameraListPopup.popup_btnClose_Click += new popUpChild.Popup_btnClose_Click(CameraListPopup_popup_btnClose_Click);
            cameraListPopup.popUp_Border_MouseDown += new popUpChild.PopUp_Border_MouseDown(CameraListPopup_popUp_Border_MouseDown);
            cameraListPopup.popUp_TextBlock_MouseDown += new popUpChild.PopUp_TextBlock_MouseDown(CameraListPopup_popUp_TextBlock_MouseDown);
            cameraListPopup.popUp_TextBox_PreviewMouseRightButtonUp += new popUpChild.PopUp_TextBox_PreviewMouseRightButtonUp(CameraListPopup_popUp_TextBox_PreviewMouseRightButtonUp);
            cameraListPopup.popUp_TextBox_PreviewMouseDoubleClick += new popUpChild.PopUp_TextBox_PreviewMouseDoubleClick(CameraListPopup_popUp_TextBox_PreviewMouseDoubleClick);
            cameraListPopup.popUp_Window_MouseEnter += CameraListPopup_popUp_Window_MouseEnter;
            cameraListPopup.popUp_Window_MouseLeave += CameraListPopup_popUp_Window_MouseLeave;

            // With AutoReset off, the timer fires once per Start and stays stopped until something
            // starts it again. The constructor only creates it.
            _recenterRequestTimer = new System.Timers.Timer(RECENTER_JOB_PROCESSING_INTERVAL_IN_MS)
            {
                AutoReset = false
            };
            _recenterRequestTimer.Elapsed += RecenterRequestTimerElapsed;
        }

        private void Popup_popUp_ContentControl_Sizechanged(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Disposes any earlier timer so repeated Start calls never leave two timers running. The
        /// new timer fires at once and then every five seconds on a thread-pool thread. The Task
        /// from UpdateSystems is not awaited; its errors are caught inside.
        /// </summary>
        public void Start()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            _timer = new System.Threading.Timer(_ =>
            {
                UpdateSystems();
            }, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(5));
        }


        /// <summary>
        /// Clears the view model, popups, zoom and images, then removes the drag handlers that Init
        /// adds. As an async void method it returns to the caller at the first await, and edit-mode
        /// close, layer refresh and recenter reset finish later in that order.
        /// </summary>
        private async void Reset()
        {
            MapViewModel.Instance.Reset();
            HidePopups();
            this.zoomAndPanControl.ZoomTo(0);
            ClearImages();
            this.GiveFeedback -= DragSource_GiveFeedback;
            this.QueryContinueDrag -= DragSourceContinue;
            await CloseEditMode();
            await ClearAndUpdateVisLayers();
            RecenterMapSystemReset();
        }

        public async void Init(string pluginStartupState)
        {
            // An empty or null startup state marks this as a new launch rather than one restored
            // from saved state.
            MapViewModel.Instance.IsNewPluginLaunch = string.IsNullOrEmpty(pluginStartupState);
            // Reset removes these same two handlers.
            this.GiveFeedback += DragSource_GiveFeedback;
            this.QueryContinueDrag += DragSourceContinue;
            busyIndicator.IsBusy = true;
            UpdateIndicatorText("Initializing...");
            MapViewModel.Instance.CameraVisibility = "Hide Cameras";
            MapViewModel.Instance.IsToShowCamIcon = true;
            MapViewModel.Instance.EnableShowHideCameras = true;
            MapViewModel.Instance.ExportButtonIsEnabled = true;
            // The busy indicator stays up only while Initialize runs. Everything after this runs
            // on the UI thread, so ContinueInitialize and the messages follow in order.
            var result = await this.Initialize(pluginStartupState);
            busyIndicator.IsBusy = false;

            MapViewModel.Instance.UseAlternateIconPTZ = global::Mapping.Properties.Settings.Default.UseAlternateIconPTZ;
            MapViewModel.Instance.UseAlternateIconFixed = global::Mapping.Properties.Settings.Default.UseAlternateIconFixed;
            MapViewModel.Instance.StartingZoomLevelFor16 = global::Mapping.Properties.Settings.Default.StartingZoomLevelFor16x16CameraIcon;
            MapViewModel.Instance.StartingZoomLevelFor32 = global::Mapping.Properties.Settings.Default.StartingZoomLevelFor32x32CameraIcon;
            MapViewModel.Instance.HasViewMapsPrivilage = true;

            // NoDWG and NoMaps still have a usable system, so they get the same continuation as
            // OK. Every other result skips it and only gets its message below.
            switch (result)
            {
                // all is fine..now do the rest
                case InitializeReturn.OK:
                case InitializeReturn.NoDWG:
                case InitializeReturn.NoMaps:
                    {
                        this.ContinueInitialize();
                    }
                    break;

                default:
                    break;

            }

            UpdateIndicatorText("Loading...");
            isFirstLoad = false;

            string message;

            // Final handling
            switch (result)
            {
                case InitializeReturn.UnableToLocateImagePath:
                    {
                        ShowCustomMessage("Unable to locate image path. Please make sure the plugin and all it's assets are installed correctly.", "OK", false, "Error", customMsgWidth);
                    }
                    break;

                case InitializeReturn.NoAccess:
                    {
                        MapViewModel.Instance.HasViewMapsPrivilage = false;
                        message = "There are no maps for this system to which you have access.\nPlease have your administrator create a map, or give you appropriate permissions to view maps.";
                        ShowCustomMessage(message, "OK", false, "Permissions", customMsgWidth);
                    }
                    break;

                case InitializeReturn.NoMaps:
                    {
                        message = "There are no maps for this system. Would you like to create one?";
                        // The callback receives whether the first button ("Yes") was chosen. Only
                        // then does the add-floor flow start, with btnAddFloor as the sender.
                        ShowCustomMessage(message, "Yes", false, "Maps", customMsgWidth, "No", (isYesClicked) =>
                        {
                            if (isYesClicked)
                            {
                                this.btnUpdateMap_Click(this.btnAddFloor);
                            }
                        });
                    }
                    break;

                case InitializeReturn.NoMapFile:
                    {
                        message = "There is currently no map file to display.";
                        ShowCustomMessage(message, "OK", false, "Maps", customMsgWidth);
                    }
                    break;

                case InitializeReturn.NoDWG:
                    {
                        message = "There is no DWG file associated with this drawing. Please upload a DWG file.";
                        ShowCustomMessage(message, "OK", false, "DWG File", customMsgWidth);
                        // Opens the update-map flow at once with a plain object as sender, without
                        // waiting for the message to be dismissed.
                        this.btnUpdateMap_Click(new object());
                    }
                    break;

                case InitializeReturn.ConnectivityError:
                    {
                        message = "Unable to connect to the server specified. Please check the network connectivity";
                        ShowCustomMessage(message, "OK", false, "Error", customMsgWidth);
                    }
                    break;

                case InitializeReturn.OK:
                    break;
            }

            UpdateIndicatorText("");
            // Cleared only after every result path has run, so code checking this flag treats the
            // whole startup, messages included, as initialization.
            Initializing = false;
        }

        private async Task UpdateSystems()
        {
            if (PluginOCCHostSerenity == null)
            {
                return;
            }

            // If a pass is still running, this tick returns instead of waiting. The next
            // five-second tick tries again, so ticks never pile up.
            if (_updateSystemsSem.CurrentCount == 0)
            {
                return;
            }

            _updateSystemsSem.Wait();
            // BeginInvoke runs the async delegate on the UI thread. The awaited operation
            // completes when the delegate reaches its first await, not when the update ends. That
            // is why the semaphore is released inside the delegate: the guard covers the whole
            // pass.
            await Application.Current.Dispatcher.BeginInvoke((Action)async delegate
            {
                try
                {
                    int allSystemsCount = MapViewModel.Instance.AllSystems.Count;
                    // The host call runs on the thread pool so the UI thread stays free. The code
                    // after it resumes on the dispatcher, where AllSystems can be changed.
                    var allSystems = await Task.Run(() => PluginOCCHostSerenity.GetConnectedSystems());
                    // Systems are matched by Id, so an existing entry keeps its object even if the
                    // fresh one differs in other fields.
                    foreach (var system in allSystems)
                    {
                        if (!MapViewModel.Instance.AllSystems.Any(sys => sys.Id == system.Id))
                        {
                            MapViewModel.Instance.AllSystems.Add(system);
                        }
                    }

                    // ToList takes a snapshot of the entries to remove before removing them,
                    // because removing while enumerating the live collection would throw.
                    foreach (var remove in MapViewModel.Instance.AllSystems.Where(sys => !allSystems.Any(s => s.Id == sys.Id)).ToList())
                    {
                        MapViewModel.Instance.AllSystems.Remove(remove);
                    }

                    // The selection is kept if its Id is still present. If it is missing or blank,
                    // the first system is selected. With no systems at all, the stale selection is
                    // left as it is.
                    var id = MapViewModel.Instance.SelectedSystem?.Id;
                    if (string.IsNullOrWhiteSpace(id) || !MapViewModel.Instance.AllSystems.Any(s => s.Id == id))
                    {
                        if (MapViewModel.Instance.AllSystems.Count > 0)
                        {
                            MapViewModel.Instance.SelectedSystem = MapViewModel.Instance.AllSystems.FirstOrDefault();
                        }
                    }

                    // Layout is redone only when the count changes. Swapping one system for
                    // another leaves the count the same and triggers no resize.
                    if (allSystemsCount != MapViewModel.Instance.AllSystems.Count)
                    {
                        Handle_UserControl_SizeChanged();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log("UpdateSystems() error", ex);
                }

                // Placed after the catch, so a pass that throws still frees the semaphore for the
                // next tick.
                _updateSystemsSem.Release();
            });
        }

        /// <summary>
        /// Turns the two zoom settings, given as percentages, into band thresholds and widths. A
        /// threshold is 100 divided by the setting: 50 gives 2, and 200 gives 0.5. If a setting is
        /// zero, negative or unreadable, it falls back to 1 for the first threshold and 0 for the
        /// second.
        /// </summary>
        public void GetBands()
        {
            double oneSixteenthThreshold = 0;
            double oneThirtySecondThreshold = 0;

            try
            {
                // read from config
                int myInt1 = Properties.Settings.Default.StartingZoomLevelFor16x16CameraIcon;
                int myInt2 = Properties.Settings.Default.StartingZoomLevelFor32x32CameraIcon;
                oneSixteenthThreshold = Convert.ToDouble(myInt1);
                oneThirtySecondThreshold = Convert.ToDouble(myInt2);
            }
            catch (Exception ex)
            {
                Logger.Log("Reading value from Config:", ex);
            }

            if (oneSixteenthThreshold > 0)
                MapViewModel.Instance.BandThreshold1 = Convert.ToDouble(1 / (oneSixteenthThreshold / 100));
            else
                MapViewModel.Instance.BandThreshold1 = 1;

            if (oneThirtySecondThreshold > 0)
                MapViewModel.Instance.BandThreshold2 = Convert.ToDouble(1 / (oneThirtySecondThreshold / 100));
            else
                MapViewModel.Instance.BandThreshold2 = Convert.ToDouble(0);

            // Width1 is (t32 - t16) / 80000. For example, settings 400 and 800 give 400 / 80000 =
            // 0.005. It is negative if the 32x32 level is below the 16x16 level.
            double width1 = oneThirtySecondThreshold - oneSixteenthThreshold;
            width1 = width1 / 10;
            width1 = width1 / 8;
            width1 = width1 / 1000;
            MapViewModel.Instance.BandWidth1 = width1;

            // Every branch below overwrites this value. Each one computes (3000 - t32) / 1600 plus
            // a tier offset of 0, 1, 1.3 or 1.5. For example, 1000 gives 1.25 and 2000 gives 0.625
            // + 1 = 1.625.
            double width2 = 1.5625;
            if (oneThirtySecondThreshold <= 1200)
            {
                width2 = 3000 - oneThirtySecondThreshold;
                width2 = width2 / 10;
                width2 = width2 / 16;
                width2 = width2 / 10;
            }
            else if (oneThirtySecondThreshold <= 2400)
            {
                width2 = 3000 - oneThirtySecondThreshold;
                width2 = width2 / 10;
                width2 = width2 / 16;
                width2 = width2 / 10;
                width2 = width2 + 1;
            }
            else if (oneThirtySecondThreshold <= 2600)
            {
                width2 = 3000 - oneThirtySecondThreshold;
                width2 = width2 / 10;
                width2 = width2 / 16;
                width2 = width2 / 10;
                width2 = width2 + 1.3;
            }
            else
            {
                width2 = 3000 - oneThirtySecondThreshold;
                width2 = width2 / 10;
                width2 = width2 / 16;
                width2 = width2 / 10;
                width2 = width2 + 1.5;
            }
            MapViewModel.Instance.BandWidth2 = width2;
        }

        private void content_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ClosePopUp(sender);
        }
        /// <summary>
        /// Closes the tooltip and both popups and detaches the tooltip's Opened handler. Only when
        /// the sender is an Image does it reset that camera's thumbnail flags. A thumbnail can be
        /// shown again only if the camera has a snapshot URL.
        /// </summary>
        private void ClosePopUp(object sender)
        {
            toolTiPopUp.IsOpen = false;
            if (popup.Visibility == Visibility.Visible)
                popup.Hide();
            if (cameraListPopup.Visibility == Visibility.Visible)
                cameraListPopup.Hide();
            toolTiPopUp.Opened -= toolTiPopUp_Opened;
            showSnapShot = false;
            Image im = sender as Image;
            if (im == null)
                return;
            CameraData cam = im.DataContext as CameraData;
            cam.IsThumbnailBeingLoaded = false;
            cam.CanDisplayThumbnail = !string.IsNullOrEmpty(cam.SnapShotURL);
        }

        private void MainUserControl_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Marshals the text change to the UI thread, so any thread can call this. A null status
        /// clears the text. Init does not await it, so updates apply in the order they were queued.
        /// </summary>
        private Task UpdateIndicatorText(string status = null)
        {
            return Application.Current.Dispatcher.InvokeAsync(() => busyIndicator.BusyContent = status ?? "").Task;
        }

        /// <summary>
        /// Makes up to three immediate attempts, with no delay between them. Only IOException is
        /// retried; any other exception reaches the caller. After the third IOException the error
        /// is logged and the method returns without signalling failure. Two failures followed by a
        /// success is three attempts in total.
        /// </summary>
        public static void WriteDataToFile(string data, string filePath)
        {
            int retries = 3;
            int i = 0;
            while (true)
            {
                try
                {
                    System.IO.File.WriteAllText(filePath, data);
                }
                catch (IOException ex)
                {
                    i++;
                    if (i >= retries)
                    {
                        Logger.Log("Error writing to file: [" + filePath + "]: ", ex);
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                // Reached only after a successful write, which ends the loop.
                break;
            }
        }

        /// <summary>
        /// Returns null both for a missing file and for any read error (after logging it), so
        /// callers cannot tell the two apart.
        /// </summary>
        public static string ReadDataFromFile(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                return null;
            }
            try
            {
                return System.IO.File.ReadAllText(filePath);
            }
            catch (Exception ex)
            {
                Logger.Log("Error reading from file: [" + filePath + "]: ", ex);
                return null;
            }
        }

        #region UI Enable/Disable

        /// <summary>
        /// Dispatcher.Invoke is synchronous: a background caller blocks until all seven controls
        /// are updated on the UI thread.
        /// </summary>
        private void EnableDisableTopBarControls(bool enabled)
        {
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                btnEdit.IsEnabled = enabled;
                cboSystems.IsEnabled = enabled;
                cboGamingFloor.IsEnabled = enabled;
                chkShowCameras.IsEnabled = enabled;
                btnZoomOut.IsEnabled = enabled;
                zoomSlider.IsEnabled = enabled;
                btnZoomIn.IsEnabled = enabled;
            }));
        }

        private void EnableTopBarControls()
        {
            EnableDisableTopBarControls(true);
        }

        private void DisableTopBarControls()
        {
            EnableDisableTopBarControls(false);
        }

        #endregion

        #region System Notification

        /// <summary>
        /// Requests an event notifier for the given system and returns its websocket address.
        /// </summary>
        /// <returns></returns>
        internal async Task<string> GetSerEventNotifierAsync(SystemAPI system, bool userNotifications = false)
        {
            // The system's event_wss link is relative and is appended to BaseUri.
            string uri = $"{BaseUri}{system._links.event_wss}";
            if (!String.IsNullOrEmpty(uri))
            {
                var request = BuildSerNotificationRequest(userNotifications);
                try
                {
                    // Posts the subscription request. A non-success status shows a server error
                    // and returns null. A null response, or an exception that is logged, also ends
                    // in null.
                    var response = await serClient.PostSerenityResource<SerNotificationRequest>(uri, request);
                    if (response != null)
                    {
                        if (response.IsSuccessStatusCode() == false)
                        {
                            ShowCustomMessage("Server Error : " + response.StatusCode, "OK", false, "Error", 480);
                            return null;
                        }

                        // The Location header carries the notifier address. An absolute ws or wss
                        // address is used as given. A relative path is joined to serClient's IP
                        // and port, with wss chosen when BaseUri starts with https and ws
                        // otherwise.
                        string locationHeader = response.Headers["Location"].ToString();

                        UriBuilder address;
                        if (locationHeader.StartsWith("ws://") || locationHeader.StartsWith("wss://"))
                        {
                            address = new UriBuilder(locationHeader);
                        }
                        else
                        {
                            address = new UriBuilder(BaseUri.StartsWith("https") ? "wss" : "ws", serClient.IP, serClient.Port, locationHeader);
                        }
                        locationHeader = address.Uri.ToString();

                        // Unescaping turns percent-encoded characters that UriBuilder introduced
                        // back into literal ones before the address is returned.
                        locationHeader = System.Uri.UnescapeDataString(locationHeader);
                        return locationHeader;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log("Error occured", ex);
                }
            }
            return null;
        }

        /// <summary>
        /// With user notifications only the flag is set and situation_types stays unset. Otherwise
        /// the request lists exactly 13 system situation types: push, acknowledgement, device
        /// online and offline, bookmark changes and tag changes.
        /// </summary>
        private SerNotificationRequest BuildSerNotificationRequest(bool userNotifications) {
            SerNotificationRequest request = new SerNotificationRequest();
            request.user_notification = userNotifications;
            if(!userNotifications) {
                request.situation_types = new List<string>();
                request.situation_types.Add("system/client_push");
                request.situation_types.Add("system/client_push_ack");
                request.situation_types.Add("system/device_online");
                request.situation_types.Add("system/device_offline");
                request.situation_types.Add("system/bookmark_added");
                request.situation_types.Add("system/bookmark_modified");
                request.situation_types.Add("system/bookmark_removed");
                request.situation_types.Add("system/tag_linked");
                request.situation_types.Add("system/tag_unlinked");
                request.situation_types.Add("system/tag_removed");
                request.situation_types.Add("system/tag_modified");
                request.situation_types.Add("system/tag_merged");
                request.situation_types.Add("system/tag_added");
            }

            return request;
        }
        #endregion

        #region DRAWING API

        /// <summary>
        /// Updates the given drawings
        /// </summary>
        /// <returns></returns>
        private async Task<DrawingCollectionAPI> UpdateDrawingsOrder(List<string> orderList)
        {
            // Reads the full drawing collection, replaces only its index with orderList and
            // patches the whole object back to the same URI.
            string uri = $"{BaseUri}{SystemCache._links.drawings}";
            Logger.Log(string.Format("GET: {0}", uri));
            DrawingCollectionAPI head = await serClient.GetSerenityResource<DrawingCollectionAPI>(uri, APIVersion.contentSerenityResponseType);
            // The status code is compared as the string "200". Any other value shows an error and
            // returns null, and no PATCH is sent.
            if (head.httpStatusCode.Equals("200"))
            {
                head.index = orderList;
                // A PATCH the server rejects or fails gives no response: the user sees that the
                // order was not saved and the caller receives null.
                using (var patchResponse = await serClient.PatchSerenityResource<DrawingCollectionAPI>(uri, head))
                {
                    if (patchResponse == null)
                    {
                        this.ShowCustomMessage("Server Error : the map order was not saved.", "OK", false, "Error!", 480);
                        head = null;
                    }
                }
            }
            else
            {
                this.ShowCustomMessage("Server Error :" + head.httpStatusCode, "OK", false, "Error!", 480);
                head = null;
            }
            return head;
        }

        #endregion

        #region Get Member API

        /// <summary>
        /// GET  DataSourceUserInfo
        /// </summary>
        private async Task<DataSourceUserInfo> GetUserInfoAsync(CameraData selectedCamera)
        {
            Logger.Log(string.Format("Get User Info."));
            // The camera's multiview link is relative and is appended to BaseUri. The result is
            // whatever the typed GET returns.
            string memberlink = selectedCamera.LinkInfo.multiview;
            string uri = $"{BaseUri}{memberlink}";
            return await serClient.GetSerenityResource<DataSourceUserInfo>(uri, APIVersion.contentSerenityResponseType);
        }

        /// <summary>
        /// GET DataStorageInfoAsync
        /// </summary>
        private async Task<DataStorageInfo> GetDataStorageInfoAsync(CameraData selectedCamera)
        {
            Logger.Log(string.Format("Get User Info."));
            // Same pattern as GetUserInfoAsync, but it uses the camera's data_storages link.
            string memberlink = selectedCamera.LinkInfo.data_storages;
            string uri = $"{BaseUri}{memberlink}";
            return await serClient.GetSerenityResource<DataStorageInfo>(uri, APIVersion.contentSerenityResponseType);
        }

        private async Task<Member> GetAggregatedSystemNameAsync(string memberlink)
        {
            Logger.Log(string.Format("Get Aggregated System Name."));
            // memberlink must be a relative path; it is appended directly to BaseUri.
            string uri = $"{BaseUri}{memberlink}";
            return await serClient.GetSerenityResource<Member>(uri, APIVersion.contentSerenityResponseType);
        }


        #endregion

    }
}
