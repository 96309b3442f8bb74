/*
 * Holds the workstation's login configuration as an observable, validated object: admin and
 * shared-display-mode credentials, the NTP choice, workstation identity, display options, and a
 * list of server sites with a current selection. Most setters store the value, re-run the
 * data-annotation check for that property through RevalidateProperty, and raise a change
 * notification. WorkstationMode instead re-validates the whole object, because the RequiredIf
 * rules on CurrentSite and the shared-mode credentials depend on it. AddSite and RemoveSite keep
 * MultipleSitesAvailable notified and clear a removed current site. CopyFrom copies another
 * instance field by field, rebuilding its sites first and setting WorkstationMode last.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Only members marked DataMember take part in data-contract serialization, so CurrentSite,
    /// MultipleSitesAvailable and LastModified are neither written nor read.
    /// </summary>
    [DataContract]
    public class ConfigurationModel : SeObservableObject
    {
        /// <summary>
        /// These are the standard HTTPS and HTTP ports; the SSL port is the factory default below,
        /// matching the SSL-on default.
        /// </summary>
        public const int SSL_PORT = 443;
        public const int NON_SSL_PORT = 80;

        private ObservableCollection<SystemConfigurationModel> _sites;
        private bool _ntpUseComputerDefault;
        private bool _useMultipleSites;
        private WorkstationModeOption _workstationMode;
        private string _sharedDisplayModeDisplayName;
        private int? _sharedDisplayModeNumber;

        private bool _useCustomNtpServer;
        private bool _sharedModeShowCameraName;
        private bool? _sharedModeShowTitleBar;
        private VideoAspectRatioMode _sharedModeAspectRatioMode;
        private bool _sharedModeCollapseSpaceBetweenCells;
        private bool? _enableGpuDecoding;

        /// <summary>
        /// The CurrentSite getter falls back to the first site when this field is null. RemoveSite
        /// and CopySitesFrom write the field directly to get past the setter's null guard.
        /// </summary>
        private SystemConfigurationModel _currentSite;

        // Factory Defaults Values
        private string _serverAddress = "";
        private int _serverPort = SSL_PORT;
        private bool _serverUseSSL = true;
        private ServerConnectionBandwidth _serverConnectionBandwidth = ServerConnectionBandwidth.Kbits10000;
        private string _adminUsername = string.Empty;
        private string _adminPassword = string.Empty;
        private string _ntpServer = string.Empty;
        private string _sharedModeUsername = string.Empty;
        private string _sharedModePassword = string.Empty;
        private string _configVersion = "2.0";
        private string _workstationName = String.Empty;
        private string _workstationId = String.Empty;

        /// <summary>
        /// Stamps the creation time in UTC; LastModified is not a data member, so this value is not
        /// carried by the contract.
        /// </summary>
        public ConfigurationModel()
        {
            LastModified = DateTime.UtcNow;
        }

        [DataMember]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Administrator username is required")]
        public string AdminUsername
        {
            get { return _adminUsername; }
            set
            {
                // Unlike AdminPassword, this setter re-validates and notifies even when the value
                // is unchanged.
                _adminUsername = value;
                RevalidateProperty(value, "AdminUsername");
                NotifyPropertyChanged("AdminUsername");
            }
        }

        [DataMember]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Administrator password is required")]        
        public string AdminPassword
        {
            get { return _adminPassword; }
            set
            {
                // Skips revalidation and notification when IsDifferent reports that the value is
                // the same.
                if (_adminPassword.IsDifferent(value))
                {
                    _adminPassword = value;
                    RevalidateProperty(value, "AdminPassword");
                    NotifyPropertyChanged("AdminPassword");
                }
            }
        }

        /// <summary>
        /// Limited to 50 characters and required only while NtpUseComputerDefault is false;
        /// LoginManager reads this name only in that case.
        /// </summary>
        [DataMember]
        [StringLength(50)]
        [RequiredIf("NtpUseComputerDefault", false)]
        public string NtpServer
        {
            get { return _ntpServer; }
            set
            {
                _ntpServer = value;
                RevalidateProperty(value, "NtpServer");
                NotifyPropertyChanged("NtpServer");
            }
        }

        [DataMember]
        public ObservableCollection<SystemConfigurationModel> Sites
        {
            get
            {
                // The collection is created lazily, so the getter never returns null, even after
                // the setter was given null.
                if (this._sites == null)
                {
                    this._sites = new ObservableCollection<SystemConfigurationModel>();
                    this.NotifyPropertyChanged("Sites");
                }

                return this._sites;
            }
            set
            {
                this._sites = value;
                this.NotifyPropertyChanged("Sites");
            }            
        }

        [RequiredIf("WorkstationMode", WorkstationModeOption.SharedDisplayMode)]
        public SystemConfigurationModel CurrentSite
        {
            get 
            {
                if (this.Sites.Count < 0)
                {
                    _currentSite = null;
                }

                // Falls back to the first site when nothing is selected; with an empty list the
                // result is null.
                if (this._currentSite == null && this.Sites.Count > 0)
                {
                    _currentSite = this.Sites[0];
                }

                return this._currentSite; 
            }

            set
            {
                // Null is ignored, so the selection can't be cleared through this setter; only
                // RemoveSite and CopySitesFrom clear it.
                if (value == null)
                {
                    return;
                }

                if (this._currentSite != value)
                {
                    this._currentSite = value;
                    // The newly selected site is validated before the change is announced, so its
                    // validation state is current when listeners react.
                    this._currentSite.ValidateObject();

                    this.NotifyPropertyChanged("CurrentSite");
                }
            }
        }

        /// <summary>
        /// Creates a site with the localized default alias, appends it through the other overload,
        /// and returns it so the caller can edit or select it.
        /// </summary>
        public SystemConfigurationModel AddSite()
        {
            var newSite = new SystemConfigurationModel(PhoenixStrings.NewSiteDefaultAlias);
            AddSite(newSite);
            return newSite;
        }

        public void AddSite(SystemConfigurationModel newSite)
        {
            if (newSite == null)
            {
                throw new ArgumentNullException();
            }

            Sites.Add(newSite);
            // The site count changed, so MultipleSitesAvailable is re-announced; for example,
            // going from 1 to 2 sites flips it to true.
            RaisePropertyChanged(() => MultipleSitesAvailable);
        }

        public void RemoveSite(SystemConfigurationModel siteToRemove)
        {
            // Refuses to remove the last remaining site, so once a site exists this method never
            // takes the list below one.
            if (Sites.Count <= 1)
            {
                return;
            }

            Sites.Remove(siteToRemove);
            // Clearing the field makes the CurrentSite getter fall back to Sites[0] on its next
            // read.
            if (_currentSite == siteToRemove)
            {
                _currentSite = null;
                NotifyPropertyChanged("CurrentSite");
            }
            RaisePropertyChanged(() => MultipleSitesAvailable);
        }

        /// <summary>
        /// True only with two or more sites; because it is computed, AddSite and RemoveSite raise
        /// its change themselves.
        /// </summary>
        public bool MultipleSitesAvailable
        {
            get { return Sites.Count > 1; }
        }

        [DataMember]        
        public WorkstationModeOption WorkstationMode
        {
            get
            {
                return _workstationMode;
            }
            set
            {
                // Whole-object validation runs only on an actual change, because the RequiredIf
                // rules on CurrentSite, SharedModeUsername and SharedModePassword read this mode.
                if (Set(ref _workstationMode, value))
                {
                    this.ValidateObject();
                }
            }
        }

        [DataMember]
        [StringLength(500)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Workstation Name is required")]
        public string WorkstationName
        {
            get 
            {
                return _workstationName;
            }
            set 
            {
                _workstationName = value;
                RevalidateProperty(value, "WorkstationName");
                NotifyPropertyChanged("WorkstationName");
            }
        }

        [DataMember]
        [StringLength(80)]
        public string WorkstationId
        {
            get 
            {
                return _workstationId;
            }
            set 
            {
                _workstationId = value;
                RevalidateProperty(value, "WorkstationId");
                NotifyPropertyChanged("WorkstationId");
            }
        }

        [DataMember]
        [Obsolete("Use WorkstationName", false)]
        public string SharedDisplayModeDisplayName
        {
            get { return _sharedDisplayModeDisplayName; }
            set { _sharedDisplayModeDisplayName = value; }
        }

        /// <summary>
        /// The range allows 1 and up. Null passes, because RangeAttribute treats null as valid,
        /// while 0 or a negative number fails.
        /// </summary>
        [DataMember]
        [Range(1, int.MaxValue)]
        public int? SharedDisplayModeNumber
        {
            get { return _sharedDisplayModeNumber; }
            set 
            {
                _sharedDisplayModeNumber = value;
                RevalidateProperty(value, "SharedDisplayModeNumber");
                NotifyPropertyChanged("SharedDisplayModeNumber");
            }
        }

        [DataMember]
        [RequiredIf("WorkstationMode", WorkstationModeOption.SharedDisplayMode)]
        public string SharedModeUsername
        {
            get { return _sharedModeUsername; }
            set { _sharedModeUsername = value;
                RevalidateProperty(value, "SharedModeUsername");
                NotifyPropertyChanged("SharedModeUsername");
            }
        }

        [DataMember]
        [RequiredIf("WorkstationMode", WorkstationModeOption.SharedDisplayMode)]
        public string SharedModePassword
        {
            get
            {
                return _sharedModePassword;
            }
            set
            {
                // Revalidation runs only when Set reports that the stored value changed.
                if (Set(ref _sharedModePassword, value))
                {
                    RevalidateProperty(value, "SharedModePassword");
                }
            }
        }

        [DataMember]
        public bool SharedModeShowCameraName
        {
            get { return _sharedModeShowCameraName; }
            set 
            { 
                _sharedModeShowCameraName = value;
                RevalidateProperty(value, "SharedModeShowCameraName");
                NotifyPropertyChanged("SharedModeShowCameraName");
            }
        }

        [DataMember]
        public bool? SharedModeShowTitleBar
        {
            get { return _sharedModeShowTitleBar; }
            set 
            { 
                _sharedModeShowTitleBar = value;
                RevalidateProperty(value, "SharedModeShowTitleBar");
                NotifyPropertyChanged("SharedModeShowTitleBar");
            }
        }

        [DataMember]
        public VideoAspectRatioMode SharedModeAspectRatioMode
        {
            get 
            { 
                return _sharedModeAspectRatioMode; 
            }

            set 
            { 
                _sharedModeAspectRatioMode = value;
                RevalidateProperty(value, "SharedModeAspectRatioMode");
                NotifyPropertyChanged("SharedModeAspectRatioMode");
                // Any ratio other than Native turns off cell collapsing; switching to a non-Native
                // mode sets SharedModeCollapseSpaceBetweenCells to false through its setter, which
                // also validates and notifies.
                if (value != VideoAspectRatioMode.Native) 
                { 
                    SharedModeCollapseSpaceBetweenCells = false;
                }
            }
        }

        [DataMember]
        public bool SharedModeCollapseSpaceBetweenCells
        {
            get { return _sharedModeCollapseSpaceBetweenCells; }
            set
            {
                _sharedModeCollapseSpaceBetweenCells = value;
                RevalidateProperty(value, "SharedModeCollapseSpaceBetweenCells");
                NotifyPropertyChanged("SharedModeCollapseSpaceBetweenCells");
            }
        }

        [DataMember]
        public string ConfigVersion
        {
            get
            {
                return _configVersion;
            }
            set
            {
                _configVersion = value;
                RevalidateProperty(value, "ConfigVersion");
                NotifyPropertyChanged("ConfigVersion");
            }
        }

        /// <summary>
        /// NtpServer's RequiredIf rule reads this flag. LoginManager uses it to choose between the
        /// Windows NTP server and NtpServer.
        /// </summary>
        [DataMember]
        public bool NtpUseComputerDefault
        {
            get { return _ntpUseComputerDefault; }
            set { Set(ref _ntpUseComputerDefault, value); }
        }

        [DataMember]
        public bool UseMultipleSites
        {
            get
            {
                return _useMultipleSites;
            }
            set
            {
                if (Set(ref _useMultipleSites, value))
                {
                    // Announces CurrentSite so that listeners re-read the selection when the
                    // multi-site switch flips.
                    RaisePropertyChanged("CurrentSite");
                }
            }
        }

        [DataMember]
        public bool? EnableGpuDecoding
        {
            get { return _enableGpuDecoding; }
            set
            {
                // Only a real change, including null to a value or back, triggers revalidation and
                // notification.
                if (_enableGpuDecoding != value)
                {
                    _enableGpuDecoding = value;
                    RevalidateProperty(value, "EnableGpuDecoding");
                    NotifyPropertyChanged("EnableGpuDecoding");
                }
            }
        }

        public DateTime? LastModified { get; set; }

        /// <summary>
        /// Copies the data from source through the public setters, so each copied value is
        /// validated and announced; a null source is a no-op.
        /// </summary>
        internal void CopyFrom(ConfigurationModel source)
        {
            if (source == null)
            {
                return;
            }

            // Sites come first, so later validation, such as the whole-object check
            // WorkstationMode triggers, sees the copied site list.
            CopySitesFrom(source);

            AdminUsername = source.AdminUsername;
            AdminPassword = source.AdminPassword;
            NtpServer = source.NtpServer;
            NtpUseComputerDefault = source.NtpUseComputerDefault;
            WorkstationName = source.WorkstationName;
            WorkstationId = source.WorkstationId;
            
            UseMultipleSites = source.UseMultipleSites;
            // A missing GPU setting in the source becomes true: null copies as true, while false
            // stays false.
            EnableGpuDecoding = source.EnableGpuDecoding ?? true;
            SharedDisplayModeNumber = source.SharedDisplayModeNumber;
            SharedModePassword = source.SharedModePassword;
            SharedModeUsername = source.SharedModeUsername;
            SharedModeShowCameraName = source.SharedModeShowCameraName;
            SharedModeShowTitleBar = source.SharedModeShowTitleBar;
            // The aspect ratio is copied before the collapse flag, so the source's collapse value
            // overrides the false that a non-Native ratio forces.
            SharedModeAspectRatioMode = source.SharedModeAspectRatioMode;
            SharedModeCollapseSpaceBetweenCells = source.SharedModeCollapseSpaceBetweenCells;
            // Set last, so a changed mode validates the whole object after every other field has
            // been copied.
            WorkstationMode = source.WorkstationMode;
        }

        internal void CopySitesFrom(ConfigurationModel source)
        {
            // Prevent Read-Only Memory Issue
            if (source.Sites != this.Sites)
            {
                // The reference check above matters: if both models share one collection, clearing
                // it would also empty the source before the loop reads it.
                Sites.Clear();

                foreach (var site in source.Sites)
                {
                    // Each source site is wrapped in a new SystemConfigurationModel, so the two
                    // models hold different site objects; AddSite re-announces
                    // MultipleSitesAvailable for each site added.
                    AddSite(new SystemConfigurationModel(site));
                }

                // The selection is matched by ServerAddress because the new objects differ from
                // the source's. If no copy matches, the field ends up null and the getter falls
                // back to the first site. Reading source.CurrentSite may itself select the
                // source's first site.
                var sourceCurrentSite = Sites.FirstOrDefault(s => s.ServerAddress == source.CurrentSite?.ServerAddress);

                // Written to the field directly because the setter ignores null and would also
                // validate the site.
                _currentSite = sourceCurrentSite;
                this.NotifyPropertyChanged("CurrentSite");
            }
        }
    }
}
