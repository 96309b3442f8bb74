namespace Dranetia.Phoenix.DrareDor.Resources {
    public partial class DrareDorStrings {
        
        public static string ApplyNameToDataSourcesNotAvalilableTooltip {
            get {
                return ResourceManager.GetString("ApplyNameToDataSourcesNotAvalilableTooltip", resourceCulture);
            }
        }
        
        public static string ApplyNameToDataSourcesNotCommissionedTooltip {
            get {
                return ResourceManager.GetString("ApplyNameToDataSourcesNotCommissionedTooltip", resourceCulture);
            }
        }
        
        public static string ArcGisInstalledDesc {
            get {
                return ResourceManager.GetString("ArcGisInstalledDesc", resourceCulture);
            }
        }
        
        public static string AssignAddCaption {
            get {
                return ResourceManager.GetString("AssignAddCaption", resourceCulture);
            }
        }
        
        public static string AssignAnalyticSessionsSaveLabel {
            get {
                return ResourceManager.GetString("AssignAnalyticSessionsSaveLabel", resourceCulture);
            }
        }
        
        public static string AssignAnalyticSessionsSettingsTitle {
            get {
                return ResourceManager.GetString("AssignAnalyticSessionsSettingsTitle", resourceCulture);
            }
        }
        
        public static string AssignCamerasToAnalyticServerTooltip {
            get {
                return ResourceManager.GetString("AssignCamerasToAnalyticServerTooltip", resourceCulture);
            }
        }
        
        public static string AssignCamerasToRecorderMsg {
            get {
                return ResourceManager.GetString("AssignCamerasToRecorderMsg", resourceCulture);
            }
        }
        
        public static string AssignCamerasToRecorderTitle {
            get {
                return ResourceManager.GetString("AssignCamerasToRecorderTitle", resourceCulture);
            }
        }
        
        public static string AssignDataSourcesToRecorderHeader {
            get {
                return ResourceManager.GetString("AssignDataSourcesToRecorderHeader", resourceCulture);
            }
        }
        
        public static string AssignDatSourceErrorMessage {
            get {
                return ResourceManager.GetString("AssignDatSourceErrorMessage", resourceCulture);
            }
        }
        
        public static string AssignedCamerasLabel {
            get {
                return ResourceManager.GetString("AssignedCamerasLabel", resourceCulture);
            }
        }
        
        public static string AssignedRecordersRetentionLimitLabel {
            get {
                return ResourceManager.GetString("AssignedRecordersRetentionLimitLabel", resourceCulture);
            }
        }
        
        public static string AssignedToAnotherServerWarningMessage {
            get {
                return ResourceManager.GetString("AssignedToAnotherServerWarningMessage", resourceCulture);
            }
        }
        
        public static string AssignedToRecorderLabel {
            get {
                return ResourceManager.GetString("AssignedToRecorderLabel", resourceCulture);
            }
        }
        
        public static string AssignToRecorderLabel {
            get {
                return ResourceManager.GetString("AssignToRecorderLabel", resourceCulture);
            }
        }
        
        public static string AssociatedDataSourcesSectionTitle {
            get {
                return ResourceManager.GetString("AssociatedDataSourcesSectionTitle", resourceCulture);
            }
        }
        
        public static string AssociatedDataSourcesTitleOnMultipleSelection {
            get {
                return ResourceManager.GetString("AssociatedDataSourcesTitleOnMultipleSelection", resourceCulture);
            }
        }
        
        public static string AssociatedEventsLabel {
            get {
                return ResourceManager.GetString("AssociatedEventsLabel", resourceCulture);
            }
        }
        
        public static string AssociatedSchedulesHeader {
            get {
                return ResourceManager.GetString("AssociatedSchedulesHeader", resourceCulture);
            }
        }
        
        public static string AssociatedVideoLabel {
            get {
                return ResourceManager.GetString("AssociatedVideoLabel", resourceCulture);
            }
        }
        
        public static string AtTimeLabel {
            get {
                return ResourceManager.GetString("AtTimeLabel", resourceCulture);
            }
        }
        
        public static string AudibleNotifyDescription {
            get {
                return ResourceManager.GetString("AudibleNotifyDescription", resourceCulture);
            }
        }
        
        public static string AudioFileLabel {
            get {
                return ResourceManager.GetString("AudioFileLabel", resourceCulture);
            }
        }
        
        public static string AuthenticateCertificateTitle {
            get {
                return ResourceManager.GetString("AuthenticateCertificateTitle", resourceCulture);
            }
        }
        
        public static string AuthenticationDirectoryTitle {
            get {
                return ResourceManager.GetString("AuthenticationDirectoryTitle", resourceCulture);
            }
        }
        
        public static string AuthenticationExpiredTitle {
            get {
                return ResourceManager.GetString("AuthenticationExpiredTitle", resourceCulture);
            }
        }
        
        public static string AuthenticationFailedForSingleOrAllDevicesMessage {
            get {
                return ResourceManager.GetString("AuthenticationFailedForSingleOrAllDevicesMessage", resourceCulture);
            }
        }
        
        public static string AuthenticationFailedForSomeDevicesMessage {
            get {
                return ResourceManager.GetString("AuthenticationFailedForSomeDevicesMessage", resourceCulture);
            }
        }
        
        public static string AuthenticationLabel {
            get {
                return ResourceManager.GetString("AuthenticationLabel", resourceCulture);
            }
        }
        
        public static string AuthenticationMethodTitle {
            get {
                return ResourceManager.GetString("AuthenticationMethodTitle", resourceCulture);
            }
        }
        
        public static string AuthenticationNoticeTitle {
            get {
                return ResourceManager.GetString("AuthenticationNoticeTitle", resourceCulture);
            }
        }
        
        public static string AuthorizationFailedMessage {
            get {
                return ResourceManager.GetString("AuthorizationFailedMessage", resourceCulture);
            }
        }
        
        public static string AuthorizationFailedUserOption {
            get {
                return ResourceManager.GetString("AuthorizationFailedUserOption", resourceCulture);
            }
        }
        
        public static string AutoAckBannerAfterLabel {
            get {
                return ResourceManager.GetString("AutoAckBannerAfterLabel", resourceCulture);
            }
        }
        
        public static string AutoAcknowledgeAfterLabel {
            get {
                return ResourceManager.GetString("AutoAcknowledgeAfterLabel", resourceCulture);
            }
        }
        
        public static string AutoAddDiscoveredDevices {
            get {
                return ResourceManager.GetString("AutoAddDiscoveredDevices", resourceCulture);
            }
        }
        
        public static string AutoCadInvalidFormatDescription {
            get {
                return ResourceManager.GetString("AutoCadInvalidFormatDescription", resourceCulture);
            }
        }
        
        public static string AutoConfiguredVxSystemMessage {
            get {
                return ResourceManager.GetString("AutoConfiguredVxSystemMessage", resourceCulture);
            }
        }
        
        public static string AutoConfigureVxSystemFailMessage {
            get {
                return ResourceManager.GetString("AutoConfigureVxSystemFailMessage", resourceCulture);
            }
        }
        
        public static string AutoConfigureVxSystemTitle {
            get {
                return ResourceManager.GetString("AutoConfigureVxSystemTitle", resourceCulture);
            }
        }
        
        public static string AutoExportStatusHeader {
            get {
                return ResourceManager.GetString("AutoExportStatusHeader", resourceCulture);
            }
        }
        
        public static string AutoFillRecordingGapsCheckbox {
            get {
                return ResourceManager.GetString("AutoFillRecordingGapsCheckbox", resourceCulture);
            }
        }
        
        public static string AutoFillRecordingGapsLabel {
            get {
                return ResourceManager.GetString("AutoFillRecordingGapsLabel", resourceCulture);
            }
        }
        
        public static string AutoFillRecordingGapsTooltip {
            get {
                return ResourceManager.GetString("AutoFillRecordingGapsTooltip", resourceCulture);
            }
        }
        
        public static string AutoGapFillerAttemptsLabel1 {
            get {
                return ResourceManager.GetString("AutoGapFillerAttemptsLabel1", resourceCulture);
            }
        }
        
        public static string AutoGapFillerAttemptsLabel2 {
            get {
                return ResourceManager.GetString("AutoGapFillerAttemptsLabel2", resourceCulture);
            }
        }
        
        public static string AutoGapFillerDownloadsLabel1 {
            get {
                return ResourceManager.GetString("AutoGapFillerDownloadsLabel1", resourceCulture);
            }
        }
        
        public static string AutoGapFillerDownloadsLabel2 {
            get {
                return ResourceManager.GetString("AutoGapFillerDownloadsLabel2", resourceCulture);
            }
        }
        
        public static string AutoGapFillerDownloadsTooltip {
            get {
                return ResourceManager.GetString("AutoGapFillerDownloadsTooltip", resourceCulture);
            }
        }
        
        public static string AutoGapFillerIntervalLabel {
            get {
                return ResourceManager.GetString("AutoGapFillerIntervalLabel", resourceCulture);
            }
        }
        
        public static string AutoGapFillerIntervalTooltip {
            get {
                return ResourceManager.GetString("AutoGapFillerIntervalTooltip", resourceCulture);
            }
        }
        
        public static string AutomaticallyActivateOnlineLabel {
            get {
                return ResourceManager.GetString("AutomaticallyActivateOnlineLabel", resourceCulture);
            }
        }
        
        public static string AutomaticallyDeactivateRelaysTitle {
            get {
                return ResourceManager.GetString("AutomaticallyDeactivateRelaysTitle", resourceCulture);
            }
        }
        
        public static string AutomaticallyExportReportLabel {
            get {
                return ResourceManager.GetString("AutomaticallyExportReportLabel", resourceCulture);
            }
        }
        
        public static string AutomaticReportGenerationTooltip {
            get {
                return ResourceManager.GetString("AutomaticReportGenerationTooltip", resourceCulture);
            }
        }
        
        public static string AvStreamConfigLabel {
            get {
                return ResourceManager.GetString("AvStreamConfigLabel", resourceCulture);
            }
        }
        
        public static string BackLabel {
            get {
                return ResourceManager.GetString("BackLabel", resourceCulture);
            }
        }
        
        public static string BannerAckDescription {
            get {
                return ResourceManager.GetString("BannerAckDescription", resourceCulture);
            }
        }
        
        public static string BannerAckLabel {
            get {
                return ResourceManager.GetString("BannerAckLabel", resourceCulture);
            }
        }
        
        public static string BannerLabel {
            get {
                return ResourceManager.GetString("BannerLabel", resourceCulture);
            }
        }
        
        public static string BaseDNLabelText {
            get {
                return ResourceManager.GetString("BaseDNLabelText", resourceCulture);
            }
        }
        
        public static string BasicSystemSetupCompanyNameTooltip {
            get {
                return ResourceManager.GetString("BasicSystemSetupCompanyNameTooltip", resourceCulture);
            }
        }
        
        public static string BasicSystemSetupWindowTitle {
            get {
                return ResourceManager.GetString("BasicSystemSetupWindowTitle", resourceCulture);
            }
        }
        
        public static string BeginsOnLabel {
            get {
                return ResourceManager.GetString("BeginsOnLabel", resourceCulture);
            }
        }
        
        public static string BETARulesTabLabel {
            get {
                return ResourceManager.GetString("BETARulesTabLabel", resourceCulture);
            }
        }
        
        public static string BrowseEllipsis {
            get {
                return ResourceManager.GetString("BrowseEllipsis", resourceCulture);
            }
        }
        
        public static string BrowseLabel {
            get {
                return ResourceManager.GetString("BrowseLabel", resourceCulture);
            }
        }
        
        public static string CameraAssignedLabel {
            get {
                return ResourceManager.GetString("CameraAssignedLabel", resourceCulture);
            }
        }
        
        public static string CameraAssignmentsLabel {
            get {
                return ResourceManager.GetString("CameraAssignmentsLabel", resourceCulture);
            }
        }
        
        public static string Cameras {
            get {
                return ResourceManager.GetString("Cameras", resourceCulture);
            }
        }
        
        public static string CamerasAssignedLabel {
            get {
                return ResourceManager.GetString("CamerasAssignedLabel", resourceCulture);
            }
        }
        
        public static string CameratoServerLabel {
            get {
                return ResourceManager.GetString("CameratoServerLabel", resourceCulture);
            }
        }
        
        public static string CameraUserDuplicateMessage {
            get {
                return ResourceManager.GetString("CameraUserDuplicateMessage", resourceCulture);
            }
        }
        
        public static string CameraUserFailedAddErrorMessage {
            get {
                return ResourceManager.GetString("CameraUserFailedAddErrorMessage", resourceCulture);
            }
        }
        
        public static string CameraUserFailedDeleteErrorMessage {
            get {
                return ResourceManager.GetString("CameraUserFailedDeleteErrorMessage", resourceCulture);
            }
        }
        
        public static string CameraUserNewAddedMessage {
            get {
                return ResourceManager.GetString("CameraUserNewAddedMessage", resourceCulture);
            }
        }
        
        public static string CameraUserUpdatedMessage {
            get {
                return ResourceManager.GetString("CameraUserUpdatedMessage", resourceCulture);
            }
        }
        
        public static string CameraUserUpdateFailedMessage {
            get {
                return ResourceManager.GetString("CameraUserUpdateFailedMessage", resourceCulture);
            }
        }
        
        public static string CancelChangesLabel {
            get {
                return ResourceManager.GetString("CancelChangesLabel", resourceCulture);
            }
        }
        
        public static string CancelLabel {
            get {
                return ResourceManager.GetString("CancelLabel", resourceCulture);
            }
        }
        
        public static string CategoryLabel {
            get {
                return ResourceManager.GetString("CategoryLabel", resourceCulture);
            }
        }
        
        public static string CertificateEnableMessage {
            get {
                return ResourceManager.GetString("CertificateEnableMessage", resourceCulture);
            }
        }
        
        public static string CertificateFilterText {
            get {
                return ResourceManager.GetString("CertificateFilterText", resourceCulture);
            }
        }
        
        public static string CertSNLabel {
            get {
                return ResourceManager.GetString("CertSNLabel", resourceCulture);
            }
        }
        
        public static string ChangeAuthenticationMethodWindowMessage {
            get {
                return ResourceManager.GetString("ChangeAuthenticationMethodWindowMessage", resourceCulture);
            }
        }
        
        public static string ChangeAuthenticationMethodWindowTitle {
            get {
                return ResourceManager.GetString("ChangeAuthenticationMethodWindowTitle", resourceCulture);
            }
        }
        
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        public static string ChangePasswordHelpText {
            get {
                return ResourceManager.GetString("ChangePasswordHelpText", resourceCulture);
            }
        }
        
        public static string ChangePasswordLabel {
            get {
                return ResourceManager.GetString("ChangePasswordLabel", resourceCulture);
            }
        }
        
        public static string ChangeVxToolboxPasswordMenuItem {
            get {
                return ResourceManager.GetString("ChangeVxToolboxPasswordMenuItem", resourceCulture);
            }
        }
        
        public static string ChannelLabel {
            get {
                return ResourceManager.GetString("ChannelLabel", resourceCulture);
            }
        }
        
        public static string ChannelYears {
            get {
                return ResourceManager.GetString("ChannelYears", resourceCulture);
            }
        }
        
        public static string CheckCertificateLabel {
            get {
                return ResourceManager.GetString("CheckCertificateLabel", resourceCulture);
            }
        }
        
        public static string ChildPermissionAllConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ChildPermissionAllConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string ChildPermissionAllowFewResourcesConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ChildPermissionAllowFewResourcesConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string ChildPermissionAllowMoreResourcesConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ChildPermissionAllowMoreResourcesConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string ChildPermissionExceptSelectedConfirmationMessage {
            get {
                return ResourceManager.GetString("ChildPermissionExceptSelectedConfirmationMessage", resourceCulture);
            }
        }
        
        public static string ChildPermissionSelectedConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ChildPermissionSelectedConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string ChooseDifferentAudioFileButton {
            get {
                return ResourceManager.GetString("ChooseDifferentAudioFileButton", resourceCulture);
            }
        }
        
        public static string ChooseFileButton {
            get {
                return ResourceManager.GetString("ChooseFileButton", resourceCulture);
            }
        }
        
        public static string ChooseLocalDirectoryLabel {
            get {
                return ResourceManager.GetString("ChooseLocalDirectoryLabel", resourceCulture);
            }
        }
        
        public static string ChooseRoleLabel {
            get {
                return ResourceManager.GetString("ChooseRoleLabel", resourceCulture);
            }
        }
        
        public static string ClearButtonTooltip {
            get {
                return ResourceManager.GetString("ClearButtonTooltip", resourceCulture);
            }
        }
        
        public static string ClearFiltersButtonText {
            get {
                return ResourceManager.GetString("ClearFiltersButtonText", resourceCulture);
            }
        }
        
        public static string ClearFiltersLabel {
            get {
                return ResourceManager.GetString("ClearFiltersLabel", resourceCulture);
            }
        }
        
        public static string ClearTagsButton {
            get {
                return ResourceManager.GetString("ClearTagsButton", resourceCulture);
            }
        }
        
        public static string ClearTimeTableSelectionButton {
            get {
                return ResourceManager.GetString("ClearTimeTableSelectionButton", resourceCulture);
            }
        }
        
        public static string ClipLockRetentionDaysLabel {
            get {
                return ResourceManager.GetString("ClipLockRetentionDaysLabel", resourceCulture);
            }
        }
        
        public static string ClipLockRetentionInformation {
            get {
                return ResourceManager.GetString("ClipLockRetentionInformation", resourceCulture);
            }
        }
        
        public static string ClipLockRetentionLabel {
            get {
                return ResourceManager.GetString("ClipLockRetentionLabel", resourceCulture);
            }
        }
        
        public static string ClipLockRetentionWarning {
            get {
                return ResourceManager.GetString("ClipLockRetentionWarning", resourceCulture);
            }
        }
        
        public static string ClusterConfigLabel {
            get {
                return ResourceManager.GetString("ClusterConfigLabel", resourceCulture);
            }
        }
        
        public static string ClusterConfigMaxNumberOfNodesWarning {
            get {
                return ResourceManager.GetString("ClusterConfigMaxNumberOfNodesWarning", resourceCulture);
            }
        }
        
        public static string CollapseAllLabel {
            get {
                return ResourceManager.GetString("CollapseAllLabel", resourceCulture);
            }
        }
        
        public static string CommandCompletedMessage {
            get {
                return ResourceManager.GetString("CommandCompletedMessage", resourceCulture);
            }
        }
        
        public static string CommandFailedDialogTitle {
            get {
                return ResourceManager.GetString("CommandFailedDialogTitle", resourceCulture);
            }
        }
        
        public static string CommandFailedMessage {
            get {
                return ResourceManager.GetString("CommandFailedMessage", resourceCulture);
            }
        }
        
        public static string CommandFailedPartiallyTitle {
            get {
                return ResourceManager.GetString("CommandFailedPartiallyTitle", resourceCulture);
            }
        }
        
        public static string CommandFailedSubHeader {
            get {
                return ResourceManager.GetString("CommandFailedSubHeader", resourceCulture);
            }
        }
        
        public static string CommandFailureMessage {
            get {
                return ResourceManager.GetString("CommandFailureMessage", resourceCulture);
            }
        }
        
        public static string CommandFailureTitle {
            get {
                return ResourceManager.GetString("CommandFailureTitle", resourceCulture);
            }
        }
        
        public static string CommandPartiallyFailedSubHeader {
            get {
                return ResourceManager.GetString("CommandPartiallyFailedSubHeader", resourceCulture);
            }
        }
        
        public static string CommandPartiallySucceededSubHeader {
            get {
                return ResourceManager.GetString("CommandPartiallySucceededSubHeader", resourceCulture);
            }
        }
        
        public static string CommandTypeSettingConfirmMessage {
            get {
                return ResourceManager.GetString("CommandTypeSettingConfirmMessage", resourceCulture);
            }
        }
        
        public static string CommandUnSupportedSubHeader {
            get {
                return ResourceManager.GetString("CommandUnSupportedSubHeader", resourceCulture);
            }
        }
        
        public static string CommissionDecommissionButtonTooltip {
            get {
                return ResourceManager.GetString("CommissionDecommissionButtonTooltip", resourceCulture);
            }
        }
        
        public static string CommissionDeviceInValidValueErrorMessage {
            get {
                return ResourceManager.GetString("CommissionDeviceInValidValueErrorMessage", resourceCulture);
            }
        }
        
        public static string CommissionDeviceLicenseCountExceededErrorMessage {
            get {
                return ResourceManager.GetString("CommissionDeviceLicenseCountExceededErrorMessage", resourceCulture);
            }
        }
        
        public static string CommissionDeviceNoLicenseErrorMessage {
            get {
                return ResourceManager.GetString("CommissionDeviceNoLicenseErrorMessage", resourceCulture);
            }
        }
        
        public static string CommissionDevicesNoLicenseErrorMessage {
            get {
                return ResourceManager.GetString("CommissionDevicesNoLicenseErrorMessage", resourceCulture);
            }
        }
        
        public static string CommissionDevicesNotAddedSkippedMessage {
            get {
                return ResourceManager.GetString("CommissionDevicesNotAddedSkippedMessage", resourceCulture);
            }
        }
        
        public static string CommissionDevicesToVxSystemErrorMessage {
            get {
                return ResourceManager.GetString("CommissionDevicesToVxSystemErrorMessage", resourceCulture);
            }
        }
        
        public static string CommissionDeviceToVxSystemErrorMessage {
            get {
                return ResourceManager.GetString("CommissionDeviceToVxSystemErrorMessage", resourceCulture);
            }
        }
        
        public static string CommissionedLabel {
            get {
                return ResourceManager.GetString("CommissionedLabel", resourceCulture);
            }
        }
        
        public static string CommissionErrorDialogTitle {
            get {
                return ResourceManager.GetString("CommissionErrorDialogTitle", resourceCulture);
            }
        }
        
        public static string CommissionLabel {
            get {
                return ResourceManager.GetString("CommissionLabel", resourceCulture);
            }
        }
        
        public static string CommissionMenuItemToolTip {
            get {
                return ResourceManager.GetString("CommissionMenuItemToolTip", resourceCulture);
            }
        }
        
        public static string CommissionNoValidDevicesMessage {
            get {
                return ResourceManager.GetString("CommissionNoValidDevicesMessage", resourceCulture);
            }
        }
        
        public static string CommissionPermissionDeniedMesssage {
            get {
                return ResourceManager.GetString("CommissionPermissionDeniedMesssage", resourceCulture);
            }
        }
        
        public static string CommissionSerenityErrorDialogTitle {
            get {
                return ResourceManager.GetString("CommissionSerenityErrorDialogTitle", resourceCulture);
            }
        }
        
        public static string CommissionSerenityErrorMessage {
            get {
                return ResourceManager.GetString("CommissionSerenityErrorMessage", resourceCulture);
            }
        }
        
        public static string CommissionTooltip {
            get {
                return ResourceManager.GetString("CommissionTooltip", resourceCulture);
            }
        }
        
        public static string CommissionUnauthorizedDevicesMessage {
            get {
                return ResourceManager.GetString("CommissionUnauthorizedDevicesMessage", resourceCulture);
            }
        }
        
        public static string CommonNameLabel {
            get {
                return ResourceManager.GetString("CommonNameLabel", resourceCulture);
            }
        }
        
        public static string CompanyNameLabel {
            get {
                return ResourceManager.GetString("CompanyNameLabel", resourceCulture);
            }
        }
        
        public static string ConfigTabSubHeaderAggregation {
            get {
                return ResourceManager.GetString("ConfigTabSubHeaderAggregation", resourceCulture);
            }
        }
        
        public static string ConfigTabSubHeaderBackup {
            get {
                return ResourceManager.GetString("ConfigTabSubHeaderBackup", resourceCulture);
            }
        }
        
        public static string ConfigTabSubHeaderGeneralSettings {
            get {
                return ResourceManager.GetString("ConfigTabSubHeaderGeneralSettings", resourceCulture);
            }
        }
        
        public static string ConfigTabSubHeaderLdap {
            get {
                return ResourceManager.GetString("ConfigTabSubHeaderLdap", resourceCulture);
            }
        }
        
        public static string ConfigTabSubHeaderSmtp {
            get {
                return ResourceManager.GetString("ConfigTabSubHeaderSmtp", resourceCulture);
            }
        }
        
        public static string ConfigurationRequiredWindowMessage {
            get {
                return ResourceManager.GetString("ConfigurationRequiredWindowMessage", resourceCulture);
            }
        }
        
        public static string ConfigurationRequiredWindowTitle {
            get {
                return ResourceManager.GetString("ConfigurationRequiredWindowTitle", resourceCulture);
            }
        }
        
        public static string ConfigureLater {
            get {
                return ResourceManager.GetString("ConfigureLater", resourceCulture);
            }
        }
        
        public static string ConfigValueNotSetLabel {
            get {
                return ResourceManager.GetString("ConfigValueNotSetLabel", resourceCulture);
            }
        }
        
        public static string ConfirmNewPasswordWithColonLabel {
            get {
                return ResourceManager.GetString("ConfirmNewPasswordWithColonLabel", resourceCulture);
            }
        }
        
        public static string ConnectionFailedMessage {
            get {
                return ResourceManager.GetString("ConnectionFailedMessage", resourceCulture);
            }
        }
        
        public static string ConnectionFailedTitle {
            get {
                return ResourceManager.GetString("ConnectionFailedTitle", resourceCulture);
            }
        }
        
        public static string ConnectionTestFailedDialogMessage {
            get {
                return ResourceManager.GetString("ConnectionTestFailedDialogMessage", resourceCulture);
            }
        }
        
        public static string ConnectionTestFailedDialogTitle {
            get {
                return ResourceManager.GetString("ConnectionTestFailedDialogTitle", resourceCulture);
            }
        }
        
        public static string ConnectionTestSuccessfulDialogTitle {
            get {
                return ResourceManager.GetString("ConnectionTestSuccessfulDialogTitle", resourceCulture);
            }
        }
        
        public static string ContactAdministratorMessage {
            get {
                return ResourceManager.GetString("ContactAdministratorMessage", resourceCulture);
            }
        }
        
        public static string ContinuousLabel {
            get {
                return ResourceManager.GetString("ContinuousLabel", resourceCulture);
            }
        }
        
        public static string ContinuousRecordingLabel {
            get {
                return ResourceManager.GetString("ContinuousRecordingLabel", resourceCulture);
            }
        }
        
        public static string ContinuousRecordingTriggerTooltip {
            get {
                return ResourceManager.GetString("ContinuousRecordingTriggerTooltip", resourceCulture);
            }
        }
        
        public static string ConversionFailedDesc {
            get {
                return ResourceManager.GetString("ConversionFailedDesc", resourceCulture);
            }
        }
        
        public static string ConversionFailedLabel {
            get {
                return ResourceManager.GetString("ConversionFailedLabel", resourceCulture);
            }
        }
        
        public static string ConvertAnotherMapLabel {
            get {
                return ResourceManager.GetString("ConvertAnotherMapLabel", resourceCulture);
            }
        }
        
        public static string ConvertingDwgToGeodatabase {
            get {
                return ResourceManager.GetString("ConvertingDwgToGeodatabase", resourceCulture);
            }
        }
        
        public static string ConvertLabel {
            get {
                return ResourceManager.GetString("ConvertLabel", resourceCulture);
            }
        }
        
        public static string ConvertToCustomScriptLabel {
            get {
                return ResourceManager.GetString("ConvertToCustomScriptLabel", resourceCulture);
            }
        }
        
        public static string ConvertToCustomScriptWarning {
            get {
                return ResourceManager.GetString("ConvertToCustomScriptWarning", resourceCulture);
            }
        }
        
        public static string CopyMenuItemStringFormat {
            get {
                return ResourceManager.GetString("CopyMenuItemStringFormat", resourceCulture);
            }
        }
        
        public static string CopyPostfixLabelInReportsTemplate {
            get {
                return ResourceManager.GetString("CopyPostfixLabelInReportsTemplate", resourceCulture);
            }
        }
        
        public static string CopyReportInfoToolTip {
            get {
                return ResourceManager.GetString("CopyReportInfoToolTip", resourceCulture);
            }
        }
        
        public static string CopyRoleInfoDisabledTooltip {
            get {
                return ResourceManager.GetString("CopyRoleInfoDisabledTooltip", resourceCulture);
            }
        }
        
        public static string CopyRoleInfoTooltip {
            get {
                return ResourceManager.GetString("CopyRoleInfoTooltip", resourceCulture);
            }
        }
        
        public static string CopyTimeTableDisabledTooltip {
            get {
                return ResourceManager.GetString("CopyTimeTableDisabledTooltip", resourceCulture);
            }
        }
        
        public static string CopyTimeTableTooltip {
            get {
                return ResourceManager.GetString("CopyTimeTableTooltip", resourceCulture);
            }
        }
        
        public static string CopyTimeTableWindowTitle {
            get {
                return ResourceManager.GetString("CopyTimeTableWindowTitle", resourceCulture);
            }
        }
        
        public static string CreateAccountButtonText {
            get {
                return ResourceManager.GetString("CreateAccountButtonText", resourceCulture);
            }
        }
        
        public static string CreateLabel {
            get {
                return ResourceManager.GetString("CreateLabel", resourceCulture);
            }
        }
        
        public static string CreateNewResponsePlusImageLabel {
            get {
                return ResourceManager.GetString("CreateNewResponsePlusImageLabel", resourceCulture);
            }
        }
        
        public static string CreateNewUserLabel {
            get {
                return ResourceManager.GetString("CreateNewUserLabel", resourceCulture);
            }
        }
        
        public static string CreateRecordingGroupWindowHeaderTitle {
            get {
                return ResourceManager.GetString("CreateRecordingGroupWindowHeaderTitle", resourceCulture);
            }
        }
        
        public static string CreateWorkstationAccountMenuItem {
            get {
                return ResourceManager.GetString("CreateWorkstationAccountMenuItem", resourceCulture);
            }
        }
        
        public static string CredentialsToggleButtonText {
            get {
                return ResourceManager.GetString("CredentialsToggleButtonText", resourceCulture);
            }
        }
        
        public static string CustomScriptDefaultTemplate {
            get {
                return ResourceManager.GetString("CustomScriptDefaultTemplate", resourceCulture);
            }
        }
        
        public static string CustomSoundLabel {
            get {
                return ResourceManager.GetString("CustomSoundLabel", resourceCulture);
            }
        }
        
        public static string CustomSoundTooltip {
            get {
                return ResourceManager.GetString("CustomSoundTooltip", resourceCulture);
            }
        }
        
        public static string DataSourceAssociationToSituationConfirmationDialogTitle {
            get {
                return ResourceManager.GetString("DataSourceAssociationToSituationConfirmationDialogTitle", resourceCulture);
            }
        }
        
        public static string DataSourceAssociationToSituationConfirmationMessage {
            get {
                return ResourceManager.GetString("DataSourceAssociationToSituationConfirmationMessage", resourceCulture);
            }
        }
        
        public static string DataSourceDisabledLabel {
            get {
                return ResourceManager.GetString("DataSourceDisabledLabel", resourceCulture);
            }
        }
        
        public static string DataSourceEnabledStatusHeader {
            get {
                return ResourceManager.GetString("DataSourceEnabledStatusHeader", resourceCulture);
            }
        }
        
        public static string DataSourceFilterHint {
            get {
                return ResourceManager.GetString("DataSourceFilterHint", resourceCulture);
            }
        }
        
        public static string DatasourceFilterTextBoxTooltip {
            get {
                return ResourceManager.GetString("DatasourceFilterTextBoxTooltip", resourceCulture);
            }
        }
        
        public static string DataSourceIDLabel {
            get {
                return ResourceManager.GetString("DataSourceIDLabel", resourceCulture);
            }
        }
        
        public static string DataSourceInfoGroupLabel {
            get {
                return ResourceManager.GetString("DataSourceInfoGroupLabel", resourceCulture);
            }
        }
        
        public static string DataSourceNumberLabel {
            get {
                return ResourceManager.GetString("DataSourceNumberLabel", resourceCulture);
            }
        }
        
        public static string DataSourcesAssignedToLabel {
            get {
                return ResourceManager.GetString("DataSourcesAssignedToLabel", resourceCulture);
            }
        }
        
        public static string DataSourcesLabel {
            get {
                return ResourceManager.GetString("DataSourcesLabel", resourceCulture);
            }
        }
    }
}
