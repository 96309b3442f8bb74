namespace Dranetia.Phoenix.DrareDor.Resources {
    public partial class DrareDorStrings {
        
        public static string EditMonitorWallInfoDisabledToolTip {
            get {
                return ResourceManager.GetString("EditMonitorWallInfoDisabledToolTip", resourceCulture);
            }
        }
        
        public static string EditMonitorWallInfoToolTip {
            get {
                return ResourceManager.GetString("EditMonitorWallInfoToolTip", resourceCulture);
            }
        }
        
        public static string EditMonitorWallLabel {
            get {
                return ResourceManager.GetString("EditMonitorWallLabel", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionCameraLink {
            get {
                return ResourceManager.GetString("EditMotionDetectionCameraLink", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionCameraType {
            get {
                return ResourceManager.GetString("EditMotionDetectionCameraType", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionContrastSliderLabel {
            get {
                return ResourceManager.GetString("EditMotionDetectionContrastSliderLabel", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionContrastTooltip {
            get {
                return ResourceManager.GetString("EditMotionDetectionContrastTooltip", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionDoneLabel {
            get {
                return ResourceManager.GetString("EditMotionDetectionDoneLabel", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionJumpFailedMessage {
            get {
                return ResourceManager.GetString("EditMotionDetectionJumpFailedMessage", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionJumpFailedTitle {
            get {
                return ResourceManager.GetString("EditMotionDetectionJumpFailedTitle", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionLiveLabel {
            get {
                return ResourceManager.GetString("EditMotionDetectionLiveLabel", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionMinimumDurationFramesLabel {
            get {
                return ResourceManager.GetString("EditMotionDetectionMinimumDurationFramesLabel", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionMinimumDurationSliderLabel {
            get {
                return ResourceManager.GetString("EditMotionDetectionMinimumDurationSliderLabel", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionNoneType {
            get {
                return ResourceManager.GetString("EditMotionDetectionNoneType", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionSaveFailedMessage {
            get {
                return ResourceManager.GetString("EditMotionDetectionSaveFailedMessage", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionSaveFailedTitle {
            get {
                return ResourceManager.GetString("EditMotionDetectionSaveFailedTitle", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionScaleSliderLabel {
            get {
                return ResourceManager.GetString("EditMotionDetectionScaleSliderLabel", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionServerTooltip {
            get {
                return ResourceManager.GetString("EditMotionDetectionServerTooltip", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionServerType {
            get {
                return ResourceManager.GetString("EditMotionDetectionServerType", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionSettingsTitle {
            get {
                return ResourceManager.GetString("EditMotionDetectionSettingsTitle", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionStreamMismatchMessage {
            get {
                return ResourceManager.GetString("EditMotionDetectionStreamMismatchMessage", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionTypeLabel {
            get {
                return ResourceManager.GetString("EditMotionDetectionTypeLabel", resourceCulture);
            }
        }
        
        public static string EditMotionDetectionVideoNotAvailable {
            get {
                return ResourceManager.GetString("EditMotionDetectionVideoNotAvailable", resourceCulture);
            }
        }
        
        public static string EditNotificationSettingsLabel {
            get {
                return ResourceManager.GetString("EditNotificationSettingsLabel", resourceCulture);
            }
        }
        
        public static string EditObjectCounterJumpFailedMessage {
            get {
                return ResourceManager.GetString("EditObjectCounterJumpFailedMessage", resourceCulture);
            }
        }
        
        public static string EditObjectCounterJumpFailedTitle {
            get {
                return ResourceManager.GetString("EditObjectCounterJumpFailedTitle", resourceCulture);
            }
        }
        
        public static string EditObjectCounterLiveLabel {
            get {
                return ResourceManager.GetString("EditObjectCounterLiveLabel", resourceCulture);
            }
        }
        
        public static string EditObjectCounterSaveFailedMessage {
            get {
                return ResourceManager.GetString("EditObjectCounterSaveFailedMessage", resourceCulture);
            }
        }
        
        public static string EditObjectCounterSaveFailedTitle {
            get {
                return ResourceManager.GetString("EditObjectCounterSaveFailedTitle", resourceCulture);
            }
        }
        
        public static string EditObjectCounterSaveLabel {
            get {
                return ResourceManager.GetString("EditObjectCounterSaveLabel", resourceCulture);
            }
        }
        
        public static string EditObjectCounterSettingsTitle {
            get {
                return ResourceManager.GetString("EditObjectCounterSettingsTitle", resourceCulture);
            }
        }
        
        public static string EditObjectCounterVideoNotAvailable {
            get {
                return ResourceManager.GetString("EditObjectCounterVideoNotAvailable", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneJumpFailedMessage {
            get {
                return ResourceManager.GetString("EditObjectInZoneJumpFailedMessage", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneJumpFailedTitle {
            get {
                return ResourceManager.GetString("EditObjectInZoneJumpFailedTitle", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneLiveLabel {
            get {
                return ResourceManager.GetString("EditObjectInZoneLiveLabel", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneSaveFailedMessage {
            get {
                return ResourceManager.GetString("EditObjectInZoneSaveFailedMessage", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneSaveFailedTitle {
            get {
                return ResourceManager.GetString("EditObjectInZoneSaveFailedTitle", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneSaveLabel {
            get {
                return ResourceManager.GetString("EditObjectInZoneSaveLabel", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneSensitivitySliderLabel {
            get {
                return ResourceManager.GetString("EditObjectInZoneSensitivitySliderLabel", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneSensitivityTooltip {
            get {
                return ResourceManager.GetString("EditObjectInZoneSensitivityTooltip", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneSettingsTitle {
            get {
                return ResourceManager.GetString("EditObjectInZoneSettingsTitle", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneSeveritySliderLabel {
            get {
                return ResourceManager.GetString("EditObjectInZoneSeveritySliderLabel", resourceCulture);
            }
        }
        
        public static string EditObjectInZoneVideoNotAvailable {
            get {
                return ResourceManager.GetString("EditObjectInZoneVideoNotAvailable", resourceCulture);
            }
        }
        
        public static string EditPencilClickLabel {
            get {
                return ResourceManager.GetString("EditPencilClickLabel", resourceCulture);
            }
        }
        
        public static string EditRecorderConfigurationToolTip {
            get {
                return ResourceManager.GetString("EditRecorderConfigurationToolTip", resourceCulture);
            }
        }
        
        public static string EditRecordingBehaviorForHeader {
            get {
                return ResourceManager.GetString("EditRecordingBehaviorForHeader", resourceCulture);
            }
        }
        
        public static string EditRecordingBehaviorToolTip {
            get {
                return ResourceManager.GetString("EditRecordingBehaviorToolTip", resourceCulture);
            }
        }
        
        public static string EditRecordingGroupAddedCameraLabel {
            get {
                return ResourceManager.GetString("EditRecordingGroupAddedCameraLabel", resourceCulture);
            }
        }
        
        public static string EditRecordingGroupSelectedSources {
            get {
                return ResourceManager.GetString("EditRecordingGroupSelectedSources", resourceCulture);
            }
        }
        
        public static string EditRecordingGroupWindowHeaderMessage {
            get {
                return ResourceManager.GetString("EditRecordingGroupWindowHeaderMessage", resourceCulture);
            }
        }
        
        public static string EditRecordingGroupWindowHeaderTitle {
            get {
                return ResourceManager.GetString("EditRecordingGroupWindowHeaderTitle", resourceCulture);
            }
        }
        
        public static string EditRecordingInfoToolTip {
            get {
                return ResourceManager.GetString("EditRecordingInfoToolTip", resourceCulture);
            }
        }
        
        public static string EditRecordingScheduleForHeader {
            get {
                return ResourceManager.GetString("EditRecordingScheduleForHeader", resourceCulture);
            }
        }
        
        public static string EditRecordingScheduleWindowTitle {
            get {
                return ResourceManager.GetString("EditRecordingScheduleWindowTitle", resourceCulture);
            }
        }
        
        public static string EditReplaceMapFile {
            get {
                return ResourceManager.GetString("EditReplaceMapFile", resourceCulture);
            }
        }
        
        public static string EditResponsesWindowHeaderText {
            get {
                return ResourceManager.GetString("EditResponsesWindowHeaderText", resourceCulture);
            }
        }
        
        public static string EditRetentionLimitSaveFailedMessage {
            get {
                return ResourceManager.GetString("EditRetentionLimitSaveFailedMessage", resourceCulture);
            }
        }
        
        public static string EditRetentionLimitSaveFailedTitle {
            get {
                return ResourceManager.GetString("EditRetentionLimitSaveFailedTitle", resourceCulture);
            }
        }
        
        public static string EditRetentionLimitsDescriptionText {
            get {
                return ResourceManager.GetString("EditRetentionLimitsDescriptionText", resourceCulture);
            }
        }
        
        public static string EditRoleDisabledTooltip {
            get {
                return ResourceManager.GetString("EditRoleDisabledTooltip", resourceCulture);
            }
        }
        
        public static string EditRoleInfoTooltip {
            get {
                return ResourceManager.GetString("EditRoleInfoTooltip", resourceCulture);
            }
        }
        
        public static string EditRoleTooltip {
            get {
                return ResourceManager.GetString("EditRoleTooltip", resourceCulture);
            }
        }
        
        public static string EditRoleWindowHeader {
            get {
                return ResourceManager.GetString("EditRoleWindowHeader", resourceCulture);
            }
        }
        
        public static string EditRoleWindowTitle {
            get {
                return ResourceManager.GetString("EditRoleWindowTitle", resourceCulture);
            }
        }
        
        public static string EditRuleInfoDisabledToolTip {
            get {
                return ResourceManager.GetString("EditRuleInfoDisabledToolTip", resourceCulture);
            }
        }
        
        public static string EditRuleInfoToolTip {
            get {
                return ResourceManager.GetString("EditRuleInfoToolTip", resourceCulture);
            }
        }
        
        public static string EditRuleLabel {
            get {
                return ResourceManager.GetString("EditRuleLabel", resourceCulture);
            }
        }
        
        public static string EditScheduleInfoToolTip {
            get {
                return ResourceManager.GetString("EditScheduleInfoToolTip", resourceCulture);
            }
        }
        
        public static string EditScheduleSourceAllResources {
            get {
                return ResourceManager.GetString("EditScheduleSourceAllResources", resourceCulture);
            }
        }
        
        public static string EditScheduleSourceAllSources {
            get {
                return ResourceManager.GetString("EditScheduleSourceAllSources", resourceCulture);
            }
        }
        
        public static string EditScheduleSourceAssociate {
            get {
                return ResourceManager.GetString("EditScheduleSourceAssociate", resourceCulture);
            }
        }
        
        public static string EditScheduleSourceDone {
            get {
                return ResourceManager.GetString("EditScheduleSourceDone", resourceCulture);
            }
        }
        
        public static string EditScheduleSourceHeaderMessage {
            get {
                return ResourceManager.GetString("EditScheduleSourceHeaderMessage", resourceCulture);
            }
        }
        
        public static string EditScheduleSourceHeaderText {
            get {
                return ResourceManager.GetString("EditScheduleSourceHeaderText", resourceCulture);
            }
        }
        
        public static string EditScheduleSourceSelectResources {
            get {
                return ResourceManager.GetString("EditScheduleSourceSelectResources", resourceCulture);
            }
        }
        
        public static string EditScheduleSourceWindowEmptyLinkedDataSourceMessage {
            get {
                return ResourceManager.GetString("EditScheduleSourceWindowEmptyLinkedDataSourceMessage", resourceCulture);
            }
        }
        
        public static string EditScheduleWindowTitle {
            get {
                return ResourceManager.GetString("EditScheduleWindowTitle", resourceCulture);
            }
        }
        
        public static string EditSituationTooltip {
            get {
                return ResourceManager.GetString("EditSituationTooltip", resourceCulture);
            }
        }
        
        public static string EditSourcesForRecordingGroupTooltip {
            get {
                return ResourceManager.GetString("EditSourcesForRecordingGroupTooltip", resourceCulture);
            }
        }
        
        public static string EditTimeTableDisabledTooltip {
            get {
                return ResourceManager.GetString("EditTimeTableDisabledTooltip", resourceCulture);
            }
        }
        
        public static string EditTimeTableTooltip {
            get {
                return ResourceManager.GetString("EditTimeTableTooltip", resourceCulture);
            }
        }
        
        public static string EditTimeTableWindowTitle {
            get {
                return ResourceManager.GetString("EditTimeTableWindowTitle", resourceCulture);
            }
        }
        
        public static string EditUserConfirmPasswordLabel {
            get {
                return ResourceManager.GetString("EditUserConfirmPasswordLabel", resourceCulture);
            }
        }
        
        public static string EditUserInfoDisabledToolTip {
            get {
                return ResourceManager.GetString("EditUserInfoDisabledToolTip", resourceCulture);
            }
        }
        
        public static string EditUserInfoToolTip {
            get {
                return ResourceManager.GetString("EditUserInfoToolTip", resourceCulture);
            }
        }
        
        public static string EditUserLabel {
            get {
                return ResourceManager.GetString("EditUserLabel", resourceCulture);
            }
        }
        
        public static string EditUserNewPasswordLabel {
            get {
                return ResourceManager.GetString("EditUserNewPasswordLabel", resourceCulture);
            }
        }
        
        public static string EditUserPasswordNotMatchError {
            get {
                return ResourceManager.GetString("EditUserPasswordNotMatchError", resourceCulture);
            }
        }
        
        public static string EditVxSiteInfoTooltip {
            get {
                return ResourceManager.GetString("EditVxSiteInfoTooltip", resourceCulture);
            }
        }
        
        public static string EditVxUserWindowTitle {
            get {
                return ResourceManager.GetString("EditVxUserWindowTitle", resourceCulture);
            }
        }
        
        public static string EmailMessageLabel {
            get {
                return ResourceManager.GetString("EmailMessageLabel", resourceCulture);
            }
        }
        
        public static string EmailSubjectLabel {
            get {
                return ResourceManager.GetString("EmailSubjectLabel", resourceCulture);
            }
        }
        
        public static string EmailToLabel {
            get {
                return ResourceManager.GetString("EmailToLabel", resourceCulture);
            }
        }
        
        public static string EmptyContentInFilterHintLabel {
            get {
                return ResourceManager.GetString("EmptyContentInFilterHintLabel", resourceCulture);
            }
        }
        
        public static string EmptyDataSourceListMessage {
            get {
                return ResourceManager.GetString("EmptyDataSourceListMessage", resourceCulture);
            }
        }
        
        public static string EmptyDeviceHintAdvancedLabel {
            get {
                return ResourceManager.GetString("EmptyDeviceHintAdvancedLabel", resourceCulture);
            }
        }
        
        public static string EmptyDeviceHintAfterImageLabel {
            get {
                return ResourceManager.GetString("EmptyDeviceHintAfterImageLabel", resourceCulture);
            }
        }
        
        public static string EmptyDeviceHintBeforeImageLabel {
            get {
                return ResourceManager.GetString("EmptyDeviceHintBeforeImageLabel", resourceCulture);
            }
        }
        
        public static string EmptyLinkedRelaysMessage {
            get {
                return ResourceManager.GetString("EmptyLinkedRelaysMessage", resourceCulture);
            }
        }
        
        public static string EmptySourceListMessage {
            get {
                return ResourceManager.GetString("EmptySourceListMessage", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string EnableDataSourcesHeaderContent {
            get {
                return ResourceManager.GetString("EnableDataSourcesHeaderContent", resourceCulture);
            }
        }
        
        public static string EnableDataSourcesTitle {
            get {
                return ResourceManager.GetString("EnableDataSourcesTitle", resourceCulture);
            }
        }
        
        public static string EnabledDataSourcesLabel {
            get {
                return ResourceManager.GetString("EnabledDataSourcesLabel", resourceCulture);
            }
        }
        
        public static string EnabledDataSourcesNameHeader {
            get {
                return ResourceManager.GetString("EnabledDataSourcesNameHeader", resourceCulture);
            }
        }
        
        public static string EnabledDataSourcesStatusLabel {
            get {
                return ResourceManager.GetString("EnabledDataSourcesStatusLabel", resourceCulture);
            }
        }
        
        public static string EnabledDataSourceStatusTooltip {
            get {
                return ResourceManager.GetString("EnabledDataSourceStatusTooltip", resourceCulture);
            }
        }
        
        public static string EnabledPermissionsLabel {
            get {
                return ResourceManager.GetString("EnabledPermissionsLabel", resourceCulture);
            }
        }
        
        public static string EnabledPermissionToolTip {
            get {
                return ResourceManager.GetString("EnabledPermissionToolTip", resourceCulture);
            }
        }
        
        public static string EnableSmtpsLabel {
            get {
                return ResourceManager.GetString("EnableSmtpsLabel", resourceCulture);
            }
        }
        
        public static string EndAfterLabel {
            get {
                return ResourceManager.GetString("EndAfterLabel", resourceCulture);
            }
        }
        
        public static string EndsAfterLabel {
            get {
                return ResourceManager.GetString("EndsAfterLabel", resourceCulture);
            }
        }
        
        public static string EnforceCertificateValidationLabel {
            get {
                return ResourceManager.GetString("EnforceCertificateValidationLabel", resourceCulture);
            }
        }
        
        public static string EnterActivationIdLabel {
            get {
                return ResourceManager.GetString("EnterActivationIdLabel", resourceCulture);
            }
        }
        
        public static string EnterLabel {
            get {
                return ResourceManager.GetString("EnterLabel", resourceCulture);
            }
        }
        
        public static string EnterNameHereLabel {
            get {
                return ResourceManager.GetString("EnterNameHereLabel", resourceCulture);
            }
        }
        
        public static string EntitlementPendingLabel {
            get {
                return ResourceManager.GetString("EntitlementPendingLabel", resourceCulture);
            }
        }
        
        public static string EntitlementsLabel {
            get {
                return ResourceManager.GetString("EntitlementsLabel", resourceCulture);
            }
        }
        
        public static string ErrorAttemptingToSaveMsg {
            get {
                return ResourceManager.GetString("ErrorAttemptingToSaveMsg", resourceCulture);
            }
        }
        
        public static string ErrorAutoLicensingTitle {
            get {
                return ResourceManager.GetString("ErrorAutoLicensingTitle", resourceCulture);
            }
        }
        
        public static string ErrorBoldLabel {
            get {
                return ResourceManager.GetString("ErrorBoldLabel", resourceCulture);
            }
        }
        
        public static string ErrorDialogTitle {
            get {
                return ResourceManager.GetString("ErrorDialogTitle", resourceCulture);
            }
        }
        
        public static string ErrorDownloadLicenseFile {
            get {
                return ResourceManager.GetString("ErrorDownloadLicenseFile", resourceCulture);
            }
        }
        
        public static string ErrorExportCertificateFile {
            get {
                return ResourceManager.GetString("ErrorExportCertificateFile", resourceCulture);
            }
        }
        
        public static string ErrorLicensingMessage {
            get {
                return ResourceManager.GetString("ErrorLicensingMessage", resourceCulture);
            }
        }
        
        public static string ErrorLicensingTitle {
            get {
                return ResourceManager.GetString("ErrorLicensingTitle", resourceCulture);
            }
        }
        
        public static string EventConfigurationButtonTooltip {
            get {
                return ResourceManager.GetString("EventConfigurationButtonTooltip", resourceCulture);
            }
        }
        
        public static string EventConfigurationErrorMessage {
            get {
                return ResourceManager.GetString("EventConfigurationErrorMessage", resourceCulture);
            }
        }
        
        public static string EventConfigurationLabel {
            get {
                return ResourceManager.GetString("EventConfigurationLabel", resourceCulture);
            }
        }
        
        public static string EventConfigurationWindowTitle {
            get {
                return ResourceManager.GetString("EventConfigurationWindowTitle", resourceCulture);
            }
        }
        
        public static string EventDetailsLabel {
            get {
                return ResourceManager.GetString("EventDetailsLabel", resourceCulture);
            }
        }
        
        public static string EventDeviceIDLabel {
            get {
                return ResourceManager.GetString("EventDeviceIDLabel", resourceCulture);
            }
        }
        
        public static string EventLabel {
            get {
                return ResourceManager.GetString("EventLabel", resourceCulture);
            }
        }
        
        public static string EventLogStatusTooltip {
            get {
                return ResourceManager.GetString("EventLogStatusTooltip", resourceCulture);
            }
        }
        
        public static string EventManagement {
            get {
                return ResourceManager.GetString("EventManagement", resourceCulture);
            }
        }
        
        public static string EventNameLabel {
            get {
                return ResourceManager.GetString("EventNameLabel", resourceCulture);
            }
        }
        
        public static string EventRetentionDaysLabel {
            get {
                return ResourceManager.GetString("EventRetentionDaysLabel", resourceCulture);
            }
        }
        
        public static string EventRetentionLimitLabel {
            get {
                return ResourceManager.GetString("EventRetentionLimitLabel", resourceCulture);
            }
        }
        
        public static string EventRetentionWarning {
            get {
                return ResourceManager.GetString("EventRetentionWarning", resourceCulture);
            }
        }
        
        public static string Events {
            get {
                return ResourceManager.GetString("Events", resourceCulture);
            }
        }
        
        public static string Events_Handle {
            get {
                return ResourceManager.GetString("Events_Handle", resourceCulture);
            }
        }
        
        public static string Events_Settings {
            get {
                return ResourceManager.GetString("Events_Settings", resourceCulture);
            }
        }
        
        public static string Events_Viewsysevents {
            get {
                return ResourceManager.GetString("Events_Viewsysevents", resourceCulture);
            }
        }
        
        public static string EventsAssociatedDataSourcesHeaderText {
            get {
                return ResourceManager.GetString("EventsAssociatedDataSourcesHeaderText", resourceCulture);
            }
        }
        
        public static string EventsAssociatedDataSourcesSelectedListHeader {
            get {
                return ResourceManager.GetString("EventsAssociatedDataSourcesSelectedListHeader", resourceCulture);
            }
        }
        
        public static string EventsTabLabel {
            get {
                return ResourceManager.GetString("EventsTabLabel", resourceCulture);
            }
        }
        
        public static string EventTriggeredRecordingLabel {
            get {
                return ResourceManager.GetString("EventTriggeredRecordingLabel", resourceCulture);
            }
        }
        
        public static string EventTriggeredRecordingTooltip {
            get {
                return ResourceManager.GetString("EventTriggeredRecordingTooltip", resourceCulture);
            }
        }
        
        public static string EventTriggeredTriggerTooltip {
            get {
                return ResourceManager.GetString("EventTriggeredTriggerTooltip", resourceCulture);
            }
        }
        
        public static string EventTypeLabel {
            get {
                return ResourceManager.GetString("EventTypeLabel", resourceCulture);
            }
        }
        
        public static string ExitLabel {
            get {
                return ResourceManager.GetString("ExitLabel", resourceCulture);
            }
        }
        
        public static string ExitPromptLabel {
            get {
                return ResourceManager.GetString("ExitPromptLabel", resourceCulture);
            }
        }
        
        public static string ExpandBannerLabel {
            get {
                return ResourceManager.GetString("ExpandBannerLabel", resourceCulture);
            }
        }
        
        public static string ExpiresOnLabel {
            get {
                return ResourceManager.GetString("ExpiresOnLabel", resourceCulture);
            }
        }
        
        public static string ExportAlternativeLocationInformation {
            get {
                return ResourceManager.GetString("ExportAlternativeLocationInformation", resourceCulture);
            }
        }
        
        public static string ExportCurrentCertificateLabel {
            get {
                return ResourceManager.GetString("ExportCurrentCertificateLabel", resourceCulture);
            }
        }
        
        public static string ExportDataUnretrievableMessage {
            get {
                return ResourceManager.GetString("ExportDataUnretrievableMessage", resourceCulture);
            }
        }
        
        public static string ExportedStatusText {
            get {
                return ResourceManager.GetString("ExportedStatusText", resourceCulture);
            }
        }
        
        public static string ExportingStatusText {
            get {
                return ResourceManager.GetString("ExportingStatusText", resourceCulture);
            }
        }
        
        public static string ExportStatusNoneText {
            get {
                return ResourceManager.GetString("ExportStatusNoneText", resourceCulture);
            }
        }
        
        public static string ExportStatusPleaseWait {
            get {
                return ResourceManager.GetString("ExportStatusPleaseWait", resourceCulture);
            }
        }
        
        public static string ExportStorageFullMessage {
            get {
                return ResourceManager.GetString("ExportStorageFullMessage", resourceCulture);
            }
        }
        
        public static string ExportStorageLabel {
            get {
                return ResourceManager.GetString("ExportStorageLabel", resourceCulture);
            }
        }
        
        public static string ExportStorageUnauthenticatedMessage {
            get {
                return ResourceManager.GetString("ExportStorageUnauthenticatedMessage", resourceCulture);
            }
        }
        
        public static string ExportStorageUnavailableMessage {
            get {
                return ResourceManager.GetString("ExportStorageUnavailableMessage", resourceCulture);
            }
        }
        
        public static string FailedCertInstallMessage {
            get {
                return ResourceManager.GetString("FailedCertInstallMessage", resourceCulture);
            }
        }
        
        public static string FailedCertWrongPasswordMessage {
            get {
                return ResourceManager.GetString("FailedCertWrongPasswordMessage", resourceCulture);
            }
        }
        
        public static string FailedDialogTitle {
            get {
                return ResourceManager.GetString("FailedDialogTitle", resourceCulture);
            }
        }
        
        public static string FailedLackingPermission {
            get {
                return ResourceManager.GetString("FailedLackingPermission", resourceCulture);
            }
        }
        
        public static string FailedLdapTestConnection {
            get {
                return ResourceManager.GetString("FailedLdapTestConnection", resourceCulture);
            }
        }
        
        public static string FailedLicenseActivationMessage {
            get {
                return ResourceManager.GetString("FailedLicenseActivationMessage", resourceCulture);
            }
        }
        
        public static string FailedLoadCertMessage {
            get {
                return ResourceManager.GetString("FailedLoadCertMessage", resourceCulture);
            }
        }
        
        public static string FailedMemberSystemTestConnection {
            get {
                return ResourceManager.GetString("FailedMemberSystemTestConnection", resourceCulture);
            }
        }
        
        public static string FailedToAddDeviceMessage {
            get {
                return ResourceManager.GetString("FailedToAddDeviceMessage", resourceCulture);
            }
        }
        
        public static string FailedToRestartMessage {
            get {
                return ResourceManager.GetString("FailedToRestartMessage", resourceCulture);
            }
        }
        
        public static string FailedToRestartVxSystemMessage {
            get {
                return ResourceManager.GetString("FailedToRestartVxSystemMessage", resourceCulture);
            }
        }
        
        public static string FailoverTooltip {
            get {
                return ResourceManager.GetString("FailoverTooltip", resourceCulture);
            }
        }
        
        public static string FileExtensionErrorDialog {
            get {
                return ResourceManager.GetString("FileExtensionErrorDialog", resourceCulture);
            }
        }
        
        public static string FileExtensionErrorDialogMessage {
            get {
                return ResourceManager.GetString("FileExtensionErrorDialogMessage", resourceCulture);
            }
        }
        
        public static string FileFilterDescriptionForCSV {
            get {
                return ResourceManager.GetString("FileFilterDescriptionForCSV", resourceCulture);
            }
        }
        
        public static string FileFilterDescriptionForPDF {
            get {
                return ResourceManager.GetString("FileFilterDescriptionForPDF", resourceCulture);
            }
        }
        
        public static string FileFilterDescriptionForPlainText {
            get {
                return ResourceManager.GetString("FileFilterDescriptionForPlainText", resourceCulture);
            }
        }
        
        public static string FilesToConvert {
            get {
                return ResourceManager.GetString("FilesToConvert", resourceCulture);
            }
        }
        
        public static string FilterAnalyticsDataSourceFilterTypeALLText {
            get {
                return ResourceManager.GetString("FilterAnalyticsDataSourceFilterTypeALLText", resourceCulture);
            }
        }
        
        public static string FilterAnalyticsDataSourceFilterTypeUNASSIGNEDText {
            get {
                return ResourceManager.GetString("FilterAnalyticsDataSourceFilterTypeUNASSIGNEDText", resourceCulture);
            }
        }
        
        public static string FilterByRole {
            get {
                return ResourceManager.GetString("FilterByRole", resourceCulture);
            }
        }
        
        public static string FilterByStatusTitle {
            get {
                return ResourceManager.GetString("FilterByStatusTitle", resourceCulture);
            }
        }
        
        public static string FilterByTypeTitle {
            get {
                return ResourceManager.GetString("FilterByTypeTitle", resourceCulture);
            }
        }
        
        public static string FilterDisplayOtherSourcesLabel {
            get {
                return ResourceManager.GetString("FilterDisplayOtherSourcesLabel", resourceCulture);
            }
        }
        
        public static string FilterHintByNameOrID {
            get {
                return ResourceManager.GetString("FilterHintByNameOrID", resourceCulture);
            }
        }
        
        public static string FilterListByLabel {
            get {
                return ResourceManager.GetString("FilterListByLabel", resourceCulture);
            }
        }
        
        public static string FilterOffStatusLabel {
            get {
                return ResourceManager.GetString("FilterOffStatusLabel", resourceCulture);
            }
        }
        
        public static string FilterOnStatusLabel {
            get {
                return ResourceManager.GetString("FilterOnStatusLabel", resourceCulture);
            }
        }
        
        public static string FilterSourcesTagSelectorHeader {
            get {
                return ResourceManager.GetString("FilterSourcesTagSelectorHeader", resourceCulture);
            }
        }
        
        public static string FilterTitle {
            get {
                return ResourceManager.GetString("FilterTitle", resourceCulture);
            }
        }
        
        public static string FingerprintLabel {
            get {
                return ResourceManager.GetString("FingerprintLabel", resourceCulture);
            }
        }
        
        public static string FirmwareLabel {
            get {
                return ResourceManager.GetString("FirmwareLabel", resourceCulture);
            }
        }
        
        public static string FlexnetLoginLabel {
            get {
                return ResourceManager.GetString("FlexnetLoginLabel", resourceCulture);
            }
        }
        
        public static string FnoHostNotFoundMessage {
            get {
                return ResourceManager.GetString("FnoHostNotFoundMessage", resourceCulture);
            }
        }
        
        public static string FnoOperationFailedMessage {
            get {
                return ResourceManager.GetString("FnoOperationFailedMessage", resourceCulture);
            }
        }
        
        public static string ForRole {
            get {
                return ResourceManager.GetString("ForRole", resourceCulture);
            }
        }
        
        public static string Found1DeviceSoFarLabel {
            get {
                return ResourceManager.GetString("Found1DeviceSoFarLabel", resourceCulture);
            }
        }
        
        public static string FoundXDevicesSoFarLabel {
            get {
                return ResourceManager.GetString("FoundXDevicesSoFarLabel", resourceCulture);
            }
        }
        
        public static string FullFrameRateLabel {
            get {
                return ResourceManager.GetString("FullFrameRateLabel", resourceCulture);
            }
        }
    }
}
