using System;
using System.Net;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using Dranetia.Phoenix.Common.Encryption;
using static Dranetia.Phoenix.Common.Extensions.StringExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    /// <summary>
    /// Per-screen display settings, matched against a detected Monitor at startup and written to
    /// XML by MonitorConfigRepository.
    /// </summary>
    [DataContract]
    public class MonitorConfig : SeObservableObject, IEquatable<Monitor>, ICloneable
    {
        /// <summary>
        /// Lowest VNC port accepted by GetVncConfigString; the repository numbers its ports upward
        /// from the same 5901.
        /// </summary>
        public const uint MIN_VNC_PORT = 5901;
        /// <summary>
        /// Produces "port:WIDTHxHEIGHT+X+Y", for example port 5902 on a 1920x1080 screen at
        /// (1920,0) gives "5902:1920x1080+1920+0".
        /// </summary>
        private readonly string _vncConfigFormat = "{0}:{1}x{2}+{3}+{4}";

        public event EventHandler ConnectionStateChanged;

        public MonitorConfig()
        {
            // A new config starts as a local screen; before this the backing field holds the
            // enum's default.
            ConnectionOption = ConnectionOption.Direct;
        }

        public MonitorConfig(Monitor monitor) : this()
        {
            CopyFrom(monitor);
        }

        #region Properties
        
        //This is here for Tucson upgrades less than version 3.9, it's a hidden feature that we can hopefully remove when we want to stop supporting upgrades from versions less than 3.9
        public string EncryptedFtpPassword { get; set; }

        private int _monitorId;

        private string _decoderId;

        private ConnectionState _connectionState;

        private string _previousDecoderId;
        public string PreviousDecoderId
        {
            get => _previousDecoderId;
            set => _previousDecoderId = value;
        }

        private ConnectionOption _connectionOption;

        public ConnectionOption ConnectionOption 
        { 
            get { return _connectionOption; }
            set 
            {
                // Returning on an unchanged value keeps the saved DecoderId from being overwritten
                // by the null it holds in Direct mode.
                if (_connectionOption == value)
                    return;

                _connectionOption = value;

                // Leaving Decoder mode moves the address into PreviousDecoderId so that switching
                // back restores it.
                if (ConnectionOption != ConnectionOption.Decoder)
                {
                    // If connection mode is no longer decoder based, we need to save
                    // the last DecoderId for later use in case we switch back
                    PreviousDecoderId = DecoderId;

                    // set to null since we are now using "local" connection option
                    DecoderId = null;
                }
                else if (!string.IsNullOrEmpty(PreviousDecoderId))
                {
                    // if our connection mode is enabled for Decoder based usage,
                    // and we previously had a "Decoder IP Address", set our DecoderId, assuming we had one
                    DecoderId = PreviousDecoderId;
                }

                // Any mode change resets the connection, even when the decoder address is the
                // same.
                ConnectionState = ConnectionState.Pending;

                // DecoderId's address-format rule depends on the mode, so it is checked again
                // here.
                ValidateProperty(nameof(DecoderId), DecoderId);

                RaisePropertyChanged(() => ConnectionOption);
                RaisePropertyChanged(() => CanModifyDecoderId);
            }
        }

        private bool _hasNonUniqueId;
        private bool _acceptAllIncomingVideo;

        //Note, to help find the profile that has been marked as 'indeterminate', look for monitors that have a negative MonitorNumber
        [XmlIgnore]
        [RequiredIf(nameof(AcceptAllIncomingVideo), true)]
        public int? MonitorNumber
        {
            get { return _monitorNumber; } 
            set
            {
                // The new value is validated before it is stored.
                ValidateProperty(nameof(MonitorNumber), value);

                // The old number is kept so it can be restored when AcceptAllIncomingVideo is
                // toggled.
                LastMonitorNumber = MonitorNumber;
                Set(ref _monitorNumber, value, nameof(MonitorNumber));
            }
        }

        /// <summary>
        ///     Whatever was there last time.  This is
        ///     required in case we toggle the AcceptAllIncomingVideo
        /// </summary>
        [XmlIgnore]
        public int? LastMonitorNumber
        {
            get { return _lastMonitorNumber; }
            private set { Set(ref _lastMonitorNumber, value, nameof(LastMonitorNumber)); }
        }


        /// <summary>
        /// The number goes to XML as text, so a missing element reads back as null instead of
        /// failing; a non-numeric value makes int.Parse throw.
        /// </summary>
        [XmlElement("MonitorNumber")]
        public string MonitorNumberAsText
        {
            get
            {
                if (_monitorNumber == null)
                    return null;
                return _monitorNumber.ToString();
            }
            set
            {
                MonitorNumber = string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value);
            }
        }

        /// <summary>
        /// Not serialized; nothing in this class sets or reads it.
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public int? OriginalMonitorNumber { get; set; }


        public bool AcceptAllIncomingVideo
        {
            get { return _acceptAllIncomingVideo; }
            set
            {
                // The RequiredIf on MonitorNumber depends on this flag, so MonitorNumber is
                // checked again after every change.
                Set(ref _acceptAllIncomingVideo, value, nameof(AcceptAllIncomingVideo));

                //this is not my favorite, but I need to revalidate this getter whenever we toggle this property.  
                //  We need to be able to validate the MonitoryNumber whenever, either this or the MonitorNumber changes, 
                //  because it would use the RequiredIf inside of it
                ValidateProperty(nameof(MonitorNumber), _monitorNumber);
            }
        }

        public int MonitorId
        {
            get { return _monitorId; }
            set { Set(ref _monitorId, value, nameof(MonitorId)); }
        }

        /// <summary>
        /// MonitorId is never written to XML; CopyFrom fills it from the detected monitor each time
        /// the program starts.
        /// </summary>
        public bool ShouldSerializeMonitorId()
        {
            return false;
        }
        
        //for help with ConnectionOption.Decoder
        [IpAddressFormatIf("ConnectionOption", ConnectionOption.Decoder)]
        public string DecoderId
        {
            get { return _decoderId; }
            set
            {
                // Only a real change revalidates the address and marks the connection Pending.
                if (Set(ref _decoderId, value, nameof(DecoderId)))
                {
                    ValidateProperty(nameof(DecoderId), _decoderId);
                    ConnectionState = ConnectionState.Pending;
                }
            }
        }

        [XmlIgnore]
        public IPAddress IPAddress
        {
            get
            {
                // A missing or malformed DecoderId gives null rather than throwing.
                return IPAddress.TryParse(DecoderId, out var ip) ? ip : null;
            }
        }

        [XmlIgnore]
        public bool IsConnected => ConnectionState == ConnectionState.Connected;

        [XmlIgnore]
        public ConnectionState ConnectionState
        {
            get { return _connectionState; }
            set
            {
                // Listeners and the derived IsConnected and CanModifyDecoderId are notified only
                // on a real change.
                if (_connectionState != value)
                {
                    _connectionState = value;
                    RaisePropertyChanged(() => ConnectionState);
                    RaisePropertyChanged(() => IsConnected);
                    RaisePropertyChanged(() => CanModifyDecoderId);

                    OnConnectionStateChanged();
                }
            }
        }

        /// <summary>
        /// The decoder address can be edited only in Decoder mode and while not connected.
        /// </summary>
        public bool CanModifyDecoderId => ConnectionOption == ConnectionOption.Decoder && !IsConnected;

        [XmlIgnore]
        public bool HasNonUniqueId
        {
            get { return _hasNonUniqueId; }
            set
            {
                if (_hasNonUniqueId == value)
                    return;

                _hasNonUniqueId = value;
                RaisePropertyChanged(() => HasNonUniqueId);
            }
        }

        private string _monitorNumberNonUniqueText;

        [XmlIgnore]
        public string MonitorNumberNonUniqueText
        {
            get => _monitorNumberNonUniqueText;
            set => Set(ref _monitorNumberNonUniqueText, value, nameof(MonitorNumberNonUniqueText));
        }

        public ushort? VncPort { get; set; }

        // We cannot serialize VNCPort if it is null (space).  This is here because I needed to use ShouldSerialize
        public bool ShouldSerializeVncPort()
        {
            // VncPort is written only for decoder screens; local screens get a port again in
            // MonitorConfigRepository.Initialize.
            return ConnectionOption == ConnectionOption.Decoder;
        }

        private Monitor _monitor;

        [XmlIgnore]
        public Monitor Monitor
        {
            get { return _monitor; }
            set
            {
                _monitor = value;
                RaisePropertyChanged(() => DisplayId);
            }
        }

        [XmlIgnore]
        public int DisplayId
        {
            get
            {
                // -1 means no monitor is attached.
                return Monitor?.Id ?? -1;
            }
        }

        /// <summary>
        /// Monitor Number
        /// </summary>
        private int? _monitorNumber;

        private int? _lastMonitorNumber;

        public Point TopLeft { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public ScreenOrientation Orientation { get; set; }

        public int? Row { get; set; }

        // We cannot serialize Row if it is null (space).  This is here because I needed to use ShouldSerialize
        public bool ShouldSerializeRow()
        {
            // Row and Column are never written, so after loading they are null unless set in code.
            return false;
        }

        public int? Column { get; set; }

        // We cannot serialize Column if it is null (space).  This is here because I needed to use ShouldSerialize
        public bool ShouldSerializeColumn()
        {
            return false;
        }

        private Exception _connectionException;

        [XmlIgnore]
        public Exception ConnectionException
        {
            get { return _connectionException; }
            set
            {
                _connectionException = value;
                RaisePropertyChanged(() => ConnectionException);
            }
        }
        #endregion

        /// <summary>
        /// Takes the identity and geometry from a detected screen, replacing the saved values.
        /// </summary>
        internal void CopyFrom(Monitor monitor)
        {
            MonitorId = monitor.Id;
            Monitor = monitor;
            TopLeft = monitor.TopLeft;
            Width = monitor.Width;
            Height = monitor.Height;
            Orientation = monitor.Orientation;
        }

        private void OnConnectionStateChanged()
        {
            ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public string GetVncConfigString()
        {
            uint minPort = MIN_VNC_PORT;

            // A null port passes this check and formats as an empty port field.
            if (VncPort < minPort && VncPort != null)
                throw new InvalidOperationException($"VncPort must be greater than {MIN_VNC_PORT}");

            if (Monitor == null)
                throw new InvalidOperationException("MonitorConfig must be associated with a Monitor.");

            // Positions are truncated to whole pixels.
            var posX = ((int)Monitor.TopLeft.X).ToString();
            var posY = ((int)Monitor.TopLeft.Y).ToString();

            return string.Format(_vncConfigFormat, VncPort, Monitor.Width, Monitor.Height, posX, posY);
        }

        /// <summary>
        /// Matches on the index only when Row and Column are both set; otherwise it needs the same
        /// position, size and orientation.
        /// </summary>
        public bool Equals(Monitor other)
        {
            if (Row != null && Column != null && MonitorId == other.Index)
                return true;

            if (TopLeft == other.TopLeft && Height == other.Height && Width == other.Width && Orientation == other.Orientation)
                return true;

            return false;
        }

        /// <summary>
        /// Retrieves the plaintext password that has been currently assigned to this monitor
        /// To Reiterate, NO other system can retrieve the plaintext password set by this monitor 
        /// other than the component this is contained in!
        /// </summary>
        /// <returns></returns>
        public string GetPlaintextFtpPassword()
        {
            string password = null;
            // Returns null when there is no stored password or when decryption fails; the error is
            // only logged.
            if (EncryptedFtpPassword.HasValue())
            {
                try
                {
                    //This will be set in DeviceInfoService.ProcessCellSelected (where we modify the attributes sent to the
                    //camera to have it's FTP password match one we've generated on this machine)
                    password = EncryptedFtpPassword.Decrypt(SymmetricEncryption.EncryptionType.ProductKey);
                }
                catch(Exception ex)
                {
                    //If we ever hit this point, some else has set the password on the camera intentionally
                    //or we just haven't saved it
                    Log.Error("Could not decrypt FTP password", ex);
                }
            }

            return password;
        }

        /// <summary>
        /// This method generates a random string and sets the FTP field
        /// 
        /// It is the only way (other than Deserialization of the object) that 
        /// we should be able to modify the FTP password of the field
        /// </summary>
        /// <returns></returns>
        public string GenerateAndSetNewFtpPassword()
        {
            // Eight characters with no digits, encrypted with this machine's ProductKey.
            var password = RandomString.Generate(length: 8, allowDigits: false);
            //Use the ProductKey on this machine to have a way to verify the password is change-able and was one we
            //generated previously in case Tucson doesn't close gracefully!
            EncryptedFtpPassword = password.Encrypt(SymmetricEncryption.EncryptionType.ProductKey);
            return password;
        }

        public object Clone()
        {
            // MonitorId, Monitor, Row, Column and LastMonitorNumber are not copied; the handlers
            // on ConnectionStateChanged are shared with the original.
            return new MonitorConfig()
            {
                PreviousDecoderId = PreviousDecoderId,
                ConnectionOption = ConnectionOption,
                ConnectionState = ConnectionState,
                MonitorNumber = MonitorNumber,
                AcceptAllIncomingVideo = AcceptAllIncomingVideo,
                DecoderId = DecoderId,
                VncPort = VncPort,
                TopLeft = TopLeft,
                Width = Width,
                Height = Height,
                Orientation = Orientation,
                ConnectionStateChanged = ConnectionStateChanged,
                EncryptedFtpPassword = EncryptedFtpPassword
            };
        }
    }
}
