/*
 * Holds the shared state of the mapping UI in one eagerly created instance reached through
 * Instance. That state covers the camera, map, tag, layer, storage and status collections, the
 * zoom and pan values of the map content, status-bar flags and privileges, and popup arrow
 * placement. Most setters store the value and raise PropertyChanged through OnPropertyChanged so
 * WPF bindings refresh. Some raise it only when the value actually changes. Reset returns the
 * map-related values to their defaults and clears most collections in place.
 * DataSourceInfoStatusModel is the immutable item type held in Statuses.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using Mapping.Serenity;
using Mapping.Util;
using Dranetia.Phoenix;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.PluginHostInterfaces;
using Xceed.Wpf.Toolkit;
using System.Windows.Controls;

namespace Mapping
{
    public class MapViewModel : INotifyPropertyChanged
    {
        #region Private singleton
        /// <summary>
        /// Built by the static initializer before first use; since the constructor is private, this
        /// is the only instance and every caller shares it.
        /// </summary>
        private static MapViewModel instance = new MapViewModel();
        #endregion

        #region Views/Data Arrays
        /// <summary>
        /// AllCameras and AvailableCameras expose these two fields without setters, so bound views
        /// keep seeing the same collection objects; Reset and GenerateMap change only their
        /// contents.
        /// </summary>
        private ObservableCollection<CameraData> allCams = new ObservableCollection<CameraData>();
        private ObservableCollection<CameraData> availableCams = new ObservableCollection<CameraData>();
        private ObservableCollection<VisibleLayersCheckBox> _visLayers = new ObservableCollection<VisibleLayersCheckBox>();
        private ObservableCollection<string> allTags = new ObservableCollection<string>();
        private ObservableCollection<string> selectedTags = new ObservableCollection<string>();
        private ObservableCollection<string> userViewing = new ObservableCollection<string>();
        private ObservableCollection<DataStorage> dataStorage = new ObservableCollection<DataStorage>();
        private ObservableCollection<DataSourceInfoStatusModel> _statuses = new ObservableCollection<DataSourceInfoStatusModel>();

        /// <summary>
        /// Assigned only inside this class; IsMultiSystemMode reads its count.
        /// </summary>
        public ObservableCollection<SystemInfo> AllSystems { get; private set; }
        #endregion

        #region Map Properties
        /// <summary>
        /// Separate from _fileInEditMode; Reset empties FileInEditMode but leaves this value as it
        /// is.
        /// </summary>
        private string _mapInEditMode;
        private double contentScale = 1;
        private double contentOffsetX = 0;
        private double contentOffsetY = 0;
        private double contentWidth = 2666; // this is a fallback. need to calculate actual value as map gets loaded
        private double contentHeight = 2000; // this is a fallback. need to calculate actual value as map gets loaded
        private double contentViewportWidth;
        private double contentViewportHeight;
        private string mapSource = string.Empty;
        private bool isCurrentMapInEditMode = false;
        private BitmapImage mapSourceImage;
        #endregion

        #region Status Bar Properties
        private bool _isCurrentFileDWG = false;
        private bool _isToShowCamIcon = false;
        private bool _enableShowHideCameras = false;
        private bool _enableDisableEditPanel = false;
        private bool _enableDisablePreferencesPanel = false;
        private bool _hasManageMapsPrivilage = false;
        private bool _hasViewMapsPrivilage = false;
        private bool _hasPlaceCameraPrivilage = false;
        private bool _isCurrentDrawingFreeToEdit = false;
        private string _cameraVisibility;
        private string _fileInEditMode;
        private string _isBusyMessage;
        private string _systemName;
        private bool _exportButtonIsEnabled;
        private Dock _arrowDock;
        private Dock _arrowPosition;
        private Thickness _margin = new Thickness();
        private SystemInfo _selectedSystem;
        #endregion

        /// <summary>
        /// Private, so other code goes through Instance; it creates the two collections that field
        /// initializers do not.
        /// </summary>
        private MapViewModel()
        {
            AvailableMaps = new ObservableCollection<DrawingAPI>();
            AllSystems = new ObservableCollection<SystemInfo>();
        }

        #region Singleton properties
        public static MapViewModel Instance
        {
            get { return MapViewModel.instance; }
        }

        /// <summary>
        /// Computed on every read and never raised through PropertyChanged here; e.g. one system
        /// gives false, two give true.
        /// </summary>
        public bool IsMultiSystemMode
        {
            get
            {
                return (AllSystems.Count > 1);
            }
        }

        /// <summary>
        /// Plain auto-property; setting it raises no PropertyChanged.
        /// </summary>
        public bool IsNewPluginLaunch { get; set; }

        public SystemInfo SelectedSystem
        {
            get
            {
                return _selectedSystem;
            }
            set
            {
                // The reference comparison skips the notification when the same SystemInfo is
                // assigned again.
                if (_selectedSystem != value)
                {
                    _selectedSystem = value;
                    OnPropertyChanged("SelectedSystem");

                }
            }
        }

        /// <summary>
        /// contentScale is written to the field directly, so no ContentScale notification is raised
        /// for it. The other scalar values go through their setters and do notify. Collections are
        /// cleared in place rather than replaced, which keeps existing bindings attached.
        /// SelectedTags, UserViewing, Statuses, AllSystems and MapInEditMode are left untouched.
        /// </summary>
        public void Reset()
        {
            this.contentScale = 1;
            this.ContentOffsetX = 0;
            this.ContentOffsetY = 0;
            this.ContentWidth = 2666; // this is a fallback. need to calculate actual value as map gets loaded
            this.ContentHeight = 2000; // this is a fallback. need to calculate actual value as map gets loaded
            this.ContentViewportWidth = 0;
            this.ContentViewportHeight = 0;
            this.MapSource = string.Empty;
            this.IsCurrentMapInEditMode = false;
            this.IsCurrentFileDWG = false;
            ExportButtonIsEnabled = false;
            this.IsCurrentDrawingFreeToEdit = false;
            this.MapSourceImage = null;
            this.FileInEditMode = string.Empty;
            this.VisLayers.Clear();
            this.AvailableCameras.Clear();
            this.AvailableMaps.Clear();
            this.AllTags.Clear();
            this.AllCameras.Clear();
            this.DataStrorage.Clear();
        }
        #endregion
        #region Generate Map

        /// <summary>
        /// To Generate a Map with Test Data
        /// </summary>
        public void GenerateMap()
        {
            // Fills AvailableCameras, and not AllCameras, with 100 test cameras. Each is 100 by
            // 100, marked as mapped, with ids "0" to "99" and a random Fixed or PTZ type. x steps
            // by 60 and wraps to a new row once it reaches 100, so each row holds two cameras:
            // (0,0), (60,0), (0,60), (60,60) and so on, up to y = 2940.
            Random rnd = new Random();
            CameraType ct = CameraType.Fixed;
            double x = 0;
            double y = 0;
            for (int i = 0; i < 100; i++)
            {
                // Next(2) returns 0 or 1, so the switch always sets one of its two cases.
                int num = rnd.Next(2);

                switch (num)
                {
                    case 0: ct = CameraType.Fixed; break;
                    case 1: ct = CameraType.PTZ; break;
                }
                CameraData camData = new CameraData(){CenterX = x, CenterY = y, Width = 100, Height = 100, CamType = ct, Id = i.ToString(), IsMapped = true};
                AvailableCameras.Add(camData);
                x += 60;
                if (x >= 100)
                {
                    x = 0;
                    y += 60;
                }
            }
        }

        #endregion

        #region Publish properties
        public bool EnableDisableEditPanel
        {
            get
            {
                return _enableDisableEditPanel;
            }
            set
            {
                _enableDisableEditPanel = value;
                OnPropertyChanged("EnableDisableEditPanel");
            }
        }
        public bool EnableDisablePreferencesPanel
        {
            get
            {
                return _enableDisablePreferencesPanel;
            }
            set
            {
                _enableDisablePreferencesPanel = value;
                OnPropertyChanged("EnableDisablePreferencesPanel");
            }
        }
        public bool EnableShowHideCameras
        {
            get
            {
                return _enableShowHideCameras;
            }
            set
            {
                _enableShowHideCameras = value;
                OnPropertyChanged("EnableShowHideCameras");
            }
        }
        public bool IsToShowCamIcon
        {
            get
            {
                return _isToShowCamIcon;
            }
            set
            {
                // Notifies only on a real change, unlike the neighbouring flags, which notify on
                // every assignment.
                if (value != _isToShowCamIcon)
                {
                    _isToShowCamIcon = value;
                    OnPropertyChanged("IsToShowCamIcon");
                }
            }
        }
        public string CameraVisibility
        {
            get
            {
                return _cameraVisibility;
            }
            set
            {
                _cameraVisibility = value;
                OnPropertyChanged("CameraVisibility");
            }
        }
        public string FileInEditMode
        {
            get
            {
                return _fileInEditMode;
            }
            set
            {
                _fileInEditMode = value;
                OnPropertyChanged("FileInEditMode");
            }
        }
        public string MapInEditMode
        {
            get
            {
                return _mapInEditMode;
            }
            set
            {
                _mapInEditMode = value;
                OnPropertyChanged("MapInEditMode");
            }
        }
        public bool ExportButtonIsEnabled
        {
            get
            {
                return _exportButtonIsEnabled;
            }
            set
            {
                _exportButtonIsEnabled = value;
                OnPropertyChanged("ExportButtonIsEnabled");
            }
        }
        public bool IsCurrentFileDWG
        {
            get
            {
                return _isCurrentFileDWG;
            }
            set
            {
                _isCurrentFileDWG = value;
                OnPropertyChanged("IsCurrentFileDWG");
            }
        }
        public bool HasManageMapsPrivilage
        {
            get
            {
                return _hasManageMapsPrivilage;
            }
            set
            {
                _hasManageMapsPrivilage = value;
                OnPropertyChanged("HasManageMapsPrivilage");
            }
        }
        public bool HasPlaceCameraPrivilage
        {
            get
            {
                return _hasPlaceCameraPrivilage;
            }
            set
            {
                _hasPlaceCameraPrivilage = value;
                OnPropertyChanged("HasPlaceCameraPrivilage");
            }
        }
        public bool HasViewMapsPrivilage
        {
            get
            {
                return _hasViewMapsPrivilage;
            }
            set
            {
                _hasViewMapsPrivilage = value;
                OnPropertyChanged("HasViewMapsPrivilage");
            }
        }
        public bool IsCurrentDrawingFreeToEdit
        {
            get
            {
                return _isCurrentDrawingFreeToEdit;
            }
            set
            {
                _isCurrentDrawingFreeToEdit = value;
                OnPropertyChanged("IsCurrentDrawingFreeToEdit");
            }
        }
        public ObservableCollection<VisibleLayersCheckBox> VisLayers
        {
            get
            {
                return _visLayers;
            }
            set
            {
                // A notification goes out only when a different collection instance is assigned;
                // Reset clears whichever instance is current at that moment.
                if (_visLayers != value)
                {
                    _visLayers = value;
                    OnPropertyChanged("VisLayers");
                }
            }
        }
        public ObservableCollection<string> AllTags
        {
            get
            {
                return allTags;
            }
            set
            {
                if (allTags != value)
                {
                    allTags = value;
                    OnPropertyChanged("AllTags");
                }
            }
        }
        public ObservableCollection<string> SelectedTags
        {
            get
            {
                return selectedTags;
            }
            set
            {
                if (selectedTags != value)
                {
                    selectedTags = value;
                    OnPropertyChanged("SelectedTags");
                }
            }
        }
        /// <summary>The id of the drawing shown, set when the floor changes.</summary>
        public string CurrentDrawingId { get; set; }

        /// <summary>The markers of the drawing shown.</summary>
        public System.Collections.Generic.List<MarkerAPI> Markers { get; set; }

        /// <summary>The camera of this name among all cameras, or null.</summary>
        public CameraData GetCurrentlySelectedCamera(string cameraName)
        {
            // Matches CameraName exactly and case-sensitively. With repeated names, the first in
            // collection order wins, and null comes back when nothing matches or the collection is
            // empty.
            return System.Linq.Enumerable.FirstOrDefault(AllCameras ?? new ObservableCollection<CameraData>(), c => c.CameraName == cameraName);
        }

        public ObservableCollection<CameraData> AllCameras
        {
            get
            {
                return this.allCams;
            }
        }
        public ObservableCollection<CameraData> AvailableCameras
        {
            get
            {
                return this.availableCams;
            }
        }
        /// <summary>
        /// Auto-property without notification, so assigning a new collection does not update
        /// bindings; Add and Clear on the current collection still raise collection-changed events.
        /// </summary>
        public ObservableCollection<DrawingAPI> AvailableMaps { get; set; }
        public BitmapImage MapSourceImage
        {
            get
            {
                return mapSourceImage;
            }
            set
            {
                // A reference check, so assigning the same BitmapImage again raises nothing.
                if (mapSourceImage != value)
                {
                    mapSourceImage = value;
                    OnPropertyChanged("MapSourceImage");
                }
            }
        }
        public string MapSource
        {
            get
            {
                return mapSource;
            }
            set
            {
                mapSource = value;
                OnPropertyChanged("MapSource");
            }
        }
        public bool IsCurrentMapInEditMode
        {
            get
            {
                return isCurrentMapInEditMode;
            }
            set
            {
                isCurrentMapInEditMode = value;
                OnPropertyChanged("IsCurrentMapInEditMode");
            }
        }
        /// <summary>
        /// The content scale, offset and size properties raise PropertyChanged on every set, even
        /// when the value is unchanged.
        /// </summary>
        public double ContentScale
        {
            get
            {
                return contentScale;
            }
            set
            {
                contentScale = value;
                OnPropertyChanged("ContentScale");
            }
        }
        public double ContentOffsetX
        {
            get
            {
                return contentOffsetX;
            }
            set
            {
                contentOffsetX = value;
                OnPropertyChanged("ContentOffsetX");
            }
        }
        public double ContentOffsetY
        {
            get
            {
                return contentOffsetY;
            }
            set
            {
                contentOffsetY = value;
                OnPropertyChanged("ContentOffsetY");
            }
        }
        public double ContentWidth
        {
            get
            {
                return contentWidth;
            }
            set
            {
                contentWidth = value;
                OnPropertyChanged("ContentWidth");
            }
        }
        public double ContentHeight
        {
            get
            {
                return contentHeight;
            }
            set
            {
                contentHeight = value;
                OnPropertyChanged("ContentHeight");
            }
        }
        public double ContentViewportWidth
        {
            get
            {
                return contentViewportWidth;
            }
            set
            {
                contentViewportWidth = value;
                OnPropertyChanged("ContentViewportWidth");
            }
        }
        public double ContentViewportHeight
        {
            get
            {
                return contentViewportHeight;
            }
            set
            {
                contentViewportHeight = value;
                OnPropertyChanged("ContentViewportHeight");
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The getter always returns the same fixed message; the setter discards the assigned value
        /// and only raises PropertyChanged.
        /// </summary>
        public string RestrictionMessage
        {
            get
            {
                return "You can only update DWG-based maps with DWG files. If you want to use PNG or JPEG files, you must create a new map.";
            }
            set
            {
                OnPropertyChanged("RestrictionMessage");
            }
        }
        public string IsBusyMessage
        {
            get
            {
                return _isBusyMessage;
            }
            set
            {
                _isBusyMessage = value;
                OnPropertyChanged("IsBusyMessage");
            }
        }
        public ObservableCollection<string> UserViewing
        {
            get
            {
                return userViewing;
            }
            set
            {
                if (userViewing != value)
                {
                    userViewing = value;
                    OnPropertyChanged("UserViewing");
                }
            }
        }

        public ObservableCollection<DataStorage> DataStrorage
        {
            get
            {
                return dataStorage;
            }
            // Replacing the collection notifies DataStrorage only; IsNoRecorderWarningVisible,
            // which is derived from it, gets no notification of its own.
            set
            {
                if (dataStorage != value)
                {
                    dataStorage = value;
                    OnPropertyChanged("DataStrorage");
                }
            }
        }

        /// <summary>
        /// Its items are the model type that DataSourceInfoStatusToIconConverter turns into status
        /// icons.
        /// </summary>
        public ObservableCollection<DataSourceInfoStatusModel> Statuses
        {
            get
            {
                return _statuses;
            }
            set
            {
                if ( _statuses != value )
                {
                    _statuses = value;
                    OnPropertyChanged( "Statuses" );
                }
            }
        }

        /// <summary>
        /// To show or hide the Recorder warning message
        /// </summary>
        public bool IsNoRecorderWarningVisible
        {
            // True when DataStrorage is null or empty, and false as soon as it holds one entry; it
            // is recomputed on each read.
            get
            {
                if (DataStrorage != null && DataStrorage.Count > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public string SystemName
        {
            get
            {
                return _systemName;
            }
            set
            {
                _systemName = value;
                OnPropertyChanged("SystemName");
            }
        }

        /// <summary>
        /// These tuning values are plain auto-properties that raise no PropertyChanged when set.
        /// </summary>
        public int UseAlternateIconPTZ { get; set; }

        public int UseAlternateIconFixed { get; set; }

        public int LastAdjustedZoomLevel { get; set; }

        public double BandThreshold1 { get; set; }

        public double BandThreshold2 { get; set; }

        public double BandWidth1 { get; set; }

        public double BandWidth2 { get; set; }

        public int StartingZoomLevelFor16 { get; set; }

        public int StartingZoomLevelFor32 { get; set; }

        public Dock ArrowDock
        {
            get
            {
                return _arrowDock;
            }

            set
            {
                _arrowDock = value;
                OnPropertyChanged("ArrowDock");
            }
        }
     
        public Dock ArrowPosition
        {
            get
            {
                return _arrowPosition;
            }

            set
            {
                _arrowPosition = value;
                OnPropertyChanged("ArrowPosition");
            }
        }

        /// <summary>
        /// Thickness is a struct, so the getter hands out a copy; changing a side of that copy does
        /// not reach this field unless the whole value is assigned back.
        /// </summary>
        public Thickness Margin
        {
            get
            {
                return _margin;
            }

            set
            {
                _margin = value;
                OnPropertyChanged("Margin");
            }
        }

        #endregion

        #region For XAML Binding
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The name passed in must match
        /// the property name exactly, or bindings to that property will not refresh.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }

    /// <summary>
    /// Read by DataSourceInfoStatusToIconConverter, which picks an icon from Status; the private
    /// setters fix both values at construction.
    /// </summary>
    public class DataSourceInfoStatusModel
    {
        public ToolTipCameraStatus Status { get; private set; }
        public string Caption { get; private set; }

        public DataSourceInfoStatusModel(string caption, ToolTipCameraStatus status)
        {
            Status = status;
            Caption = caption;
        }
    }
}
