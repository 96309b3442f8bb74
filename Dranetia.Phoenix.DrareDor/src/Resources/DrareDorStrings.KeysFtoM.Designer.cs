namespace Dranetia.Phoenix.DrareDor.Resources {
    public partial class DrareDorStrings {

        public static string FullFrameRateOnLabel {
            get {
                return ResourceManager.GetString("FullFrameRateOnLabel", resourceCulture);
            }
        }

        public static string FullLabel {
            get {
                return ResourceManager.GetString("FullLabel", resourceCulture);
            }
        }

        public static string GenerateReportAutomaticallyLabel {
            get {
                return ResourceManager.GetString("GenerateReportAutomaticallyLabel", resourceCulture);
            }
        }

        public static string GenerateReportButtonTooltip {
            get {
                return ResourceManager.GetString("GenerateReportButtonTooltip", resourceCulture);
            }
        }

        public static string GenerateReportText {
            get {
                return ResourceManager.GetString("GenerateReportText", resourceCulture);
            }
        }

        public static string GeneratingReportToolTip {
            get {
                return ResourceManager.GetString("GeneratingReportToolTip", resourceCulture);
            }
        }

        public static string GenericDeviceDialogHeader {
            get {
                return ResourceManager.GetString("GenericDeviceDialogHeader", resourceCulture);
            }
        }

        public static string GenericDevicePasswordTooltip {
            get {
                return ResourceManager.GetString("GenericDevicePasswordTooltip", resourceCulture);
            }
        }

        public static string GenericDeviceUsernameTooltip {
            get {
                return ResourceManager.GetString("GenericDeviceUsernameTooltip", resourceCulture);
            }
        }

        public static string GenericFilterHintText {
            get {
                return ResourceManager.GetString("GenericFilterHintText", resourceCulture);
            }
        }

        public static string GetCertPasswordMessage {
            get {
                return ResourceManager.GetString("GetCertPasswordMessage", resourceCulture);
            }
        }

        public static string GetConfigFailureMessage {
            get {
                return ResourceManager.GetString("GetConfigFailureMessage", resourceCulture);
            }
        }

        public static string GetPasswordButtonLabel {
            get {
                return ResourceManager.GetString("GetPasswordButtonLabel", resourceCulture);
            }
        }

        public static string gridColumnAction {
            get {
                return ResourceManager.GetString("gridColumnAction", resourceCulture);
            }
        }

        public static string gridColumnActivationId {
            get {
                return ResourceManager.GetString("gridColumnActivationId", resourceCulture);
            }
        }

        public static string gridColumnAddedOn {
            get {
                return ResourceManager.GetString("gridColumnAddedOn", resourceCulture);
            }
        }

        public static string gridColumnDate {
            get {
                return ResourceManager.GetString("gridColumnDate", resourceCulture);
            }
        }

        public static string gridColumnExpireDate {
            get {
                return ResourceManager.GetString("gridColumnExpireDate", resourceCulture);
            }
        }

        public static string GridColumnFileType {
            get {
                return ResourceManager.GetString("GridColumnFileType", resourceCulture);
            }
        }

        public static string GridColumnGeneratedDateTime {
            get {
                return ResourceManager.GetString("GridColumnGeneratedDateTime", resourceCulture);
            }
        }

        public static string gridColumnInUse {
            get {
                return ResourceManager.GetString("gridColumnInUse", resourceCulture);
            }
        }

        public static string gridColumnName {
            get {
                return ResourceManager.GetString("gridColumnName", resourceCulture);
            }
        }

        public static string gridColumnProjExpiration {
            get {
                return ResourceManager.GetString("gridColumnProjExpiration", resourceCulture);
            }
        }

        public static string gridColumnRemaining {
            get {
                return ResourceManager.GetString("gridColumnRemaining", resourceCulture);
            }
        }

        public static string gridColumnStatus {
            get {
                return ResourceManager.GetString("gridColumnStatus", resourceCulture);
            }
        }

        public static string gridColumnTotal {
            get {
                return ResourceManager.GetString("gridColumnTotal", resourceCulture);
            }
        }

        public static string gridColumnType {
            get {
                return ResourceManager.GetString("gridColumnType", resourceCulture);
            }
        }

        public static string gridCurrBalance {
            get {
                return ResourceManager.GetString("gridCurrBalance", resourceCulture);
            }
        }

        public static string HelpBoxTitle {
            get {
                return ResourceManager.GetString("HelpBoxTitle", resourceCulture);
            }
        }

        public static string HelpDrareDorMenuLabel {
            get {
                return ResourceManager.GetString("HelpDrareDorMenuLabel", resourceCulture);
            }
        }

        public static string HideCellAlertsDescription {
            get {
                return ResourceManager.GetString("HideCellAlertsDescription", resourceCulture);
            }
        }

        public static string HideCertificateDetails {
            get {
                return ResourceManager.GetString("HideCertificateDetails", resourceCulture);
            }
        }

        public static string HostLabel {
            get {
                return ResourceManager.GetString("HostLabel", resourceCulture);
            }
        }

        public static string HostnameLabel {
            get {
                return ResourceManager.GetString("HostnameLabel", resourceCulture);
            }
        }

        public static string HourLabel {
            get {
                return ResourceManager.GetString("HourLabel", resourceCulture);
            }
        }

        public static string HoursLabel {
            get {
                return ResourceManager.GetString("HoursLabel", resourceCulture);
            }
        }

        public static string HttpsCertificateLabel {
            get {
                return ResourceManager.GetString("HttpsCertificateLabel", resourceCulture);
            }
        }

        public static string HttpsPortLabel {
            get {
                return ResourceManager.GetString("HttpsPortLabel", resourceCulture);
            }
        }

        public static string ImagingConfigLabel {
            get {
                return ResourceManager.GetString("ImagingConfigLabel", resourceCulture);
            }
        }

        public static string ImportLicenseFileButton {
            get {
                return ResourceManager.GetString("ImportLicenseFileButton", resourceCulture);
            }
        }

        public static string ImportUtilityCadSetupDesc {
            get {
                return ResourceManager.GetString("ImportUtilityCadSetupDesc", resourceCulture);
            }
        }

        public static string ImportUtilityCameraSetupDesc {
            get {
                return ResourceManager.GetString("ImportUtilityCameraSetupDesc", resourceCulture);
            }
        }

        public static string InactiveLabel {
            get {
                return ResourceManager.GetString("InactiveLabel", resourceCulture);
            }
        }

        public static string InactiveStatusTooltip {
            get {
                return ResourceManager.GetString("InactiveStatusTooltip", resourceCulture);
            }
        }

        public static string IncludeCamerasLabel {
            get {
                return ResourceManager.GetString("IncludeCamerasLabel", resourceCulture);
            }
        }

        public static string IncludeColumnInfoLabel {
            get {
                return ResourceManager.GetString("IncludeColumnInfoLabel", resourceCulture);
            }
        }

        public static string IncompatibleLicenseMessage {
            get {
                return ResourceManager.GetString("IncompatibleLicenseMessage", resourceCulture);
            }
        }

        public static string IncrementsLabel {
            get {
                return ResourceManager.GetString("IncrementsLabel", resourceCulture);
            }
        }

        public static string InstallHttpsCertificateTitle {
            get {
                return ResourceManager.GetString("InstallHttpsCertificateTitle", resourceCulture);
            }
        }

        public static string InstallingLabel {
            get {
                return ResourceManager.GetString("InstallingLabel", resourceCulture);
            }
        }

        public static string InstallNewCertificateLabel {
            get {
                return ResourceManager.GetString("InstallNewCertificateLabel", resourceCulture);
            }
        }

        public static string InstallNewHttpsCertificateHintText {
            get {
                return ResourceManager.GetString("InstallNewHttpsCertificateHintText", resourceCulture);
            }
        }

        public static string Internal {
            get {
                return ResourceManager.GetString("Internal", resourceCulture);
            }
        }

        public static string Internal_Admin {
            get {
                return ResourceManager.GetString("Internal_Admin", resourceCulture);
            }
        }

        public static string Internal_Aggregator {
            get {
                return ResourceManager.GetString("Internal_Aggregator", resourceCulture);
            }
        }

        public static string Internal_User {
            get {
                return ResourceManager.GetString("Internal_User", resourceCulture);
            }
        }

        public static string InvalidDateRangeMessage {
            get {
                return ResourceManager.GetString("InvalidDateRangeMessage", resourceCulture);
            }
        }

        public static string InvalidFileNameTooltip {
            get {
                return ResourceManager.GetString("InvalidFileNameTooltip", resourceCulture);
            }
        }

        public static string InvalidInputTitle {
            get {
                return ResourceManager.GetString("InvalidInputTitle", resourceCulture);
            }
        }

        public static string InvalidLicenseMessage {
            get {
                return ResourceManager.GetString("InvalidLicenseMessage", resourceCulture);
            }
        }

        public static string InvalidNetworkPathMessage {
            get {
                return ResourceManager.GetString("InvalidNetworkPathMessage", resourceCulture);
            }
        }

        public static string Invest_Clips {
            get {
                return ResourceManager.GetString("Invest_Clips", resourceCulture);
            }
        }

        public static string Invest_Clips_Exports {
            get {
                return ResourceManager.GetString("Invest_Clips_Exports", resourceCulture);
            }
        }

        public static string Invest_Clips_Exports_Delete {
            get {
                return ResourceManager.GetString("Invest_Clips_Exports_Delete", resourceCulture);
            }
        }

        public static string Invest_Clips_Exports_Priexports {
            get {
                return ResourceManager.GetString("Invest_Clips_Exports_Priexports", resourceCulture);
            }
        }

        public static string Invest_Clips_Exports_Protect {
            get {
                return ResourceManager.GetString("Invest_Clips_Exports_Protect", resourceCulture);
            }
        }

        public static string Invest_Clips_Locks {
            get {
                return ResourceManager.GetString("Invest_Clips_Locks", resourceCulture);
            }
        }

        public static string Invest_Video_Marks {
            get {
                return ResourceManager.GetString("Invest_Video_Marks", resourceCulture);
            }
        }

        public static string Invest_Video_Marks_Lock {
            get {
                return ResourceManager.GetString("Invest_Video_Marks_Lock", resourceCulture);
            }
        }

        public static string Investigation {
            get {
                return ResourceManager.GetString("Investigation", resourceCulture);
            }
        }

        public static string IPAddressLabel {
            get {
                return ResourceManager.GetString("IPAddressLabel", resourceCulture);
            }
        }

        public static string IPUpdateFail {
            get {
                return ResourceManager.GetString("IPUpdateFail", resourceCulture);
            }
        }

        public static string IsAddedLabel {
            get {
                return ResourceManager.GetString("IsAddedLabel", resourceCulture);
            }
        }

        public static string IssuedByLabel {
            get {
                return ResourceManager.GetString("IssuedByLabel", resourceCulture);
            }
        }

        public static string IssuedToLabel {
            get {
                return ResourceManager.GetString("IssuedToLabel", resourceCulture);
            }
        }

        public static string KeepClipsLockedLabel {
            get {
                return ResourceManager.GetString("KeepClipsLockedLabel", resourceCulture);
            }
        }

        public static string LayerNameLabel {
            get {
                return ResourceManager.GetString("LayerNameLabel", resourceCulture);
            }
        }

        public static string LayersLabel {
            get {
                return ResourceManager.GetString("LayersLabel", resourceCulture);
            }
        }

        public static string LdapAdditionalAuthenticationDetailsLabel {
            get {
                return ResourceManager.GetString("LdapAdditionalAuthenticationDetailsLabel", resourceCulture);
            }
        }

        public static string LdapAuthDirectoryTooltip {
            get {
                return ResourceManager.GetString("LdapAuthDirectoryTooltip", resourceCulture);
            }
        }

        public static string LdapBaseDnToolTip {
            get {
                return ResourceManager.GetString("LdapBaseDnToolTip", resourceCulture);
            }
        }

        public static string LdapBaseDnTooltip2 {
            get {
                return ResourceManager.GetString("LdapBaseDnTooltip2", resourceCulture);
            }
        }

        public static string LdapBaseDnTooltip4 {
            get {
                return ResourceManager.GetString("LdapBaseDnTooltip4", resourceCulture);
            }
        }

        public static string LdapDefaultPort {
            get {
                return ResourceManager.GetString("LdapDefaultPort", resourceCulture);
            }
        }

        public static string LDAPManageUsersAndRoles {
            get {
                return ResourceManager.GetString("LDAPManageUsersAndRoles", resourceCulture);
            }
        }

        public static string LDAPManageUsersAndRolesToolTip {
            get {
                return ResourceManager.GetString("LDAPManageUsersAndRolesToolTip", resourceCulture);
            }
        }

        public static string LdapRetrieveUserAndRolesLabel {
            get {
                return ResourceManager.GetString("LdapRetrieveUserAndRolesLabel", resourceCulture);
            }
        }

        public static string LdapRootOrSystemDnChangeWarning {
            get {
                return ResourceManager.GetString("LdapRootOrSystemDnChangeWarning", resourceCulture);
            }
        }

        public static string LdapRootVideoXpertDnLabel {
            get {
                return ResourceManager.GetString("LdapRootVideoXpertDnLabel", resourceCulture);
            }
        }

        public static string LdapSearchAttribTooltip2 {
            get {
                return ResourceManager.GetString("LdapSearchAttribTooltip2", resourceCulture);
            }
        }

        public static string LdapSearchAttribTooltip4 {
            get {
                return ResourceManager.GetString("LdapSearchAttribTooltip4", resourceCulture);
            }
        }

        public static string LdapSearchAttributesToolTip {
            get {
                return ResourceManager.GetString("LdapSearchAttributesToolTip", resourceCulture);
            }
        }

        public static string LdapSearchDnPaswdTooltip2 {
            get {
                return ResourceManager.GetString("LdapSearchDnPaswdTooltip2", resourceCulture);
            }
        }

        public static string LdapSearchDnPaswdTooltip4 {
            get {
                return ResourceManager.GetString("LdapSearchDnPaswdTooltip4", resourceCulture);
            }
        }

        public static string LdapSearchDnTooltip2 {
            get {
                return ResourceManager.GetString("LdapSearchDnTooltip2", resourceCulture);
            }
        }

        public static string LdapSearchDnTooltip4 {
            get {
                return ResourceManager.GetString("LdapSearchDnTooltip4", resourceCulture);
            }
        }

        public static string LdapServerLabel {
            get {
                return ResourceManager.GetString("LdapServerLabel", resourceCulture);
            }
        }

        public static string LdapSingleBind {
            get {
                return ResourceManager.GetString("LdapSingleBind", resourceCulture);
            }
        }

        public static string LDAPSSLPrefixText {
            get {
                return ResourceManager.GetString("LDAPSSLPrefixText", resourceCulture);
            }
        }

        public static string LDAPSuffixText {
            get {
                return ResourceManager.GetString("LDAPSuffixText", resourceCulture);
            }
        }

        public static string LdapSuperuserDNLabel {
            get {
                return ResourceManager.GetString("LdapSuperuserDNLabel", resourceCulture);
            }
        }

        public static string LdapSuperuserDNPasswordLabel {
            get {
                return ResourceManager.GetString("LdapSuperuserDNPasswordLabel", resourceCulture);
            }
        }

        public static string LDAPTestConnectionWindowMessage {
            get {
                return ResourceManager.GetString("LDAPTestConnectionWindowMessage", resourceCulture);
            }
        }

        public static string LDAPTestConnectionWindowTitle {
            get {
                return ResourceManager.GetString("LDAPTestConnectionWindowTitle", resourceCulture);
            }
        }

        public static string LdapTwoStageBind {
            get {
                return ResourceManager.GetString("LdapTwoStageBind", resourceCulture);
            }
        }

        public static string LdapTwoStageBindingAuthenticationLabel {
            get {
                return ResourceManager.GetString("LdapTwoStageBindingAuthenticationLabel", resourceCulture);
            }
        }

        public static string LdapTwoStageBindingAuthenticationText {
            get {
                return ResourceManager.GetString("LdapTwoStageBindingAuthenticationText", resourceCulture);
            }
        }

        public static string LdapVideoXpertSystemDnLabel {
            get {
                return ResourceManager.GetString("LdapVideoXpertSystemDnLabel", resourceCulture);
            }
        }

        public static string License_Status_Active {
            get {
                return ResourceManager.GetString("License_Status_Active", resourceCulture);
            }
        }

        public static string License_Status_Expired {
            get {
                return ResourceManager.GetString("License_Status_Expired", resourceCulture);
            }
        }

        public static string License_Status_ExpiresSoon {
            get {
                return ResourceManager.GetString("License_Status_ExpiresSoon", resourceCulture);
            }
        }

        public static string License_Status_InProgress {
            get {
                return ResourceManager.GetString("License_Status_InProgress", resourceCulture);
            }
        }

        public static string LicenseCountExceededMessage {
            get {
                return ResourceManager.GetString("LicenseCountExceededMessage", resourceCulture);
            }
        }

        public static string LicenseCountUnlimitedLabel {
            get {
                return ResourceManager.GetString("LicenseCountUnlimitedLabel", resourceCulture);
            }
        }

        public static string LicenseDetailsLink {
            get {
                return ResourceManager.GetString("LicenseDetailsLink", resourceCulture);
            }
        }

        public static string LicenseDetailsTitle {
            get {
                return ResourceManager.GetString("LicenseDetailsTitle", resourceCulture);
            }
        }

        public static string LicenseDetailsTooltip {
            get {
                return ResourceManager.GetString("LicenseDetailsTooltip", resourceCulture);
            }
        }

        public static string LicenseExpirationWarningInformationTrafficXpert {
            get {
                return ResourceManager.GetString("LicenseExpirationWarningInformationTrafficXpert", resourceCulture);
            }
        }

        public static string LicenseExpirationWarningMessage {
            get {
                return ResourceManager.GetString("LicenseExpirationWarningMessage", resourceCulture);
            }
        }

        public static string LicenseExpiredDetailsMessage {
            get {
                return ResourceManager.GetString("LicenseExpiredDetailsMessage", resourceCulture);
            }
        }

        public static string LicenseExpiringDetailsMessage {
            get {
                return ResourceManager.GetString("LicenseExpiringDetailsMessage", resourceCulture);
            }
        }

        public static string LicenseFeatureExpirationWarningInformation {
            get {
                return ResourceManager.GetString("LicenseFeatureExpirationWarningInformation", resourceCulture);
            }
        }

        public static string LicenseLabel {
            get {
                return ResourceManager.GetString("LicenseLabel", resourceCulture);
            }
        }

        public static string LicenseReqLdapAdminMessage {
            get {
                return ResourceManager.GetString("LicenseReqLdapAdminMessage", resourceCulture);
            }
        }

        public static string LicenseRequiredMessage {
            get {
                return ResourceManager.GetString("LicenseRequiredMessage", resourceCulture);
            }
        }

        public static string LicenseSummaryLabel {
            get {
                return ResourceManager.GetString("LicenseSummaryLabel", resourceCulture);
            }
        }

        public static string LicenseSupChannelYearLabel {
            get {
                return ResourceManager.GetString("LicenseSupChannelYearLabel", resourceCulture);
            }
        }

        public static string LicenseSupCommissionedMultipleChannelsMessage {
            get {
                return ResourceManager.GetString("LicenseSupCommissionedMultipleChannelsMessage", resourceCulture);
            }
        }

        public static string LicenseSupCommissionedOneChannelMessage {
            get {
                return ResourceManager.GetString("LicenseSupCommissionedOneChannelMessage", resourceCulture);
            }
        }

        public static string LicenseSupDecommissionedMultipleChannelsMessage {
            get {
                return ResourceManager.GetString("LicenseSupDecommissionedMultipleChannelsMessage", resourceCulture);
            }
        }

        public static string LicenseSupDecommissionedOneChannelMessage {
            get {
                return ResourceManager.GetString("LicenseSupDecommissionedOneChannelMessage", resourceCulture);
            }
        }

        public static string LicenseSupExpirationWarningInformation {
            get {
                return ResourceManager.GetString("LicenseSupExpirationWarningInformation", resourceCulture);
            }
        }

        public static string LicenseSupExpiredMessage {
            get {
                return ResourceManager.GetString("LicenseSupExpiredMessage", resourceCulture);
            }
        }

        public static string LicenseSupExtendedMultipleChannelYearsMessage {
            get {
                return ResourceManager.GetString("LicenseSupExtendedMultipleChannelYearsMessage", resourceCulture);
            }
        }

        public static string LicenseSupExtendedOneChannelYearMessage {
            get {
                return ResourceManager.GetString("LicenseSupExtendedOneChannelYearMessage", resourceCulture);
            }
        }

        public static string LicenseSupInstalledMultipleChannelYearsMessage {
            get {
                return ResourceManager.GetString("LicenseSupInstalledMultipleChannelYearsMessage", resourceCulture);
            }
        }

        public static string LicenseSupInstalledOneChannelYearMessage {
            get {
                return ResourceManager.GetString("LicenseSupInstalledOneChannelYearMessage", resourceCulture);
            }
        }

        public static string LicenseSupTamperedMessage {
            get {
                return ResourceManager.GetString("LicenseSupTamperedMessage", resourceCulture);
            }
        }

        public static string LicensingTabLabel {
            get {
                return ResourceManager.GetString("LicensingTabLabel", resourceCulture);
            }
        }

        public static string ListOfGeneratedReportsTitle {
            get {
                return ResourceManager.GetString("ListOfGeneratedReportsTitle", resourceCulture);
            }
        }

        public static string ListShowsLabel {
            get {
                return ResourceManager.GetString("ListShowsLabel", resourceCulture);
            }
        }

        public static string LoadingLocalSystemInformation {
            get {
                return ResourceManager.GetString("LoadingLocalSystemInformation", resourceCulture);
            }
        }

        public static string LoadingSystemConfigurationTitle {
            get {
                return ResourceManager.GetString("LoadingSystemConfigurationTitle", resourceCulture);
            }
        }

        public static string LoadingSystemInformation {
            get {
                return ResourceManager.GetString("LoadingSystemInformation", resourceCulture);
            }
        }

        public static string LocalAdminAccountInfoText {
            get {
                return ResourceManager.GetString("LocalAdminAccountInfoText", resourceCulture);
            }
        }

        public static string LoginCaption {
            get {
                return ResourceManager.GetString("LoginCaption", resourceCulture);
            }
        }

        public static string LoginFailedMessage {
            get {
                return ResourceManager.GetString("LoginFailedMessage", resourceCulture);
            }
        }

        public static string LoginFailedTitle {
            get {
                return ResourceManager.GetString("LoginFailedTitle", resourceCulture);
            }
        }

        public static string LoginProcessingDialogTitle {
            get {
                return ResourceManager.GetString("LoginProcessingDialogTitle", resourceCulture);
            }
        }

        public static string LoginSubtitle {
            get {
                return ResourceManager.GetString("LoginSubtitle", resourceCulture);
            }
        }

        public static string LogOff {
            get {
                return ResourceManager.GetString("LogOff", resourceCulture);
            }
        }

        public static string LogOutLabel {
            get {
                return ResourceManager.GetString("LogOutLabel", resourceCulture);
            }
        }

        public static string LogOutPromptLabel {
            get {
                return ResourceManager.GetString("LogOutPromptLabel", resourceCulture);
            }
        }

        public static string MacAddressLabel {
            get {
                return ResourceManager.GetString("MacAddressLabel", resourceCulture);
            }
        }

        public static string MacLabel {
            get {
                return ResourceManager.GetString("MacLabel", resourceCulture);
            }
        }

        public static string MailFromHint {
            get {
                return ResourceManager.GetString("MailFromHint", resourceCulture);
            }
        }

        public static string MailFromLabel {
            get {
                return ResourceManager.GetString("MailFromLabel", resourceCulture);
            }
        }

        public static string ManageDeviceTitle {
            get {
                return ResourceManager.GetString("ManageDeviceTitle", resourceCulture);
            }
        }

        public static string ManageResourceRestriction {
            get {
                return ResourceManager.GetString("ManageResourceRestriction", resourceCulture);
            }
        }

        public static string ManagerLabel {
            get {
                return ResourceManager.GetString("ManagerLabel", resourceCulture);
            }
        }

        public static string ManageSystemsLabel {
            get {
                return ResourceManager.GetString("ManageSystemsLabel", resourceCulture);
            }
        }

        public static string ManualActivateLicenseLabel {
            get {
                return ResourceManager.GetString("ManualActivateLicenseLabel", resourceCulture);
            }
        }

        public static string ManualRetentionLimitFormat {
            get {
                return ResourceManager.GetString("ManualRetentionLimitFormat", resourceCulture);
            }
        }

        public static string ManualRetentionLimitOption {
            get {
                return ResourceManager.GetString("ManualRetentionLimitOption", resourceCulture);
            }
        }

        public static string ManualRetentionLimitOptionToolTip {
            get {
                return ResourceManager.GetString("ManualRetentionLimitOptionToolTip", resourceCulture);
            }
        }

        public static string MapAlreadyExistsDescription {
            get {
                return ResourceManager.GetString("MapAlreadyExistsDescription", resourceCulture);
            }
        }

        public static string MapCameraRecorderDialogContent {
            get {
                return ResourceManager.GetString("MapCameraRecorderDialogContent", resourceCulture);
            }
        }

        public static string MapCameraRecorderDialogTitle {
            get {
                return ResourceManager.GetString("MapCameraRecorderDialogTitle", resourceCulture);
            }
        }

        public static string MapCamerasDetectedTitle {
            get {
                return ResourceManager.GetString("MapCamerasDetectedTitle", resourceCulture);
            }
        }

        public static string MapConversionComplete {
            get {
                return ResourceManager.GetString("MapConversionComplete", resourceCulture);
            }
        }

        public static string MapDeviceRecorderHeader {
            get {
                return ResourceManager.GetString("MapDeviceRecorderHeader", resourceCulture);
            }
        }

        public static string MapFailedToSaveDesc {
            get {
                return ResourceManager.GetString("MapFailedToSaveDesc", resourceCulture);
            }
        }

        public static string MapNameLabel {
            get {
                return ResourceManager.GetString("MapNameLabel", resourceCulture);
            }
        }

        public static string MapSavedDesc {
            get {
                return ResourceManager.GetString("MapSavedDesc", resourceCulture);
            }
        }

        public static string MapsEditMapHeaderText {
            get {
                return ResourceManager.GetString("MapsEditMapHeaderText", resourceCulture);
            }
        }

        public static string MapsEmptyListMessage {
            get {
                return ResourceManager.GetString("MapsEmptyListMessage", resourceCulture);
            }
        }

        public static string MapsTabLabel {
            get {
                return ResourceManager.GetString("MapsTabLabel", resourceCulture);
            }
        }

        public static string MapViewDarkMode {
            get {
                return ResourceManager.GetString("MapViewDarkMode", resourceCulture);
            }
        }

        public static string MapViewLightMode {
            get {
                return ResourceManager.GetString("MapViewLightMode", resourceCulture);
            }
        }

        public static string MaximumRetentionLabel {
            get {
                return ResourceManager.GetString("MaximumRetentionLabel", resourceCulture);
            }
        }

        public static string MaximumSelectionExceeded {
            get {
                return ResourceManager.GetString("MaximumSelectionExceeded", resourceCulture);
            }
        }

        public static string MemberAddFailedErrorMessage {
            get {
                return ResourceManager.GetString("MemberAddFailedErrorMessage", resourceCulture);
            }
        }

        public static string MemberAddSuccessfulHeader {
            get {
                return ResourceManager.GetString("MemberAddSuccessfulHeader", resourceCulture);
            }
        }

        public static string MemberAddSuccessfulMessage {
            get {
                return ResourceManager.GetString("MemberAddSuccessfulMessage", resourceCulture);
            }
        }

        public static string MemberRemoveFailedErrorMessage {
            get {
                return ResourceManager.GetString("MemberRemoveFailedErrorMessage", resourceCulture);
            }
        }

        public static string MemberRemoveSuccessfulHeader {
            get {
                return ResourceManager.GetString("MemberRemoveSuccessfulHeader", resourceCulture);
            }
        }

        public static string MemberRemoveSuccessfulMessage {
            get {
                return ResourceManager.GetString("MemberRemoveSuccessfulMessage", resourceCulture);
            }
        }

        public static string MemberSystemStateOnlineTooltip {
            get {
                return ResourceManager.GetString("MemberSystemStateOnlineTooltip", resourceCulture);
            }
        }

        public static string MemberSystemStatePendingTooltip {
            get {
                return ResourceManager.GetString("MemberSystemStatePendingTooltip", resourceCulture);
            }
        }

        public static string MemberSystemStateRemovingTooltip {
            get {
                return ResourceManager.GetString("MemberSystemStateRemovingTooltip", resourceCulture);
            }
        }

        public static string MemberSystemStateUnauthorizedTooltip {
            get {
                return ResourceManager.GetString("MemberSystemStateUnauthorizedTooltip", resourceCulture);
            }
        }

        public static string MemberSystemStateUnavailableTooltip {
            get {
                return ResourceManager.GetString("MemberSystemStateUnavailableTooltip", resourceCulture);
            }
        }

        public static string MemberSystemStateUnknownTooltip {
            get {
                return ResourceManager.GetString("MemberSystemStateUnknownTooltip", resourceCulture);
            }
        }

        public static string MemberUpdateFailedErrorMessage {
            get {
                return ResourceManager.GetString("MemberUpdateFailedErrorMessage", resourceCulture);
            }
        }

        public static string MemberUpdateSuccessfulHeader {
            get {
                return ResourceManager.GetString("MemberUpdateSuccessfulHeader", resourceCulture);
            }
        }

        public static string MemberUpdateSuccessfulMessage {
            get {
                return ResourceManager.GetString("MemberUpdateSuccessfulMessage", resourceCulture);
            }
        }

        public static string MidTierPermissionMatchParentConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("MidTierPermissionMatchParentConfirmationDialogMessage", resourceCulture);
            }
        }

        public static string MidTierPermissionToExceptSelectedConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("MidTierPermissionToExceptSelectedConfirmationDialogMessage", resourceCulture);
            }
        }

        public static string MidTierPermissionToSelectedConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("MidTierPermissionToSelectedConfirmationDialogMessage", resourceCulture);
            }
        }

        public static string MidTierPermissionWithEnabledChildConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("MidTierPermissionWithEnabledChildConfirmationDialogMessage", resourceCulture);
            }
        }

        public static string MinuteLabel {
            get {
                return ResourceManager.GetString("MinuteLabel", resourceCulture);
            }
        }

        public static string MinutesLabel {
            get {
                return ResourceManager.GetString("MinutesLabel", resourceCulture);
            }
        }

        public static string MixedResultsLabel {
            get {
                return ResourceManager.GetString("MixedResultsLabel", resourceCulture);
            }
        }

        public static string MixedSelectionsChangePasswordLabel {
            get {
                return ResourceManager.GetString("MixedSelectionsChangePasswordLabel", resourceCulture);
            }
        }

        public static string MixedSelectionsChangePasswordsLabel {
            get {
                return ResourceManager.GetString("MixedSelectionsChangePasswordsLabel", resourceCulture);
            }
        }

        public static string MixedSelectionsLogOutLabel {
            get {
                return ResourceManager.GetString("MixedSelectionsLogOutLabel", resourceCulture);
            }
        }

        public static string MixedStreamInterfacesLabel {
            get {
                return ResourceManager.GetString("MixedStreamInterfacesLabel", resourceCulture);
            }
        }

        public static string ModelAccessStatusClosedText {
            get {
                return ResourceManager.GetString("ModelAccessStatusClosedText", resourceCulture);
            }
        }

        public static string ModelAccessStatusFaultedText {
            get {
                return ResourceManager.GetString("ModelAccessStatusFaultedText", resourceCulture);
            }
        }

        public static string ModelAccessStatusForcedText {
            get {
                return ResourceManager.GetString("ModelAccessStatusForcedText", resourceCulture);
            }
        }
    }
}
