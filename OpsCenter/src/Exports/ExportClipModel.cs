/*
 * Holds one export clip's live range (Start and End from the base class) next to its last saved
 * range, along with the camera number, type and icon, the name and a dirty flag, and raises a
 * change notification for each bound value. Setting a saved bound also overwrites the live bound,
 * refreshes MinStart or MaxEnd, and broadcasts an UpdateExportClipSerDataMessage through the
 * MvvmLight messenger. SaveEdit copies the live range into the saved one, and CancelEdit copies it
 * back. CheckIsDirty sets the dirty flag when the two ranges differ, and DisplayName then shows a
 * leading "*". UpdateDataSourceProperties fills the camera number, name and type from a data
 * source, and the CameraType setter picks the matching icon.
 */
using Dranetia.Phoenix.Common.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Core.Constants;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// View model for an export clip
    /// </summary>
    public class ExportClipModel : TrimmedClipModel
    {
        private string _name;
        private ImageSource _cameraTypeIcon;
        private CameraType _cameraType;
        private int? _cameraNumber;
        /// <summary>
        /// Created on first read of SerData and not before, so a fresh clip has no ser data model
        /// until something asks for it.
        /// </summary>
        private ExportClipSerDataModel _serData;

        private DateTime _savedStart;
        private DateTime _savedEnd;
        /// <summary>
        /// Cleared by SaveEdit and CancelEdit and set by CheckIsDirty; DisplayName reads it
        /// directly.
        /// </summary>
        private bool _isDirty;

        private bool _isSelectedInPlaylist;

        /// <summary>
        /// Passing null skips all copying, so a clip built this way keeps default(DateTime) saved
        /// bounds until they are assigned.
        /// </summary>
        public ExportClipModel() : this(null)
        {

        }

        public ExportClipModel(TrimmedClipModel trimmedClip)
        {
            if (trimmedClip != null)
            {
                // Because the SavedStart and SavedEnd setters also assign Start and End, these two
                // lines give the new clip the trimmed clip's range as both its live and its saved
                // range.
                SavedStart = trimmedClip.Start;
                SavedEnd = trimmedClip.End;
                IsSelectedInTimeline = trimmedClip.IsSelectedInTimeline;
                DataSource = trimmedClip.DataSource;
                DataStorageSource = trimmedClip.DataStorageSource;
                DataEncodingID = trimmedClip.DataEncodingID;
                IsDirty = false;
            }
        }

        /// <summary>
        /// The CameraNumber of the camera that should be exported
        /// </summary>
        [DataMember]
        public int? CameraNumber
        {
            get { return _cameraNumber; }
            set
            {
                if (_cameraNumber != value)
                {
                    _cameraNumber = value;
                    NotifyPropertyChanged("CameraNumber");
                }
            }
        }

        /// <summary>
        /// The name of the export.
        /// </summary>
        [StringLength(64)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Export name is required")]
        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                // string.Equals accepts nulls, so assigning null over null raises nothing.
                if (!string.Equals(_name, value))
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                    // DisplayName is built from _name, so bindings to it must be told as well.
                    RaisePropertyChanged(() => DisplayName);
                }
            }            
        }

        /// <summary>
        /// The display name of the export in the timeline
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (IsDirty)
                {
                    // For example, a dirty clip named "Lobby" shows "*Lobby", and a dirty clip
                    // with a null name shows just "*".
                    return "*" + _name;
                }

                return _name;
            }
        }

        /// <summary>
        /// The type of camera that this export is exporting
        /// </summary>
        [DataMember]
        public CameraType CameraType
        {
            get { return _cameraType; }
            set
            {
                if (_cameraType != value)
                {
                    _cameraType = value;
                    NotifyPropertyChanged("CameraType");
                }

                // Runs even when the type is unchanged, so assigning the same type again still
                // refreshes the icon, for instance after DataSource has changed.
                SetCameraTypeIcon();
            }
        }

        /// <summary>
        /// The icon to display for this export's camera type
        /// </summary>
        public ImageSource CameraTypeIcon
        {
            get { return _cameraTypeIcon; }
            private set
            {
                if (_cameraTypeIcon != value)
                {
                    _cameraTypeIcon = value;
                    NotifyPropertyChanged("CameraTypeIcon");
                }
            }
        }

        /// <summary>
        /// The start of the last saved export
        /// </summary>
        [DataMember]
        public DateTime SavedStart
        {
            get { return _savedStart; }
            set
            {
                var newStart = value.Truncate(TruncateType.Second);                
                // DateTime equality compares ticks only and ignores Kind, so the Kind check is
                // needed for a value with the same instant but a different Kind to still be
                // stored.
                if (!Equals(_savedStart, newStart) || _savedStart.Kind != newStart.Kind)
                {
                    _savedStart = FixDateTimeKind(newStart);
                    NotifyPropertyChanged("SavedStart");
                    // Moving the saved start drags the live Start with it, which discards any
                    // unsaved edit to Start.
                    Start = _savedStart;
                    RaisePropertyChanged(() => MinStart);
                    // Sent on every real change of a saved bound, and also sent by the SavedEnd
                    // setter.
                    SendUpdateExportClipSerDataMessage();
                }
            }
        }

        /// <summary>
        /// The end of the last saved export
        /// </summary>
        [DataMember]
        public DateTime SavedEnd
        {
            get { return _savedEnd; }
            set
            {
                var newEnd = value.Truncate(TruncateType.Second);
                if (!Equals(_savedEnd,newEnd) || _savedEnd.Kind != newEnd.Kind)
                {
                    _savedEnd = FixDateTimeKind(newEnd);
                    NotifyPropertyChanged("SavedEnd");
                    End = _savedEnd;
                    RaisePropertyChanged(()=>MaxEnd);
                    SendUpdateExportClipSerDataMessage();
                }
            }
        }

        /// <summary>
        /// Data Model for accessing Export Clip Ser Data
        /// </summary>
        public ExportClipSerDataModel SerData
        {
            get
            {
                // Reading SerData on a clip that has none yet both creates the model and
                // broadcasts an update message.
                if (_serData == null)
                {
                    _serData = new ExportClipSerDataModel(this);
                    SendUpdateExportClipSerDataMessage();
                }

                return _serData;
            }

            set
            {
                // Compared by reference, and unlike the lazy getter this setter sends no update
                // message.
                if (_serData != value)
                {
                    _serData = value;
                    NotifyPropertyChanged("SerData");                    
                }
            }
        }

        /// <summary>
        /// True if the export has unsaved changes.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    NotifyPropertyChanged("IsDirty");
                    // DisplayName's "*" prefix depends on this flag.
                    RaisePropertyChanged(() => DisplayName);
                }
            }
        }

        /// <summary>
        /// The earlier of the last saved export start time and the current export start.
        /// </summary>
        public override DateTime MinStart
        {
            // For example, with Start 10:05 and SavedStart 10:00 this returns 10:00, so the range
            // covers both the saved span and the edited span.
            get { return Start < SavedStart ? Start : SavedStart; }
        }

        /// <summary>
        /// The later of the last saved export end time and the current export end.
        /// </summary>
        public override DateTime MaxEnd
        {
            get { return End > SavedEnd ? End : SavedEnd; }
        }

        /// <summary>
        /// True if this clip is selected in the playlist
        /// </summary>
        public bool IsSelectedInPlaylist
        {
            get { return _isSelectedInPlaylist; }
            set
            {
                if (_isSelectedInPlaylist != value)
                {
                    _isSelectedInPlaylist = value;
                    NotifyPropertyChanged("IsSelectedInPlaylist");
                }
            }
        }

        private void SetCameraTypeIcon()
        {
            // Without a running WPF Application there are no resources to look up, so the icon is
            // left as it was.
            if (Application.Current == null)
            {
                return;
            }

            // An immersive device takes this icon whatever its CameraType is.
            if (DataSource != null && DataSource.DeviceInfo.IsImmersive)
            {
                CameraTypeIcon = (ImageSource)Application.Current.FindResource("ImmersiveOnlineCamera");
                return;
            }

            // Only PTZ has its own icon, and every other CameraType value falls through to the
            // fixed-camera icon.
            switch (CameraType)
            {
                case CameraType.PTZ:
                    CameraTypeIcon = (ImageSource)Application.Current.FindResource("Ptz999Lg");
                    break;
                default:
                    CameraTypeIcon = (ImageSource)Application.Current.FindResource("Fixed999Lg");
                    break;
            }
        }

        /// <summary>
        /// Called from the SavedStart and SavedEnd setters and from the first read of SerData.
        /// </summary>
        public override void SendUpdateExportClipSerDataMessage()
        {
            Messenger.Default.Send(new UpdateExportClipSerDataMessage(this));
        }

        internal override void UpdateDataSourceProperties(ISerDataSource dataSource)
        {
            // A null source leaves the clip unchanged and skips the base update too.
            if (dataSource == null)
            {
                return;
            }

            base.UpdateDataSourceProperties(dataSource);

            CameraNumber = dataSource.Number;
            // This overwrites any name the user entered with the data source's name.
            Name = dataSource.Name;
            CameraType = (dataSource.IsPTZ ? CameraType.PTZ : CameraType.FIXED);
        }

        /// <summary>
        /// Assigning SavedStart and SavedEnd here also writes the values back into Start and End,
        /// and then the clip is marked clean.
        /// </summary>
        public void SaveEdit()
        {
            SavedStart = Start;
            SavedEnd = End;
            IsDirty = false;
        }

        public void CancelEdit()
        {
            Start = SavedStart;
            End = SavedEnd;
            IsDirty = false;
        }

        public override object Clone()
        {
            // DataSource and SerData are copied by reference, so the clone shares them with this
            // clip. Reading this.SerData creates it and sends the update message if it did not
            // exist yet. IsDirty and IsSelectedInPlaylist are not copied.
            var exportClip = new ExportClipModel()
            {
                DataSourceID = this.DataSourceID,
                DataSource = this.DataSource,
                CameraNumber = this.CameraNumber,
                Name = this.Name,
                Start = this.Start,
                End = this.End,
                SavedStart = this.SavedStart,
                SavedEnd = this.SavedEnd,
                IsLocked = this.IsLocked,
                CameraType = this.CameraType,
                CameraTypeIcon = this.CameraTypeIcon,
                SerData = this.SerData,
                DataStorageSource = this.DataStorageSource,
                DataEncodingID = this.DataEncodingID
            };

            return exportClip;
        }

        internal static bool IsEquivalent(ExportClipModel clip1, ExportClipModel clip2)
        {
            // Covers both the same instance and two nulls.
            if (ReferenceEquals(clip1, clip2))
            {
                return true;
            }

            if (clip1 == null && clip2 == null)
            {
                return true;
            }

            if (clip1 != null && clip2 == null)
            {
                return false;
            }

            if (clip1 == null && clip2 != null)
            {
                return false;
            }

            // Compares the identity fields and both ranges but ignores IsDirty, selection, lock
            // state and SerData. DateTime.Equals ignores Kind here.
            return string.Equals(clip1.DataSourceID, clip2.DataSourceID)
                    && string.Equals(clip1.Name, clip2.Name)
                    && DateTime.Equals(clip1.Start, clip2.Start)
                    && DateTime.Equals(clip1.End, clip2.End)
                    && DateTime.Equals(clip1.SavedStart, clip2.SavedStart)
                    && DateTime.Equals(clip1.SavedEnd, clip2.SavedEnd)
                    && Equals(clip1.CameraType, clip2.CameraType)
                    && Equals(clip1.CameraNumber, clip2.CameraNumber) 
                    && clip1.DataStorageSource == clip2.DataStorageSource 
                    && string.Equals(clip1.DataEncodingID, clip2.DataEncodingID);
        }

        /// <summary>
        /// Check if the export clip is dirty. The clip is dirty if <see cref="IsDirty"/> is true or <see cref="Start"/> differs
        /// from <see cref="SavedStart"/> or <see cref="End"/> differs from <see cref="SavedEnd"/>
        /// </summary>
        /// <returns></returns>
        public override bool CheckIsDirty()
        {
            // A dirty clip stays dirty however its ranges change, until SaveEdit or CancelEdit
            // clears the flag.
            if (IsDirty)
            {
                return IsDirty;
            }

            // For example, with SavedEnd 10:30:00 and End 10:31:00 the clip becomes dirty, and the
            // setter then refreshes DisplayName.
            IsDirty = !Equals(SavedStart, Start) || !Equals(SavedEnd, End);
            return IsDirty;
        }

        protected override void Validate()
        {
            // Fails when either range is inverted or when any bound lies after DateTime.UtcNow,
            // compared as given.
            if (Start > End
                || Start > DateTime.UtcNow
                || End > DateTime.UtcNow
                || SavedStart > SavedEnd 
                || SavedStart > DateTime.UtcNow
                || SavedEnd > DateTime.UtcNow)
            {
                ValidationErrorMessage = Common.Resources.PhoenixStrings.InvalidStartEndTimes;
            }
            else
            {
                // A null message means the clip currently passes validation.
                ValidationErrorMessage = null;
            }
        }
    }
}
