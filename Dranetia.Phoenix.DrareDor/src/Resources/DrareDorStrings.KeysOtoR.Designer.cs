namespace Dranetia.Phoenix.DrareDor.Resources {
    public partial class DrareDorStrings {
        
        public static string ObjectInZoneResolutionLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneResolutionLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneResolutionWindowTitle {
            get {
                return ResourceManager.GetString("ObjectInZoneResolutionWindowTitle", resourceCulture);
            }
        }
        
        public static string ObjectInZoneSelectInfoLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneSelectInfoLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneSelectLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneSelectLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneServerResolutionType {
            get {
                return ResourceManager.GetString("ObjectInZoneServerResolutionType", resourceCulture);
            }
        }
        
        public static string ObjectInZoneSetLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneSetLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneShowCyclistsLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneShowCyclistsLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneShowPeopleLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneShowPeopleLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneShowVehiclesLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneShowVehiclesLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneShowZonesLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneShowZonesLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneSingularLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneSingularLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneStatusLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneStatusLabel", resourceCulture);
            }
        }
        
        public static string ObjectInZoneUsageInformation {
            get {
                return ResourceManager.GetString("ObjectInZoneUsageInformation", resourceCulture);
            }
        }
        
        public static string ObjectInZoneVehicleType {
            get {
                return ResourceManager.GetString("ObjectInZoneVehicleType", resourceCulture);
            }
        }
        
        public static string OfLabel {
            get {
                return ResourceManager.GetString("OfLabel", resourceCulture);
            }
        }
        
        public static string OkLabel {
            get {
                return ResourceManager.GetString("OkLabel", resourceCulture);
            }
        }
        
        public static string OneMinimumLabel {
            get {
                return ResourceManager.GetString("OneMinimumLabel", resourceCulture);
            }
        }
        
        public static string OnlyShowDataSourcesLabel {
            get {
                return ResourceManager.GetString("OnlyShowDataSourcesLabel", resourceCulture);
            }
        }
        
        public static string OperationFailureTitle {
            get {
                return ResourceManager.GetString("OperationFailureTitle", resourceCulture);
            }
        }
        
        public static string OperetorLabel {
            get {
                return ResourceManager.GetString("OperetorLabel", resourceCulture);
            }
        }
        
        public static string OpteraCameraIsNotSupportedToolTip {
            get {
                return ResourceManager.GetString("OpteraCameraIsNotSupportedToolTip", resourceCulture);
            }
        }
        
        public static string OrganizationalUnitLabel {
            get {
                return ResourceManager.GetString("OrganizationalUnitLabel", resourceCulture);
            }
        }
        
        public static string OrganizationLabel {
            get {
                return ResourceManager.GetString("OrganizationLabel", resourceCulture);
            }
        }
        
        public static string OtherDevicesEditMapHeaderText {
            get {
                return ResourceManager.GetString("OtherDevicesEditMapHeaderText", resourceCulture);
            }
        }
        
        public static string OwnManageRolesPermissionDeleteMessage {
            get {
                return ResourceManager.GetString("OwnManageRolesPermissionDeleteMessage", resourceCulture);
            }
        }
        
        public static string OwnRoleEditingMessage {
            get {
                return ResourceManager.GetString("OwnRoleEditingMessage", resourceCulture);
            }
        }
        
        public static string P_COR_SUP_Message {
            get {
                return ResourceManager.GetString("P_COR_SUP_Message", resourceCulture);
            }
        }
        
        public static string ParentPermissionAddResourcesConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ParentPermissionAddResourcesConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string ParentPermissionExceptSelectedConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ParentPermissionExceptSelectedConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string ParentPermissionRemoveResoucesConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ParentPermissionRemoveResoucesConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string ParentPermissionSelectedConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ParentPermissionSelectedConfirmationDialogMessage", resourceCulture);
            }
        }
        
        public static string PasswordChangeConfirmationDialogTitle {
            get {
                return ResourceManager.GetString("PasswordChangeConfirmationDialogTitle", resourceCulture);
            }
        }
        
        public static string PasswordChangeFailureLabel {
            get {
                return ResourceManager.GetString("PasswordChangeFailureLabel", resourceCulture);
            }
        }
        
        public static string PasswordChangeSuccessfullTitle {
            get {
                return ResourceManager.GetString("PasswordChangeSuccessfullTitle", resourceCulture);
            }
        }
        
        public static string PasswordChangeSuccessLabel {
            get {
                return ResourceManager.GetString("PasswordChangeSuccessLabel", resourceCulture);
            }
        }
        
        public static string PasswordExistsMessage {
            get {
                return ResourceManager.GetString("PasswordExistsMessage", resourceCulture);
            }
        }
        
        public static string PasswordHelpText {
            get {
                return ResourceManager.GetString("PasswordHelpText", resourceCulture);
            }
        }
        
        public static string PasswordLabel {
            get {
                return ResourceManager.GetString("PasswordLabel", resourceCulture);
            }
        }
        
        public static string PasswordOptionalLabel {
            get {
                return ResourceManager.GetString("PasswordOptionalLabel", resourceCulture);
            }
        }
        
        public static string PasswordProtectedWarning {
            get {
                return ResourceManager.GetString("PasswordProtectedWarning", resourceCulture);
            }
        }
        
        public static string PasswordReqMoreDigitsMessage {
            get {
                return ResourceManager.GetString("PasswordReqMoreDigitsMessage", resourceCulture);
            }
        }
        
        public static string PasswordReqMoreLower {
            get {
                return ResourceManager.GetString("PasswordReqMoreLower", resourceCulture);
            }
        }
        
        public static string PasswordReqMoreSpecial {
            get {
                return ResourceManager.GetString("PasswordReqMoreSpecial", resourceCulture);
            }
        }
        
        public static string PasswordReqMoreUpper {
            get {
                return ResourceManager.GetString("PasswordReqMoreUpper", resourceCulture);
            }
        }
        
        public static string PasswordsDoNotMatchLabel {
            get {
                return ResourceManager.GetString("PasswordsDoNotMatchLabel", resourceCulture);
            }
        }
        
        public static string PasswordsMustMatchText {
            get {
                return ResourceManager.GetString("PasswordsMustMatchText", resourceCulture);
            }
        }
        
        public static string PasswordTooShort {
            get {
                return ResourceManager.GetString("PasswordTooShort", resourceCulture);
            }
        }
        
        public static string PasswordTooSimilar {
            get {
                return ResourceManager.GetString("PasswordTooSimilar", resourceCulture);
            }
        }
        
        public static string PathLabel {
            get {
                return ResourceManager.GetString("PathLabel", resourceCulture);
            }
        }
        
        public static string DrareDorTitle {
            get {
                return ResourceManager.GetString("DrareDorTitle", resourceCulture);
            }
        }
        
        public static string PendingLabel {
            get {
                return ResourceManager.GetString("PendingLabel", resourceCulture);
            }
        }
        
        public static string PeriodOfValidityLabel {
            get {
                return ResourceManager.GetString("PeriodOfValidityLabel", resourceCulture);
            }
        }
        
        public static string PermissionAssignFailureMessage {
            get {
                return ResourceManager.GetString("PermissionAssignFailureMessage", resourceCulture);
            }
        }
        
        public static string PlayCustomSoundButton {
            get {
                return ResourceManager.GetString("PlayCustomSoundButton", resourceCulture);
            }
        }
        
        public static string PlaySoundLabel {
            get {
                return ResourceManager.GetString("PlaySoundLabel", resourceCulture);
            }
        }
        
        public static string PlaySoundWithBannerLabel {
            get {
                return ResourceManager.GetString("PlaySoundWithBannerLabel", resourceCulture);
            }
        }
        
        public static string Plugin_Useec {
            get {
                return ResourceManager.GetString("Plugin_Useec", resourceCulture);
            }
        }
        
        public static string Plugin_Usemap {
            get {
                return ResourceManager.GetString("Plugin_Usemap", resourceCulture);
            }
        }
        
        public static string Plugin_Usemap_View {
            get {
                return ResourceManager.GetString("Plugin_Usemap_View", resourceCulture);
            }
        }
        
        public static string Plugin_Usemap_View_Config {
            get {
                return ResourceManager.GetString("Plugin_Usemap_View_Config", resourceCulture);
            }
        }
        
        public static string Plugin_Usemap_View_Markers {
            get {
                return ResourceManager.GetString("Plugin_Usemap_View_Markers", resourceCulture);
            }
        }
        
        public static string PlugIns {
            get {
                return ResourceManager.GetString("PlugIns", resourceCulture);
            }
        }
        
        public static string PortLabel {
            get {
                return ResourceManager.GetString("PortLabel", resourceCulture);
            }
        }
        
        public static string PortLabelText {
            get {
                return ResourceManager.GetString("PortLabelText", resourceCulture);
            }
        }
        
        public static string PostAlarmRangeDescription {
            get {
                return ResourceManager.GetString("PostAlarmRangeDescription", resourceCulture);
            }
        }
        
        public static string PreferReverseDnsLookupButtonLabel {
            get {
                return ResourceManager.GetString("PreferReverseDnsLookupButtonLabel", resourceCulture);
            }
        }
        
        public static string PreferReverseDnsLookupLabel {
            get {
                return ResourceManager.GetString("PreferReverseDnsLookupLabel", resourceCulture);
            }
        }
        
        public static string PreferReverseDnsLookupTooltip {
            get {
                return ResourceManager.GetString("PreferReverseDnsLookupTooltip", resourceCulture);
            }
        }
        
        public static string PreviewLabel {
            get {
                return ResourceManager.GetString("PreviewLabel", resourceCulture);
            }
        }
        
        public static string PreviewOfHeaderTitle {
            get {
                return ResourceManager.GetString("PreviewOfHeaderTitle", resourceCulture);
            }
        }
        
        public static string PreviewWithDashLabel {
            get {
                return ResourceManager.GetString("PreviewWithDashLabel", resourceCulture);
            }
        }
        
        public static string PrimaryDisplayName {
            get {
                return ResourceManager.GetString("PrimaryDisplayName", resourceCulture);
            }
        }
        
        public static string PrimaryLabel {
            get {
                return ResourceManager.GetString("PrimaryLabel", resourceCulture);
            }
        }
        
        public static string PrimarySecondaryDisplayName {
            get {
                return ResourceManager.GetString("PrimarySecondaryDisplayName", resourceCulture);
            }
        }
        
        public static string PriorityLabelText {
            get {
                return ResourceManager.GetString("PriorityLabelText", resourceCulture);
            }
        }
        
        public static string PriorityToolTipText {
            get {
                return ResourceManager.GetString("PriorityToolTipText", resourceCulture);
            }
        }
        
        public static string ProceedLabel {
            get {
                return ResourceManager.GetString("ProceedLabel", resourceCulture);
            }
        }
        
        public static string ProcessingEllipsis {
            get {
                return ResourceManager.GetString("ProcessingEllipsis", resourceCulture);
            }
        }
        
        public static string ProjectedExpiration {
            get {
                return ResourceManager.GetString("ProjectedExpiration", resourceCulture);
            }
        }
        
        public static string PythonExitCodeError {
            get {
                return ResourceManager.GetString("PythonExitCodeError", resourceCulture);
            }
        }
        
        public static string PythonInvalidValue {
            get {
                return ResourceManager.GetString("PythonInvalidValue", resourceCulture);
            }
        }
        
        public static string QueryingLabel {
            get {
                return ResourceManager.GetString("QueryingLabel", resourceCulture);
            }
        }
        
        public static string QuickDiscoveryAutoAddButton {
            get {
                return ResourceManager.GetString("QuickDiscoveryAutoAddButton", resourceCulture);
            }
        }
        
        public static string QuickDiscoveryButton {
            get {
                return ResourceManager.GetString("QuickDiscoveryButton", resourceCulture);
            }
        }
        
        public static string QuickDiscoveryLabel {
            get {
                return ResourceManager.GetString("QuickDiscoveryLabel", resourceCulture);
            }
        }
        
        public static string RcorderAssignWithMultipleDataSourcesTooltipFormat {
            get {
                return ResourceManager.GetString("RcorderAssignWithMultipleDataSourcesTooltipFormat", resourceCulture);
            }
        }
        
        public static string RealNameLabel {
            get {
                return ResourceManager.GetString("RealNameLabel", resourceCulture);
            }
        }
        
        public static string RebootCamerasLabel {
            get {
                return ResourceManager.GetString("RebootCamerasLabel", resourceCulture);
            }
        }
        
        public static string RebootCamerasMessage {
            get {
                return ResourceManager.GetString("RebootCamerasMessage", resourceCulture);
            }
        }
        
        public static string RebootingCamerasMessage {
            get {
                return ResourceManager.GetString("RebootingCamerasMessage", resourceCulture);
            }
        }
        
        public static string RecorderAssignmentContent {
            get {
                return ResourceManager.GetString("RecorderAssignmentContent", resourceCulture);
            }
        }
        
        public static string RecorderAssignmentForAllNSMMixedClosedAuthenticatedSelectionMessage {
            get {
                return ResourceManager.GetString("RecorderAssignmentForAllNSMMixedClosedAuthenticatedSelectionMessage", resourceCulture);
            }
        }
        
        public static string RecorderAssignmentForAllNSMMixedSelectionMessage {
            get {
                return ResourceManager.GetString("RecorderAssignmentForAllNSMMixedSelectionMessage", resourceCulture);
            }
        }
        
        public static string RecorderAssignmentForAllNSMNonDranetiaSelectionMessage {
            get {
                return ResourceManager.GetString("RecorderAssignmentForAllNSMNonDranetiaSelectionMessage", resourceCulture);
            }
        }
        
        public static string RecorderAssignmentForMixedClosedAuthenticationSelectionMessage {
            get {
                return ResourceManager.GetString("RecorderAssignmentForMixedClosedAuthenticationSelectionMessage", resourceCulture);
            }
        }
        
        public static string RecorderAssignmentForMixedSelectionMessage {
            get {
                return ResourceManager.GetString("RecorderAssignmentForMixedSelectionMessage", resourceCulture);
            }
        }
        
        public static string RecorderAssignmentForNonDranetiaNoRecorderExistMessage {
            get {
                return ResourceManager.GetString("RecorderAssignmentForNonDranetiaNoRecorderExistMessage", resourceCulture);
            }
        }
        
        public static string RecorderAssignmentForNonDranetiaSelectionMessage {
            get {
                return ResourceManager.GetString("RecorderAssignmentForNonDranetiaSelectionMessage", resourceCulture);
            }
        }
        
        public static string RecorderAssignmentWindowTitle {
            get {
                return ResourceManager.GetString("RecorderAssignmentWindowTitle", resourceCulture);
            }
        }
        
        public static string RecorderConfigurationLabel {
            get {
                return ResourceManager.GetString("RecorderConfigurationLabel", resourceCulture);
            }
        }
        
        public static string RecorderDriverAssignmentWarning {
            get {
                return ResourceManager.GetString("RecorderDriverAssignmentWarning", resourceCulture);
            }
        }
        
        public static string RecorderFilterHint {
            get {
                return ResourceManager.GetString("RecorderFilterHint", resourceCulture);
            }
        }
        
        public static string RecorderFilterTextBoxTooltip {
            get {
                return ResourceManager.GetString("RecorderFilterTextBoxTooltip", resourceCulture);
            }
        }
        
        public static string RecorderLabel {
            get {
                return ResourceManager.GetString("RecorderLabel", resourceCulture);
            }
        }
        
        public static string RecorderNoRetentionLimitFormat {
            get {
                return ResourceManager.GetString("RecorderNoRetentionLimitFormat", resourceCulture);
            }
        }
        
        public static string RecorderRetentionLimitFormat {
            get {
                return ResourceManager.GetString("RecorderRetentionLimitFormat", resourceCulture);
            }
        }
        
        public static string RecordersLabel {
            get {
                return ResourceManager.GetString("RecordersLabel", resourceCulture);
            }
        }
        
        public static string RecordersListInfoTooltip {
            get {
                return ResourceManager.GetString("RecordersListInfoTooltip", resourceCulture);
            }
        }
        
        public static string RecorderTypeToolTipFormat {
            get {
                return ResourceManager.GetString("RecorderTypeToolTipFormat", resourceCulture);
            }
        }
        
        public static string RecordingAndRetentionTitle {
            get {
                return ResourceManager.GetString("RecordingAndRetentionTitle", resourceCulture);
            }
        }
        
        public static string RecordingBehaviorsLabel {
            get {
                return ResourceManager.GetString("RecordingBehaviorsLabel", resourceCulture);
            }
        }
        
        public static string RecordingFrameRateLabel {
            get {
                return ResourceManager.GetString("RecordingFrameRateLabel", resourceCulture);
            }
        }
        
        public static string RecordingGroupCameraInToolTip {
            get {
                return ResourceManager.GetString("RecordingGroupCameraInToolTip", resourceCulture);
            }
        }
        
        public static string RecordingGroupCamerasInToolTip {
            get {
                return ResourceManager.GetString("RecordingGroupCamerasInToolTip", resourceCulture);
            }
        }
        
        public static string RecordingGroupNameLabel {
            get {
                return ResourceManager.GetString("RecordingGroupNameLabel", resourceCulture);
            }
        }
        
        public static string RecordingGroupsInformation {
            get {
                return ResourceManager.GetString("RecordingGroupsInformation", resourceCulture);
            }
        }
        
        public static string RecordingGroupsLabel {
            get {
                return ResourceManager.GetString("RecordingGroupsLabel", resourceCulture);
            }
        }
        
        public static string RecordingGroupSourcesSelectedInfo {
            get {
                return ResourceManager.GetString("RecordingGroupSourcesSelectedInfo", resourceCulture);
            }
        }
        
        public static string RecordingGroupSourcesSelectionIdColumnHeader {
            get {
                return ResourceManager.GetString("RecordingGroupSourcesSelectionIdColumnHeader", resourceCulture);
            }
        }
        
        public static string RecordingModeTriggersLabel {
            get {
                return ResourceManager.GetString("RecordingModeTriggersLabel", resourceCulture);
            }
        }
        
        public static string RecordingRetentionLimitsHeader {
            get {
                return ResourceManager.GetString("RecordingRetentionLimitsHeader", resourceCulture);
            }
        }
        
        public static string RecordingScheduleNameLabel {
            get {
                return ResourceManager.GetString("RecordingScheduleNameLabel", resourceCulture);
            }
        }
        
        public static string RecordingSchedulesInformation {
            get {
                return ResourceManager.GetString("RecordingSchedulesInformation", resourceCulture);
            }
        }
        
        public static string RecordingSchedulesLabel {
            get {
                return ResourceManager.GetString("RecordingSchedulesLabel", resourceCulture);
            }
        }
        
        public static string RecordingTabLabel {
            get {
                return ResourceManager.GetString("RecordingTabLabel", resourceCulture);
            }
        }
        
        public static string RecordingTabSchedulesSubTabLabel {
            get {
                return ResourceManager.GetString("RecordingTabSchedulesSubTabLabel", resourceCulture);
            }
        }
        
        public static string RecordingToLabel {
            get {
                return ResourceManager.GetString("RecordingToLabel", resourceCulture);
            }
        }
        
        public static string RecordingTriggerLabel {
            get {
                return ResourceManager.GetString("RecordingTriggerLabel", resourceCulture);
            }
        }
        
        public static string ReducedFrameRateLabel {
            get {
                return ResourceManager.GetString("ReducedFrameRateLabel", resourceCulture);
            }
        }
        
        public static string ReducedFramerateTooltip {
            get {
                return ResourceManager.GetString("ReducedFramerateTooltip", resourceCulture);
            }
        }
        
        public static string ReducedLabel {
            get {
                return ResourceManager.GetString("ReducedLabel", resourceCulture);
            }
        }
        
        public static string ReEnterNewPasswordLabel {
            get {
                return ResourceManager.GetString("ReEnterNewPasswordLabel", resourceCulture);
            }
        }
        
        public static string RefreshMemberSystemTooltip {
            get {
                return ResourceManager.GetString("RefreshMemberSystemTooltip", resourceCulture);
            }
        }
        
        public static string RefreshTooltip {
            get {
                return ResourceManager.GetString("RefreshTooltip", resourceCulture);
            }
        }
        
        public static string RelayOutputFilterHint {
            get {
                return ResourceManager.GetString("RelayOutputFilterHint", resourceCulture);
            }
        }
        
        public static string RelayOutputsFilterTextBoxTooltip {
            get {
                return ResourceManager.GetString("RelayOutputsFilterTextBoxTooltip", resourceCulture);
            }
        }
        
        public static string RelaysLabel {
            get {
                return ResourceManager.GetString("RelaysLabel", resourceCulture);
            }
        }
        
        public static string RemoveCamerasFromRecorderMsg {
            get {
                return ResourceManager.GetString("RemoveCamerasFromRecorderMsg", resourceCulture);
            }
        }
        
        public static string RemoveCamerasFromRecorderTitle {
            get {
                return ResourceManager.GetString("RemoveCamerasFromRecorderTitle", resourceCulture);
            }
        }
        
        public static string RemoveDeviceButtonTooltip {
            get {
                return ResourceManager.GetString("RemoveDeviceButtonTooltip", resourceCulture);
            }
        }
        
        public static string RemoveDeviceConfirmationDescription {
            get {
                return ResourceManager.GetString("RemoveDeviceConfirmationDescription", resourceCulture);
            }
        }
        
        public static string RemoveDeviceConfirmationHeader {
            get {
                return ResourceManager.GetString("RemoveDeviceConfirmationHeader", resourceCulture);
            }
        }
        
        public static string RemoveDeviceFromSystemButtonTooltip {
            get {
                return ResourceManager.GetString("RemoveDeviceFromSystemButtonTooltip", resourceCulture);
            }
        }
        
        public static string RemoveDeviceLabel {
            get {
                return ResourceManager.GetString("RemoveDeviceLabel", resourceCulture);
            }
        }
        
        public static string RemoveEntitlementTooltip {
            get {
                return ResourceManager.GetString("RemoveEntitlementTooltip", resourceCulture);
            }
        }
        
        public static string RemoveFileInfoHeader {
            get {
                return ResourceManager.GetString("RemoveFileInfoHeader", resourceCulture);
            }
        }
        
        public static string RemoveFileInfoMessage {
            get {
                return ResourceManager.GetString("RemoveFileInfoMessage", resourceCulture);
            }
        }
        
        public static string RemoveFromVxSystem {
            get {
                return ResourceManager.GetString("RemoveFromVxSystem", resourceCulture);
            }
        }
        
        public static string RemoveFromVxSystemAndVxToolbox {
            get {
                return ResourceManager.GetString("RemoveFromVxSystemAndVxToolbox", resourceCulture);
            }
        }
        
        public static string RemoveMemberConfirmationDescription {
            get {
                return ResourceManager.GetString("RemoveMemberConfirmationDescription", resourceCulture);
            }
        }
        
        public static string RemoveMemberConfirmationHeader {
            get {
                return ResourceManager.GetString("RemoveMemberConfirmationHeader", resourceCulture);
            }
        }
        
        public static string RemoveMemberSystemTooltip {
            get {
                return ResourceManager.GetString("RemoveMemberSystemTooltip", resourceCulture);
            }
        }
        
        public static string RemoveReportToolTip {
            get {
                return ResourceManager.GetString("RemoveReportToolTip", resourceCulture);
            }
        }
        
        public static string RemoveRoleFromUserTooltip {
            get {
                return ResourceManager.GetString("RemoveRoleFromUserTooltip", resourceCulture);
            }
        }
        
        public static string RemoveTimeTableFromGroupConfirmationDescriptionLine1 {
            get {
                return ResourceManager.GetString("RemoveTimeTableFromGroupConfirmationDescriptionLine1", resourceCulture);
            }
        }
        
        public static string RemoveTimeTableFromGroupConfirmationDescriptionLine2 {
            get {
                return ResourceManager.GetString("RemoveTimeTableFromGroupConfirmationDescriptionLine2", resourceCulture);
            }
        }
        
        public static string RemoveTimeTableFromGroupConfirmationHeader {
            get {
                return ResourceManager.GetString("RemoveTimeTableFromGroupConfirmationHeader", resourceCulture);
            }
        }
        
        public static string RemoveTimeTablesFromGroupConfirmationDescriptionLine1 {
            get {
                return ResourceManager.GetString("RemoveTimeTablesFromGroupConfirmationDescriptionLine1", resourceCulture);
            }
        }
        
        public static string RemoveTimeTablesFromGroupConfirmationDescriptionLine2 {
            get {
                return ResourceManager.GetString("RemoveTimeTablesFromGroupConfirmationDescriptionLine2", resourceCulture);
            }
        }
        
        public static string RemoveTimeTablesFromGroupConfirmationHeader {
            get {
                return ResourceManager.GetString("RemoveTimeTablesFromGroupConfirmationHeader", resourceCulture);
            }
        }
        
        public static string RemoveVXAndLocalDeviceConfirmationDescription {
            get {
                return ResourceManager.GetString("RemoveVXAndLocalDeviceConfirmationDescription", resourceCulture);
            }
        }
        
        public static string RemoveVxSiteDeviceConfirmationDescription {
            get {
                return ResourceManager.GetString("RemoveVxSiteDeviceConfirmationDescription", resourceCulture);
            }
        }
        
        public static string RenameSelectedLabel {
            get {
                return ResourceManager.GetString("RenameSelectedLabel", resourceCulture);
            }
        }
        
        public static string ReplaceExistingMapLabel {
            get {
                return ResourceManager.GetString("ReplaceExistingMapLabel", resourceCulture);
            }
        }
        
        public static string ReportAddedSourceHeader {
            get {
                return ResourceManager.GetString("ReportAddedSourceHeader", resourceCulture);
            }
        }
        
        public static string ReportDownloadFailureMessage {
            get {
                return ResourceManager.GetString("ReportDownloadFailureMessage", resourceCulture);
            }
        }
        
        public static string ReportExportFailureHeader {
            get {
                return ResourceManager.GetString("ReportExportFailureHeader", resourceCulture);
            }
        }
        
        public static string ReportExportFailureMessage {
            get {
                return ResourceManager.GetString("ReportExportFailureMessage", resourceCulture);
            }
        }
        
        public static string ReportFilterTooltip {
            get {
                return ResourceManager.GetString("ReportFilterTooltip", resourceCulture);
            }
        }
        
        public static string ReportFormatLabel {
            get {
                return ResourceManager.GetString("ReportFormatLabel", resourceCulture);
            }
        }
        
        public static string ReportGenerationStatusHeader {
            get {
                return ResourceManager.GetString("ReportGenerationStatusHeader", resourceCulture);
            }
        }
        
        public static string ReportNameLabel {
            get {
                return ResourceManager.GetString("ReportNameLabel", resourceCulture);
            }
        }
        
        public static string ReportReadyStatusText {
            get {
                return ResourceManager.GetString("ReportReadyStatusText", resourceCulture);
            }
        }
        
        public static string ReportSelectedSourceListHeader {
            get {
                return ResourceManager.GetString("ReportSelectedSourceListHeader", resourceCulture);
            }
        }
        
        public static string ReportSourceEmptyMesssage {
            get {
                return ResourceManager.GetString("ReportSourceEmptyMesssage", resourceCulture);
            }
        }
        
        public static string ReportSourceSelectionErrorMessage {
            get {
                return ResourceManager.GetString("ReportSourceSelectionErrorMessage", resourceCulture);
            }
        }
        
        public static string ReportSourceSelectionStatusMessage {
            get {
                return ResourceManager.GetString("ReportSourceSelectionStatusMessage", resourceCulture);
            }
        }
        
        public static string ReportsTabMainHeader {
            get {
                return ResourceManager.GetString("ReportsTabMainHeader", resourceCulture);
            }
        }
        
        public static string ReportTemplateNameExistsText {
            get {
                return ResourceManager.GetString("ReportTemplateNameExistsText", resourceCulture);
            }
        }
        
        public static string ReportTemplateNotExistText {
            get {
                return ResourceManager.GetString("ReportTemplateNotExistText", resourceCulture);
            }
        }
        
        public static string ReportTypeLabel {
            get {
                return ResourceManager.GetString("ReportTypeLabel", resourceCulture);
            }
        }
        
        public static string ReportTypeNotSupportFilter {
            get {
                return ResourceManager.GetString("ReportTypeNotSupportFilter", resourceCulture);
            }
        }
        
        public static string ResetCertificateErrorMessage {
            get {
                return ResourceManager.GetString("ResetCertificateErrorMessage", resourceCulture);
            }
        }
        
        public static string ResetFiltersLabel {
            get {
                return ResourceManager.GetString("ResetFiltersLabel", resourceCulture);
            }
        }
        
        public static string ResolutionLimitLabel {
            get {
                return ResourceManager.GetString("ResolutionLimitLabel", resourceCulture);
            }
        }
        
        public static string ResolutionLimitNotSetLabel {
            get {
                return ResourceManager.GetString("ResolutionLimitNotSetLabel", resourceCulture);
            }
        }
        
        public static string ResolutionPixelWideLabel {
            get {
                return ResourceManager.GetString("ResolutionPixelWideLabel", resourceCulture);
            }
        }
        
        public static string ResourceStateDisplayStringAll {
            get {
                return ResourceManager.GetString("ResourceStateDisplayStringAll", resourceCulture);
            }
        }
        
        public static string ResourceStateDisplayStringExceptSelected {
            get {
                return ResourceManager.GetString("ResourceStateDisplayStringExceptSelected", resourceCulture);
            }
        }
        
        public static string ResourceStateDisplayStringMatchParent {
            get {
                return ResourceManager.GetString("ResourceStateDisplayStringMatchParent", resourceCulture);
            }
        }
        
        public static string ResourceStateDisplayStringNone {
            get {
                return ResourceManager.GetString("ResourceStateDisplayStringNone", resourceCulture);
            }
        }
        
        public static string ResourceStateDisplayStringSelected {
            get {
                return ResourceManager.GetString("ResourceStateDisplayStringSelected", resourceCulture);
            }
        }
        
        public static string ResponseBookmarkLockRecordingsLabel {
            get {
                return ResourceManager.GetString("ResponseBookmarkLockRecordingsLabel", resourceCulture);
            }
        }
        
        public static string ResponseBookmarkNoteField {
            get {
                return ResourceManager.GetString("ResponseBookmarkNoteField", resourceCulture);
            }
        }
        
        public static string ResponseBookmarkPostEventField {
            get {
                return ResourceManager.GetString("ResponseBookmarkPostEventField", resourceCulture);
            }
        }
        
        public static string ResponseBookmarkPreEventField {
            get {
                return ResourceManager.GetString("ResponseBookmarkPreEventField", resourceCulture);
            }
        }
        
        public static string ResponseBookmarkTitle {
            get {
                return ResourceManager.GetString("ResponseBookmarkTitle", resourceCulture);
            }
        }
        
        public static string ResponseBookmarkTitleField {
            get {
                return ResourceManager.GetString("ResponseBookmarkTitleField", resourceCulture);
            }
        }
        
        public static string ResponseBookmarkTotalEventTimeField {
            get {
                return ResourceManager.GetString("ResponseBookmarkTotalEventTimeField", resourceCulture);
            }
        }
        
        public static string ResponseDisplayVideoMonitorTitle {
            get {
                return ResourceManager.GetString("ResponseDisplayVideoMonitorTitle", resourceCulture);
            }
        }
    }
}
