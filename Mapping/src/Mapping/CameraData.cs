/*
 * Holds one camera's identity, map position, size, rotation, status flags, tags, linked device
 * records and thumbnail state as a bindable object. Almost every setter stores its value and then
 * raises PropertyChanged with the property's name through OnPropertyChanged, so a bound view
 * re-reads the value on each assignment, usually even when the value is unchanged. Selection is
 * the one coupled state: setting IsSelected resizes the marker and shifts CenterX and CenterY.
 * ActualCenterX and ActualCenterY are derived from the centre and the selection. SnapShotURL is a
 * plain field and raises nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace Mapping
{
    /// <summary>
    /// This is the primary container for camera data.
    /// </summary>
    public class CameraData : INotifyPropertyChanged
    {
        private string _Id = string.Empty;

        private string _CameraName = string.Empty;

        private string _IPAddress = string.Empty;

        /// <summary>
        /// The four nullable status flags start as false rather than null, and they become null
        /// only when null is assigned through their setters.
        /// </summary>
        private bool? _IsOnline = false;

        private bool? _IsOnScreen = false;

        private bool? _IsRecording = false;

        private bool? _IsPTZLocked = false;

        private double _CenterX;

        private double _CenterY;

        /// <summary>
        /// Written by the ActualCenterX getter on every read, so it holds the last computed offset
        /// rather than a separately kept value.
        /// </summary>
        private double _ActualCenterX;

        private double _ActualCenterY;

        /// <summary>
        /// Width and Height are overwritten with 60 or 20 by the IsSelected setter whenever the
        /// selection actually changes, whatever was assigned to them before.
        /// </summary>
        private double _Width;

        private double _Height;

        private double _Angle;

        private bool _IsSelected;

        private string _Type = string.Empty;

        private CameraType _CamType;

        private bool _IsStreaming;

        private bool _IsRotatable;

        private bool _IsOnMap;

        private bool _IsInAlarmMode;

        private int? _Number;

        /// <summary>
        /// Starts null; AddTag creates the collection on first use, and the Tags setter may replace
        /// it or set it back to null.
        /// </summary>
        private ObservableCollection<string> _Tags;

        private Serenity.DataSourceAPILink _LinkInfo;

        private Serenity.DeviceAPI _DeviceInfo;

        private Serenity.MarkerAPI _MarkerInfo;

        private bool _IsMultiSelected;

        private bool _setActive;

        /// <summary>
        /// A public field rather than a property, so changing it raises no PropertyChanged and
        /// bindings are not told.
        /// </summary>
        public string SnapShotURL = string.Empty;

        /// <summary>
        /// Compared by reference in the ImageData setter, so only assigning a different instance
        /// notifies listeners.
        /// </summary>
        private BitmapSource _imageData;
        private bool _isThumbnailBeingLoaded;
        private bool _canDisplayThumbnail;
        private bool _IsMapped;
        private bool _IsAggregated;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
                this.OnPropertyChanged("Id");
            }
        }

        public string CameraName
        {
            get
            {
                return _CameraName;
            }
            set
            {
                _CameraName = value;
                this.OnPropertyChanged("CameraName");
            }
        }

        public string IPAddress
        {
            get
            {
                return _IPAddress;
            }
            set
            {
                _IPAddress = value;
                this.OnPropertyChanged("IPAddress");
            }
        }

        public double CenterX
        {
            get
            {
                return _CenterX;
            }
            set
            {
                _CenterX = value;
                this.OnPropertyChanged("CenterX");
                // ActualCenterX is computed from CenterX in its getter, so bindings to it must be
                // told to re-read whenever the centre moves.
                this.OnPropertyChanged("ActualCenterX");
            }
        }

        public double CenterY
        {
            get
            {
                return _CenterY;
            }
            set
            {
                _CenterY = value;
                this.OnPropertyChanged("CenterY");
                // Raised for the same reason as in CenterX: ActualCenterY is derived from CenterY.
                this.OnPropertyChanged("ActualCenterY");
            }
        }

        public double ActualCenterX
        {
            get
            {
                // The offset depends on the selection: 100 while selected and 50 otherwise. For
                // example, CenterX 300 gives 200 when selected and 250 when not; the result is
                // also cached in the field.
                if (IsSelected)
                    _ActualCenterX = CenterX - 100;
                else
                    _ActualCenterX = CenterX - 50;
                return _ActualCenterX;
            }
            // The getter recomputes from CenterX and IsSelected on every read, so a value assigned
            // here lasts only until the next read, while its notification still makes bindings
            // re-read.
            set
            {
                _ActualCenterX = value;
                this.OnPropertyChanged("ActualCenterX");
            }
        }

        public double ActualCenterY
        {
            get
            {
                // Same rule as ActualCenterX on the vertical axis: CenterY minus 100 while
                // selected, minus 50 otherwise.
                if (IsSelected)
                    _ActualCenterY = CenterY - 100;
                else
                    _ActualCenterY = CenterY - 50;
                return _ActualCenterY;
            }
            set
            {
                _ActualCenterY = value;
                this.OnPropertyChanged("ActualCenterY");
            }
        }

        public double Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
                this.OnPropertyChanged("Width");
            }
        }

        public double Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
                this.OnPropertyChanged("Height");
            }
        }

        public double Angle
        {
            get
            {
                return _Angle;
            }
            set
            {
                _Angle = value;
                this.OnPropertyChanged("Angle");
            }
        }

        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                // Only a real change resizes and moves the marker, so assigning the same value
                // twice does not shift the centre twice.
                if (_IsSelected != value)
                {
                    // Stored before the centre moves, so the ActualCenterX and ActualCenterY
                    // notifications raised from the CenterX and CenterY setters already see the
                    // new selection and its offset.
                    _IsSelected = value;
                    if (_IsSelected)
                    {
                        // Selecting enlarges the marker to 60 by 60 and moves the centre 20 up and
                        // left. Deselecting reverses both, so a select and deselect pair returns
                        // the centre to its start. Example: CenterX 300 becomes 280 when selected,
                        // giving ActualCenterX 180, and returns to 300 when deselected, giving
                        // 250.
                        this.Width = 60;
                        this.Height = 60;
                        this.CenterX -= 20;
                        this.CenterY -= 20;
                    }
                    else
                    {
                        this.Width = 20;
                        this.Height = 20;
                        this.CenterX += 20;
                        this.CenterY += 20;
                    }
                }
                // Raised even when the value is unchanged. ActualCenterX and ActualCenterY, whose
                // offset follows the selection, are announced by the CenterX and CenterY setters,
                // which a change of selection always goes through.
                this.OnPropertyChanged("IsSelected");
            }
        }

        public CameraType CamType
        {
            get
            {
                return _CamType;
            }
            set
            {
                _CamType = value;
                this.OnPropertyChanged("CamType");
            }
        }

        public bool? IsOnline
        {
            get
            {
                return _IsOnline;
            }
            set
            {
                // Null is stored as is, so the flag can hold null, true or false. The notification
                // is raised on every assignment; the other nullable flags follow the same pattern.
                if (value != null)
                    _IsOnline = value;
                else _IsOnline = null;

                this.OnPropertyChanged("IsOnline");
            }
        }

        public bool? IsOnScreen
        {
            get
            {
                return _IsOnScreen;
            }
            set
            {
                if (value != null)
                    _IsOnScreen = value;
                else _IsOnScreen = null;

                this.OnPropertyChanged("IsOnScreen");
            }
        }

        public bool IsStreaming
        {
            get
            {
                return _IsStreaming;
            }
            set
            {
                _IsStreaming = value;
                this.OnPropertyChanged("IsStreaming");
            }
        }

        public bool? IsRecording
        {
            get
            {
                return _IsRecording;
            }
            set
            {
                if (value != null)
                    _IsRecording = value;
                else _IsRecording = null;

                this.OnPropertyChanged("IsRecording");
            }
        }

        public bool IsRotatable
        {
            get
            {
                return _IsRotatable;
            }
            set
            {
                _IsRotatable = value;
                this.OnPropertyChanged("IsRotatable");
            }
        }

        public bool IsOnMap
        {
            get
            {
                return _IsOnMap;
            }
            set
            {
                _IsOnMap = value;
                this.OnPropertyChanged("IsOnMap");
            }
        }

        public bool IsInAlarmMode
        {
            get
            {
                return _IsInAlarmMode;
            }
            set
            {
                _IsInAlarmMode = value;
                this.OnPropertyChanged("IsInAlarmMode");
            }
        }

        public bool? IsPTZLocked
        {
            get
            {
                return _IsPTZLocked;
            }
            set
            {
                if (value != null)
                    _IsPTZLocked = value;
                else _IsPTZLocked = null;

                this.OnPropertyChanged("IsPTZLocked");
            }
        }

        public int? Number
        {
            get { return _Number; }
            set { _Number = value; this.OnPropertyChanged("Number"); }
        }

        /// <summary>
        /// Camera Type
        /// </summary>
        public string Type
        {
            get { return _Type; }
            set { _Type = value; this.OnPropertyChanged("Type"); }
        }

        /// <summary>
        /// Tags that are associated with this camera
        /// </summary>
        public ObservableCollection<string> Tags
        {
            get { return _Tags; }
            set { _Tags = value; this.OnPropertyChanged("Tags"); }
        }

        /// <summary>
        /// Add a tag to this camera
        /// </summary>
        public void AddTag(string tag)
        {
            // The collection is created by writing the field directly, so no Tags notification is
            // raised for its creation. Later additions reach listeners only through the
            // collection's own change events.
            if (_Tags == null)
            {
                _Tags = new ObservableCollection<string>();
            }
            // Duplicates are skipped using the default string equality, which is case-sensitive,
            // so "Lobby" and "lobby" are both kept. A null tag is accepted once like any other
            // value.
            if (!_Tags.Contains(tag))
                _Tags.Add(tag);
        }


        public Serenity.DataSourceAPILink LinkInfo
        {
            get { return _LinkInfo; }
            set { _LinkInfo = value; this.OnPropertyChanged("LinkInfo"); }
        }

        public Serenity.DeviceAPI DeviceInfo
        {
            get { return _DeviceInfo; }
            set { _DeviceInfo = value; this.OnPropertyChanged("DeviceInfo"); }
        }


        public Serenity.MarkerAPI MarkerInfo
        {
            get { return _MarkerInfo; }
            set { _MarkerInfo = value; this.OnPropertyChanged("MarkerInfo"); }
        }


        public bool IsMultiSelected
        {
            get { return _IsMultiSelected; }
            set { _IsMultiSelected = value; this.OnPropertyChanged("IsMultiSelected"); }
        }



        public bool SetActive
        {
            get { return _setActive; }
            set { _setActive = value; this.OnPropertyChanged("SetActive"); }
        }

        public BitmapSource ImageData
        {
            get
            {
                return _imageData;
            }
            set
            {
                // Compared by reference, so assigning the same bitmap instance again raises
                // nothing, while an equal but separate bitmap still notifies.
                if (!object.ReferenceEquals(_imageData, value))
                {
                    _imageData = value;
                    OnPropertyChanged("ImageData");
                }
            }
        }

        public bool IsThumbnailBeingLoaded
        {
            get { return _isThumbnailBeingLoaded; }
            set { _isThumbnailBeingLoaded = value; OnPropertyChanged("IsThumbnailBeingLoaded"); }
        }

        public bool CanDisplayThumbnail
        {
            get { return _canDisplayThumbnail; }
            set { _canDisplayThumbnail = value; OnPropertyChanged("CanDisplayThumbnail"); }
        }

        private void OnPropertyChanged(string name)
        {
            // Guarded so that raising with no subscribers does nothing. Every property setter in
            // this class routes its notification through here.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public bool IsMapped
        {
            get { return _IsMapped; }
            set { _IsMapped = value; OnPropertyChanged("IsMapped"); }
        }

        public bool IsAggregated
        {
            get { return _IsAggregated; }
            set { _IsAggregated = value; OnPropertyChanged("IsAggregated"); }
        }

        /// <summary>
        /// Starts as an empty list, but the setter may replace it with another list or null. Adding
        /// to or removing from the list raises no notification.
        /// </summary>
        private List<Serenity.DataInterfaceAPI> data_interfaces = new List<Serenity.DataInterfaceAPI>();
        public List<Serenity.DataInterfaceAPI> DataInterfaces
        {
            get { return data_interfaces; }
            set { data_interfaces = value; OnPropertyChanged("DataInterfaces"); }
        }
    }
}
