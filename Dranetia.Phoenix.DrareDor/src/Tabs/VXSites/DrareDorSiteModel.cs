using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Utils;
using Draredor;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// Class to wrap Draredor Site.
    /// </summary>
    public class DrareDorSiteModel : SystemModel, ICloneable
    {
        /// <summary>
        /// Constant, maximum site name length.
        /// </summary>
        public const int ALIAS_MAX_LENGTH = 64;

        private string _aliasOrHintText;
        private bool _isAuthorized;
        private bool _isInitialSetupInProgress;
        private ViewContexts _viewContextType = ViewContexts.VX_SITE;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrareDorSiteModel"/> class.
        /// </summary>
        /// <param name="site">Draredor.Site.</param>
        public DrareDorSiteModel(Site site)
        {
            // A null site leaves every property at its default, which the ViewContexts constructor
            // relies on.
            if (site != null)
            {
                Name = site.Alias;
                SystemId = site.Id;
                Address = site.Host;
                Port = site.Port;
                Password = site.Password;
                State = GetSiteState(site.State);
                Type = GetSiteType(site.Type);
                Vendor = site.Vendor;
                Version = site.Version;
                Username = site.Username;
                WarnOnInsecureCertificate = site.InvalidCertWarning;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrareDorSiteModel" /> class.
        /// </summary>
        /// <param name="viewContextType">Whether the site is a VxSite or a Command type <see cref="ViewContexts"/>.</param>
        public DrareDorSiteModel(ViewContexts viewContextType)
            : this((Site)null)
        {
            this.ViewContextType = viewContextType;
            // Only NONE and VX_SITE_LIST get placeholder names; other contexts keep an empty
            // model.
            if (viewContextType == ViewContexts.None)
            {
                Name = PhoenixStrings.NoneSelectedLabel;
                SystemListDisplayName = PhoenixStrings.NoneLabel;
            }
            else if (viewContextType == ViewContexts.VX_SITE_LIST)
            {
                Name = PhoenixStrings.VXSiteListLabel;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrareDorSiteModel"/> class.
        /// </summary>
        /// <param name="name">Name of the command.</param>
        /// <param name="systemRequest">The system request.</param>
        public DrareDorSiteModel(string name, DrareDorSystemRequest systemRequest)
            : this(ViewContexts.COMMAND)
        {
            this.Name = name;
            this.SystemRequest = systemRequest;
            // Throws a NullReferenceException if systemRequest is null.
            this.SystemId = systemRequest.SystemId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrareDorSiteModel"/> class.
        /// </summary>
        public DrareDorSiteModel()
        {
        }

        /// <summary>
        /// Gets or sets the site identifier.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has private key stored in
        /// authorization server, so that the system can communicate with it via
        /// cryptographic signatures.
        /// </summary>
        public bool IsAuthorized
        {
            get => _isAuthorized;
            set => Set(ref _isAuthorized, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage roles.
        /// </summary>
        public bool HasManageRolesPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage monitor wall rules.
        /// </summary>
        public bool HasManageRulesPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage monitor walls.
        /// </summary>
        public bool HasManageMonitorWallsPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage local analytic sessions.
        /// </summary>
        public bool HasManageAnalyticSessionsPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage user.
        /// </summary>
        public bool HasUserManagePermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to add user.
        /// </summary>
        public bool HasAddUserPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to add role.
        /// </summary>
        public bool HasAddRolePermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage licenses.
        /// </summary>
        public bool HasManageLicensePermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to access Events.
        /// </summary>
        public bool HasEventsPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage devices.
        /// </summary>
        public bool HasManageDevicePermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage recordings.
        /// </summary>
        public bool HasManageRecordingPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage situations.
        /// </summary>
        public bool HasManageSituationPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to configure the cluster.
        /// </summary>
        public bool HasClusterConfigPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to configure certificates.
        /// </summary>
        public bool HasCertificateConfigurationPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to reset peer trust.
        /// </summary>
        public bool HasCertificateResetPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to aggregate this system
        /// into another.
        /// </summary>
        public bool HasAggregationPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to manage maps.
        /// </summary>
        public bool HasManageMapsPermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has permission to elevate.
        /// </summary>
        public bool HasVxElevatePermission { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the site supports remote discovery.
        /// </summary>
        public bool HasRemoteDiscoverySupport { get; set; }

        /// <summary>
        /// Gets or sets the view context type. Must be <see cref="ViewContexts.VX_SITE"/> or <see cref="ViewContexts.COMMAND"/>.
        /// </summary>
        public ViewContexts ViewContextType
        {
            get => _viewContextType;
            set
            {
                // IsSeparator depends on this value, so its change is raised as well; IsCommand is
                // not raised.
                Set(ref _viewContextType, value);
                NotifyPropertyChanged(nameof(IsSeparator));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the view context is a separator.
        /// </summary>
        public bool IsSeparator => ViewContextType == ViewContexts.SEPERATOR;

        /// <summary>
        /// Gets a value indicating whether the view context is a command.
        /// </summary>
        public bool IsCommand => ViewContextType == ViewContexts.COMMAND;

        /// <summary>
        /// Gets or sets the site alias name. Defaults to hint text if not set.
        /// </summary>
        [StringLength(ALIAS_MAX_LENGTH)]
        public string AliasOrHintText
        {
            get => _aliasOrHintText;
            set
            {
                // Runs only when the value actually changed. An empty value or the hint text
                // clears Name and skips validation.
                if (Set(ref _aliasOrHintText, value))
                {
                    if (string.IsNullOrEmpty(AliasOrHintText) || string.Equals(AliasOrHintText, PhoenixStrings.AliasHint))
                    {
                        Name = string.Empty;
                    }
                    else
                    {
                        Name = AliasOrHintText;
                        // Validation against the 64-character limit runs only for real aliases.
                        ValidateProperty(() => AliasOrHintText, value);
                        NotifyPropertyChanged(nameof(AliasOrHintText));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the URL for the Vx site.
        /// </summary>
        public string WebUrl
        {
            get
            {
                return $"https://{Address}:{Port}";
            }
        }

        /// <summary>
        /// Gets or sets the system request.
        /// </summary>
        public DrareDorSystemRequest SystemRequest { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether initial setup is in progress.
        /// </summary>
        public bool IsInitialSetupInProgress
        {
            get => _isInitialSetupInProgress;
            set => Set(ref _isInitialSetupInProgress, value);
        }

        /// <summary>
        /// Clears the site values "back to default" leaving only identifier and such.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            ViewContextType = ViewContexts.VX_SITE;
        }

        public override string ToString()
        {
            if (IsSeparator)
            {
                return "-";
            }

            return base.ToString();
        }

        /// <summary>
        /// Copies connection details only; permissions, authorization and view context are left
        /// unchanged.
        /// </summary>
        public void UpdateSiteDetailsFrom(DrareDorSiteModel sourceSiteDetails)
        {
            Name = sourceSiteDetails.Name;
            SystemId = sourceSiteDetails.SystemId;
            Address = sourceSiteDetails.Address;
            Port = sourceSiteDetails.Port;
            Password = sourceSiteDetails.Password;
            State = sourceSiteDetails.State;
            Type = sourceSiteDetails.Type;
            Vendor = sourceSiteDetails.Vendor;
            Version = sourceSiteDetails.Version;
            Username = sourceSiteDetails.Username;
            WarnOnInsecureCertificate = sourceSiteDetails.WarnOnInsecureCertificate;
        }

        /// <summary>
        /// Every state other than Online, including unrecognised values, maps to DISCONNECTED.
        /// </summary>
        private static SiteState GetSiteState(Site.Types.State siteState)
        {
            switch (siteState)
            {
                case Site.Types.State.Online:
                    return SiteState.CONNECTED;

                default:
                    return SiteState.DISCONNECTED;
            }
        }

        /// <summary>
        /// Endura (digital) sites map to RemotePtz; anything other than Endura or Vx becomes Unknown.
        /// </summary>
        private static SiteType GetSiteType(Site.Types.Type deviceType)
        {
            switch (deviceType)
            {
                case Site.Types.Type.Endura:
                    return SiteType.RemotePtz;
                case Site.Types.Type.Vx:
                    return SiteType.Vx;
                default:
                    return SiteType.Unknown;
            }
        }

        public object Clone()
        {
            // AliasOrHintText is set before Name, since its setter also writes Name; the Name
            // assignment that follows sets the same value.
            return new DrareDorSiteModel()
            {
                AliasOrHintText = this.Name,
                Name = this.Name,
                SystemId = this.SystemId,
                Address = this.Address,
                Port = Port,
                Username = this.Username,
                Password = this.Password,
                Vendor = this.Vendor,
                Version = this.Version,
                State = this.State,
                Type = this.Type,
                WarnOnInsecureCertificate = this.WarnOnInsecureCertificate
            };
        }

        /// <summary>
        /// Equality compares connection and context fields, not State, Type, Version or
        /// permissions.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var compare = obj as DrareDorSiteModel;
            return compare != null &&
                   Port == compare.Port &&
                   IsCommand == compare.IsCommand &&
                   IsSeparator == compare.IsSeparator &&
                   IsAuthorized == compare.IsAuthorized &&
                   ViewContextType == compare.ViewContextType &&
                   WarnOnInsecureCertificate == compare.WarnOnInsecureCertificate &&
                   string.Equals(Address, compare.Address) &&
                   string.Equals(SystemId, compare.SystemId) &&
                   string.Equals(Username, compare.Username) &&
                   string.Equals(Name, compare.Name);
        }

        public override int GetHashCode()
        {
            // Two equal models can have different hash codes, so hash-based collections will not
            // treat them as the same key.
            return base.GetHashCode();
        }

        /// <summary>
        /// HasVxElevatePermission and HasRemoteDiscoverySupport are not copied.
        /// </summary>
        public void UpdatePermissions(DrareDorSiteModel siteModel)
        {
            HasUserManagePermission = siteModel.HasUserManagePermission;
            HasManageRolesPermission = siteModel.HasManageRolesPermission;
            HasManageRulesPermission = siteModel.HasManageRulesPermission;
            HasManageMonitorWallsPermission = siteModel.HasManageMonitorWallsPermission;
            HasManageAnalyticSessionsPermission = siteModel.HasManageAnalyticSessionsPermission;
            HasAddUserPermission = siteModel.HasAddUserPermission;
            HasAddRolePermission = siteModel.HasAddRolePermission;
            HasManageDevicePermission = siteModel.HasManageDevicePermission;
            HasManageRecordingPermission = siteModel.HasManageRecordingPermission;
            HasManageLicensePermission = siteModel.HasManageLicensePermission;
            HasEventsPermission = siteModel.HasEventsPermission;
            HasManageSituationPermission = siteModel.HasManageSituationPermission;
            HasClusterConfigPermission = siteModel.HasClusterConfigPermission;
            HasCertificateConfigurationPermission = siteModel.HasCertificateConfigurationPermission;
            HasCertificateResetPermission = siteModel.HasCertificateResetPermission;
            HasAggregationPermission = siteModel.HasAggregationPermission;
            HasManageMapsPermission = siteModel.HasManageMapsPermission;
        }

        public bool SupportsAddNewDeviceWithDataStorageId()
        {
            // Throws if Version is null. Example: "2.9" gives true on a Vx site, and "3.0" gives
            // false. An unknown version is treated like an empty one.
            if (Version.Length == 0 || Version.Equals("unknown", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return (Type == SiteType.Vx) && !IsVersionGreaterThanOrEqual(Version, "3.0");
        }

        public bool RequiresVxSForThirdPartyCameras()
        {
            // If version is unknown that means VxS is required to add third party cameras
            if (Version.Length == 0 || Version.Equals("unknown", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return Type == SiteType.Vx && !IsVersionGreaterThanOrEqual(Version, "3.0");
        }

        /// <summary>
        /// Both strings must parse as System.Version; text such as "unknown" makes the constructor
        /// throw, which is why the caller screens that value first.
        /// </summary>
        private static bool IsVersionGreaterThanOrEqual(string version1, string version2)
        {
            Version version1Info = new Version(version1);
            Version version2Info = new Version(version2);

            return version1Info.CompareTo(version2Info) >= 0;
        }
    }
}
