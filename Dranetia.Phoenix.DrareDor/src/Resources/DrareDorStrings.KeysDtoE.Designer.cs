namespace Dranetia.Phoenix.DrareDor.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class DrareDorStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to This item is the top level Data Sources view that displays all the data sources.
        /// </summary>
        public static string DataSourcesViewItem {
            get {
                return ResourceManager.GetString("DataSourcesViewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data storage must be enabled to add devices to this system.
        /// </summary>
        public static string DataStorageDisabledToolTip {
            get {
                return ResourceManager.GetString("DataStorageDisabledToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date and time device is added to the system.
        /// </summary>
        public static string DateAddedLabel {
            get {
                return ResourceManager.GetString("DateAddedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date and Time:.
        /// </summary>
        public static string DateAndTimeLabel {
            get {
                return ResourceManager.GetString("DateAndTimeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date/Time Discovered:.
        /// </summary>
        public static string DateTimeDiscoveredLabel {
            get {
                return ResourceManager.GetString("DateTimeDiscoveredLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This option will allow you to set all relays to “Inactive” when the rule is deactivated; otherwise the relay status will be left in its current state..
        /// </summary>
        public static string DeactivateRelaysHint {
            get {
                return ResourceManager.GetString("DeactivateRelaysHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivate Relays upon rule deactivation.
        /// </summary>
        public static string DeactivateRelaysOptionLabel {
            get {
                return ResourceManager.GetString("DeactivateRelaysOptionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} device(s) were skipped due to a valid export/decomm archive not existing..
        /// </summary>
        public static string DecommissionDevicesNotAddedSkippedMessage {
            get {
                return ResourceManager.GetString("DecommissionDevicesNotAddedSkippedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Decommissioning Devices.
        /// </summary>
        public static string DecommissionErrorDialogTitle {
            get {
                return ResourceManager.GetString("DecommissionErrorDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decommission.
        /// </summary>
        public static string DecommissionLabel {
            get {
                return ResourceManager.GetString("DecommissionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are currently no valid devices selected to decommission. Please make sure all of the selected devices are added and licensed.
        /// </summary>
        public static string DecommissionNoValidDevicesMessage {
            get {
                return ResourceManager.GetString("DecommissionNoValidDevicesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security framework exception occurred while attempting to export log files. For more information regarding the denied permission check application log..
        /// </summary>
        public static string DecommissionPermissionDeniedMesssage {
            get {
                return ResourceManager.GetString("DecommissionPermissionDeniedMesssage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decommission Error.
        /// </summary>
        public static string DecommissionSerenityErrorDialogTitle {
            get {
                return ResourceManager.GetString("DecommissionSerenityErrorDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred attempting to decommission a portion of the selected devices..
        /// </summary>
        public static string DecommissionSerenityErrorMessage {
            get {
                return ResourceManager.GetString("DecommissionSerenityErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decommission the selected device(s).
        /// </summary>
        public static string DecommissionTooltip {
            get {
                return ResourceManager.GetString("DecommissionTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Only report template.
        /// </summary>
        public static string DefaultCameraReportTemplateTitle {
            get {
                return ResourceManager.GetString("DefaultCameraReportTemplateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Only report template.
        /// </summary>
        public static string DefaultEventReportTemplateTitle {
            get {
                return ResourceManager.GetString("DefaultEventReportTemplateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 80.
        /// </summary>
        public static string DefaultPortNumberText {
            get {
                return ResourceManager.GetString("DefaultPortNumberText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unassigned.
        /// </summary>
        public static string DefaultRecorderName {
            get {
                return ResourceManager.GetString("DefaultRecorderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Only report template.
        /// </summary>
        public static string DefaultReportTemplateTitle {
            get {
                return ResourceManager.GetString("DefaultReportTemplateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} report template.
        /// </summary>
        public static string DefaultReportTemplateTitleFormat {
            get {
                return ResourceManager.GetString("DefaultReportTemplateTitleFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default SMTP Port:.
        /// </summary>
        public static string DefaultSmtpPortLabel {
            get {
                return ResourceManager.GetString("DefaultSmtpPortLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Only report template.
        /// </summary>
        public static string DefaultStorageReportTemplateTitle {
            get {
                return ResourceManager.GetString("DefaultStorageReportTemplateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Only report template.
        /// </summary>
        public static string DefaultSystemReportTemplateTitle {
            get {
                return ResourceManager.GetString("DefaultSystemReportTemplateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Time Table.
        /// </summary>
        public static string DefaultTimeTableName {
            get {
                return ResourceManager.GetString("DefaultTimeTableName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 443.
        /// </summary>
        public static string DefaultTLSEnabledPortNumberText {
            get {
                return ResourceManager.GetString("DefaultTLSEnabledPortNumberText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Only report template.
        /// </summary>
        public static string DefaultUserReportTemplateTitle {
            get {
                return ResourceManager.GetString("DefaultUserReportTemplateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delay sound playback for.
        /// </summary>
        public static string DelaySoundPlaybackForLabel {
            get {
                return ResourceManager.GetString("DelaySoundPlaybackForLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This button will delete the currently selected device node..
        /// </summary>
        public static string DeleteButtonTooltip {
            get {
                return ResourceManager.GetString("DeleteButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the selected device(s)?.
        /// </summary>
        public static string DeleteConfirmationLabel {
            get {
                return ResourceManager.GetString("DeleteConfirmationLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Device(s).
        /// </summary>
        public static string DeleteConfirmationTitle {
            get {
                return ResourceManager.GetString("DeleteConfirmationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To delete the saved Monitor Wall{0}, deselect the Monitor Wall and then select Save..
        /// </summary>
        public static string DeleteMonitorWallConfirmationDescription {
            get {
                return ResourceManager.GetString("DeleteMonitorWallConfirmationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete saved Monitor Wall?.
        /// </summary>
        public static string DeleteMonitorWallConfirmationHeader {
            get {
                return ResourceManager.GetString("DeleteMonitorWallConfirmationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot delete this monitor wall because it was not saved to this system..
        /// </summary>
        public static string DeleteMonitorWallDisabledTooltip {
            get {
                return ResourceManager.GetString("DeleteMonitorWallDisabledTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When you delete a monitor wall, it is not stored on any connected VxPro Client..
        /// </summary>
        public static string DeleteMonitorWallInfoToolTip {
            get {
                return ResourceManager.GetString("DeleteMonitorWallInfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This button will delete the currently selected permission category.
        /// </summary>
        public static string DeletePermissionCategoryTooltip {
            get {
                return ResourceManager.GetString("DeletePermissionCategoryTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This button will delete the currently selected permission.
        /// </summary>
        public static string DeletePermissionTooltip {
            get {
                return ResourceManager.GetString("DeletePermissionTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete selected recording schedule.
        /// </summary>
        public static string DeleteRecordingBehaviorToolTip {
            get {
                return ResourceManager.GetString("DeleteRecordingBehaviorToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete selected recording group.
        /// </summary>
        public static string DeleteRecordingInfoToolTip {
            get {
                return ResourceManager.GetString("DeleteRecordingInfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete this report template.
        /// </summary>
        public static string DeleteReportInfoToolTip {
            get {
                return ResourceManager.GetString("DeleteReportInfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete &lt;b&gt;&apos;{0}&apos;&lt;/b&gt; response?{1}.
        /// </summary>
        public static string DeleteResponseConfirmationDescriptionLine {
            get {
                return ResourceManager.GetString("DeleteResponseConfirmationDescriptionLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete response.
        /// </summary>
        public static string DeleteResponseConfirmationHeader {
            get {
                return ResourceManager.GetString("DeleteResponseConfirmationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You used this response in rule(s) and cannot delete it. Remove the response from the rule(s) or use the duplicate response functionality on that rule..
        /// </summary>
        public static string DeleteResponseDisabledToolTip {
            get {
                return ResourceManager.GetString("DeleteResponseDisabledToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete selected response.
        /// </summary>
        public static string DeleteResponseToolTip {
            get {
                return ResourceManager.GetString("DeleteResponseToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot delete this role because it was not saved to this system.
        /// </summary>
        public static string DeleteRoleDisabledTootip {
            get {
                return ResourceManager.GetString("DeleteRoleDisabledTootip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When you delete the role, it is not stored on any connected VxPro Client..
        /// </summary>
        public static string DeleteRoleInfoToolTip {
            get {
                return ResourceManager.GetString("DeleteRoleInfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This will remove associated permissions..
        /// </summary>
        public static string DeleteRolePermissionWarningMessage {
            get {
                return ResourceManager.GetString("DeleteRolePermissionWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete &lt;b&gt;&apos;{0}&apos;&lt;/b&gt; rule?.
        /// </summary>
        public static string DeleteRuleConfirmationDescriptionLine1 {
            get {
                return ResourceManager.GetString("DeleteRuleConfirmationDescriptionLine1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you delete this rule, other rules or objects that may be associated with &lt;b&gt;&apos;{0}&apos;&lt;/b&gt; will be disassociated..
        /// </summary>
        public static string DeleteRuleConfirmationDescriptionLine2 {
            get {
                return ResourceManager.GetString("DeleteRuleConfirmationDescriptionLine2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete rule.
        /// </summary>
        public static string DeleteRuleConfirmationHeader {
            get {
                return ResourceManager.GetString("DeleteRuleConfirmationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot delete this rule because this system didn&apos;t create it..
        /// </summary>
        public static string DeleteRuleDisabledTooltip {
            get {
                return ResourceManager.GetString("DeleteRuleDisabledTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When you delete the rule, it is not stored on any connected VxPro Client..
        /// </summary>
        public static string DeleteRuleInfoToolTip {
            get {
                return ResourceManager.GetString("DeleteRuleInfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected schedule could not be deleted due to the following error: &lt;br&gt;&lt;br&gt;{0}.
        /// </summary>
        public static string DeleteScheduleFailedErrorMessage {
            get {
                return ResourceManager.GetString("DeleteScheduleFailedErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When you delete the schedule, it is not stored on any connected VxPro Client..
        /// </summary>
        public static string DeleteScheduleInfoToolTip {
            get {
                return ResourceManager.GetString("DeleteScheduleInfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}&lt;br&gt;This action cannot be undone..
        /// </summary>
        public static string DeleteSystemConfirmationDescription {
            get {
                return ResourceManager.GetString("DeleteSystemConfirmationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete remote system.
        /// </summary>
        public static string DeleteSystemConfirmationHeader {
            get {
                return ResourceManager.GetString("DeleteSystemConfirmationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error deleting report template.
        /// </summary>
        public static string DeleteTemplateFailedMessage {
            get {
                return ResourceManager.GetString("DeleteTemplateFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Saved Time Table.
        /// </summary>
        public static string DeleteTimeTableButton {
            get {
                return ResourceManager.GetString("DeleteTimeTableButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To delete the saved Time Table, deselect the Time Table and then select Save..
        /// </summary>
        public static string DeleteTimeTableConfirmation {
            get {
                return ResourceManager.GetString("DeleteTimeTableConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot delete this time table because it was not saved to this system..
        /// </summary>
        public static string DeleteTimeTableDisabledTooltip {
            get {
                return ResourceManager.GetString("DeleteTimeTableDisabledTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Saved Time Table?.
        /// </summary>
        public static string DeleteTimeTableHeader {
            get {
                return ResourceManager.GetString("DeleteTimeTableHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This button will delete the currently saved time table..
        /// </summary>
        public static string DeleteTimeTableTooltip {
            get {
                return ResourceManager.GetString("DeleteTimeTableTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This action will permanently delete the selected time table.
        /// </summary>
        public static string DeleteTimeTableWarning {
            get {
                return ResourceManager.GetString("DeleteTimeTableWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete unlocked recordings after.
        /// </summary>
        public static string DeleteUnlockedRecordingsAfterLabel {
            get {
                return ResourceManager.GetString("DeleteUnlockedRecordingsAfterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete {0}?.
        /// </summary>
        public static string DeleteUserConfirmationDescription {
            get {
                return ResourceManager.GetString("DeleteUserConfirmationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete user.
        /// </summary>
        public static string DeleteUserConfirmationHeader {
            get {
                return ResourceManager.GetString("DeleteUserConfirmationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot delete this user because it was not created on this system..
        /// </summary>
        public static string DeleteUserDisabledTootip {
            get {
                return ResourceManager.GetString("DeleteUserDisabledTootip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When you delete the user, the user is not stored on any connected VxPro Clients..
        /// </summary>
        public static string DeleteUserInfoToolTip {
            get {
                return ResourceManager.GetString("DeleteUserInfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deselect All.
        /// </summary>
        public static string DeselectAllButton {
            get {
                return ResourceManager.GetString("DeselectAllButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag and drop region for designating cameras to layers.
        /// </summary>
        public static string DesignateCameraLayersDesc {
            get {
                return ResourceManager.GetString("DesignateCameraLayersDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details for the saved template are unavailable. The template may have been deleted..
        /// </summary>
        public static string DetailsForSavedTemplate {
            get {
                return ResourceManager.GetString("DetailsForSavedTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Displays.
        /// </summary>
        public static string Dev_Displays {
            get {
                return ResourceManager.GetString("Dev_Displays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I/O.
        /// </summary>
        public static string Dev_IO {
            get {
                return ResourceManager.GetString("Dev_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licenses.
        /// </summary>
        public static string Dev_Licenses {
            get {
                return ResourceManager.GetString("Dev_Licenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MonitorWalls.
        /// </summary>
        public static string Dev_Monitorwalls {
            get {
                return ResourceManager.GetString("Dev_Monitorwalls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string Dev_Settings {
            get {
                return ResourceManager.GetString("Dev_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software.
        /// </summary>
        public static string Dev_Software {
            get {
                return ResourceManager.GetString("Dev_Software", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tags.
        /// </summary>
        public static string Dev_Tags {
            get {
                return ResourceManager.GetString("Dev_Tags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device has been added to the system.
        /// </summary>
        public static string DeviceAddedToSystemTooltip {
            get {
                return ResourceManager.GetString("DeviceAddedToSystemTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was a conflict adding one or more devices.
        ///Possible solutions:
        ///  - Clear the DNS cache in your operating system.
        ///  - Add the device with its IP address..
        /// </summary>
        public static string DeviceAddStatusConflict {
            get {
                return ResourceManager.GetString("DeviceAddStatusConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The service is currently unavailable..
        /// </summary>
        public static string DeviceAddStatusServiceUnavailable {
            get {
                return ResourceManager.GetString("DeviceAddStatusServiceUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are unauthenticated devices on this network.
        ///To authenticate the device, log in to the device&apos;s web page (e.g. https://192.168.1.10). Enter the device&apos;s default username and policy password.
        ///Services now at this address:
        ///{0}.
        /// </summary>
        public static string DeviceAddStatusUnauthenticated {
            get {
                return ResourceManager.GetString("DeviceAddStatusUnauthenticated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are unauthorized devices on this network.
        ///To authorize the device, log in to the device&apos;s web page (e.g. https://192.168.1.10). Enter the device&apos;s default username and policy password.
        ///Services now at this address:
        ///{0}.
        /// </summary>
        public static string DeviceAddStatusUnauthorized {
            get {
                return ResourceManager.GetString("DeviceAddStatusUnauthorized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add the device to VxPro System.
        ///Error:
        ///{0}.
        /// </summary>
        public static string DeviceAddStatusVxSystemError {
            get {
                return ResourceManager.GetString("DeviceAddStatusVxSystemError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add the device to VxToolbox.
        ///Error:
        ///{0}.
        /// </summary>
        public static string DeviceAddStatusVxToolboxError {
            get {
                return ResourceManager.GetString("DeviceAddStatusVxToolboxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analytic Engine Group:.
        /// </summary>
        public static string DeviceAnalyticEngineGroupLabel {
            get {
                return ResourceManager.GetString("DeviceAnalyticEngineGroupLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected device is authenticated in VxPro System but it&apos;s not in VxToolbox. Authorization of the selected device might need to be updated..
        /// </summary>
        public static string DeviceAuthenticatedInVxSystemNotInVxToolbox {
            get {
                return ResourceManager.GetString("DeviceAuthenticatedInVxSystemNotInVxToolbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected device is authenticated in VxToolbox but it&apos;s not in VxPro System. Authentication of the selected device might need to be updated..
        /// </summary>
        public static string DeviceAuthenticatedInVxToolboxNotInVxSystem {
            get {
                return ResourceManager.GetString("DeviceAuthenticatedInVxToolboxNotInVxSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device has been authenticated.
        /// </summary>
        public static string DeviceAuthenticatedTooltip {
            get {
                return ResourceManager.GetString("DeviceAuthenticatedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to update authentication for all {0} devices?.
        /// </summary>
        public static string DeviceAuthenticationForAllDevicesMessage {
            get {
                return ResourceManager.GetString("DeviceAuthenticationForAllDevicesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All devices found only in VxToolbox does not have an assigned password. Do you want to update authentication for all {0} devices?.
        /// </summary>
        public static string DeviceAuthenticationForAllDevicesOnlyInVxToolboxMessage {
            get {
                return ResourceManager.GetString("DeviceAuthenticationForAllDevicesOnlyInVxToolboxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to update authentication for the selected device{0}?.
        /// </summary>
        public static string DeviceAuthenticationForSingleDeviceMessage {
            get {
                return ResourceManager.GetString("DeviceAuthenticationForSingleDeviceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected device found only in VxToolbox does not have an assigned password. Do you want to update authentication for the selected device{0}?.
        /// </summary>
        public static string DeviceAuthenticationForSingleDeviceOnlyInVxToolboxMessage {
            get {
                return ResourceManager.GetString("DeviceAuthenticationForSingleDeviceOnlyInVxToolboxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to update authentication for some devices?.
        /// </summary>
        public static string DeviceAuthenticationForSomeDevicesMessage {
            get {
                return ResourceManager.GetString("DeviceAuthenticationForSomeDevicesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some of the devices found only in VxToolbox does not have an assigned password. Do you want to update authentication for some devices?.
        /// </summary>
        public static string DeviceAuthenticationForSomeDevicesOnlyInVxToolboxMessage {
            get {
                return ResourceManager.GetString("DeviceAuthenticationForSomeDevicesOnlyInVxToolboxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authenticating Device(s).
        /// </summary>
        public static string DeviceAuthenticationOpen {
            get {
                return ResourceManager.GetString("DeviceAuthenticationOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device is not authenticated..
        /// </summary>
        public static string DeviceAuthenticationRequiredTooltip {
            get {
                return ResourceManager.GetString("DeviceAuthenticationRequiredTooltip", resourceCulture);
            }
        }
        
        public static string DeviceAuthorize_Failed_Message {
            get {
                return ResourceManager.GetString("DeviceAuthorize_Failed_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command was sent to all selected items..
        /// </summary>
        public static string DeviceCommandConfirmation {
            get {
                return ResourceManager.GetString("DeviceCommandConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device has been commissioned..
        /// </summary>
        public static string DeviceCommissionedTooltip {
            get {
                return ResourceManager.GetString("DeviceCommissionedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to discover devices..
        /// </summary>
        public static string DeviceDiscoverFailedErrorMessage {
            get {
                return ResourceManager.GetString("DeviceDiscoverFailedErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add device(s) to system..
        /// </summary>
        public static string DeviceFailedAddErrorMessage {
            get {
                return ResourceManager.GetString("DeviceFailedAddErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Failed Deletion.
        /// </summary>
        public static string DeviceFailedDeleteErrorTitle {
            get {
                return ResourceManager.GetString("DeviceFailedDeleteErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Devices.
        /// </summary>
        public static string DeviceFilterHint {
            get {
                return ResourceManager.GetString("DeviceFilterHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This button will filter your device list by the entered product name..
        /// </summary>
        public static string DeviceFilterTextBoxTooltip {
            get {
                return ResourceManager.GetString("DeviceFilterTextBoxTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device ID.
        /// </summary>
        public static string DeviceIDLabel {
            get {
                return ResourceManager.GetString("DeviceIDLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Information.
        /// </summary>
        public static string DeviceInfoGroupLabel {
            get {
                return ResourceManager.GetString("DeviceInfoGroupLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device State:.
        /// </summary>
        public static string DeviceIoStateLabel {
            get {
                return ResourceManager.GetString("DeviceIoStateLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Type:.
        /// </summary>
        public static string DeviceIoTypeLabel {
            get {
                return ResourceManager.GetString("DeviceIoTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        public static string DeviceLabel {
            get {
                return ResourceManager.GetString("DeviceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Management.
        /// </summary>
        public static string DeviceManagement {
            get {
                return ResourceManager.GetString("DeviceManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data storage must be enabled before devices can be added.
        /// </summary>
        public static string DeviceMenuButtonDisabledTooltip {
            get {
                return ResourceManager.GetString("DeviceMenuButtonDisabledTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Name:.
        /// </summary>
        public static string DeviceNameLabel {
            get {
                return ResourceManager.GetString("DeviceNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device has not been added to the system.
        /// </summary>
        public static string DeviceNotAddedToSystemTooltipAfterImage {
            get {
                return ResourceManager.GetString("DeviceNotAddedToSystemTooltipAfterImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import or discover device to add to the system.
        /// </summary>
        public static string DeviceNotAddedToSystemTooltipBeforeImage {
            get {
                return ResourceManager.GetString("DeviceNotAddedToSystemTooltipBeforeImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected device is not authenticated in VxPro System. The selected device can not be added..
        /// </summary>
        public static string DeviceNotAuthenticatedInVxSystemWarningMessage {
            get {
                return ResourceManager.GetString("DeviceNotAuthenticatedInVxSystemWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device not added..
        /// </summary>
        public static string DeviceNotFoundTitle {
            get {
                return ResourceManager.GetString("DeviceNotFoundTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device recorder assignment failed..
        /// </summary>
        public static string DeviceRecorderAssignmentErrorMessage {
            get {
                return ResourceManager.GetString("DeviceRecorderAssignmentErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Setting Camera Recorder.
        /// </summary>
        public static string DeviceRecorderAssignmentErrorTitle {
            get {
                return ResourceManager.GetString("DeviceRecorderAssignmentErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        public static string Devices {
            get {
                return ResourceManager.GetString("Devices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices Discovered.
        /// </summary>
        public static string DevicesDiscoveredStatus {
            get {
                return ResourceManager.GetString("DevicesDiscoveredStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Selection.
        /// </summary>
        public static string DeviceSelectionDialogTitle {
            get {
                return ResourceManager.GetString("DeviceSelectionDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nothing is selected.
        /// </summary>
        public static string DeviceSelectionEmptyTooltip {
            get {
                return ResourceManager.GetString("DeviceSelectionEmptyTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Settings.
        /// </summary>
        public static string DeviceSettingsWindowTitle {
            get {
                return ResourceManager.GetString("DeviceSettingsWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to delete device(s) from system..
        /// </summary>
        public static string DevicesFailedDeleteErrorMessage {
            get {
                return ResourceManager.GetString("DevicesFailedDeleteErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Failed Deletion.
        /// </summary>
        public static string DevicesFailedDeleteErrorTitle {
            get {
                return ResourceManager.GetString("DevicesFailedDeleteErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cameras.
        /// </summary>
        public static string DevicesQuickSelectCamerasLabel {
            get {
                return ResourceManager.GetString("DevicesQuickSelectCamerasLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Others.
        /// </summary>
        public static string DevicesQuickSelectOtherLabel {
            get {
                return ResourceManager.GetString("DevicesQuickSelectOtherLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recorders.
        /// </summary>
        public static string DevicesQuickSelectRecordersLabel {
            get {
                return ResourceManager.GetString("DevicesQuickSelectRecordersLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Servers.
        /// </summary>
        public static string DevicesQuickSelectServersLabel {
            get {
                return ResourceManager.GetString("DevicesQuickSelectServersLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This tab is the top level Device tab that contains the hosts and devices that are added to a remote VxToolbox..
        /// </summary>
        public static string DevicesTabTitle {
            get {
                return ResourceManager.GetString("DevicesTabTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discover.
        /// </summary>
        public static string DeviceSubmitCaption {
            get {
                return ResourceManager.GetString("DeviceSubmitCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This item is the top level Devices item that contains the devices that are added to the VxToolbox.
        ///.
        /// </summary>
        public static string DevicesViewItem {
            get {
                return ResourceManager.GetString("DevicesViewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Type:.
        /// </summary>
        public static string DeviceTypeLabel {
            get {
                return ResourceManager.GetString("DeviceTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device updated.
        /// </summary>
        public static string DeviceWarningMessage {
            get {
                return ResourceManager.GetString("DeviceWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Data Source has been disabled..
        /// </summary>
        public static string DisabledDataSourceStatusTooltip {
            get {
                return ResourceManager.GetString("DisabledDataSourceStatusTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle Disable/Enable Data Source(s).
        /// </summary>
        public static string DisableEnableDataSourcesMenuItem {
            get {
                return ResourceManager.GetString("DisableEnableDataSourcesMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard unlocked events after.
        /// </summary>
        public static string DiscardAfterLabel {
            get {
                return ResourceManager.GetString("DiscardAfterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard unlocked remote system&apos;s events after.
        /// </summary>
        public static string DiscardRemoteSystemEventsLabel {
            get {
                return ResourceManager.GetString("DiscardRemoteSystemEventsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard unlocked events after.
        /// </summary>
        public static string DiscardThisSystemEventsLabel {
            get {
                return ResourceManager.GetString("DiscardThisSystemEventsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect.
        /// </summary>
        public static string DisconnectButtonLabel {
            get {
                return ResourceManager.GetString("DisconnectButtonLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP Address or Hostname:.
        /// </summary>
        public static string DiscoverByIpOrHostLabel {
            get {
                return ResourceManager.GetString("DiscoverByIpOrHostLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click here to change the device discovery methods..
        /// </summary>
        public static string DiscoverDevicesAdvancedOptionsButtonTooltip {
            get {
                return ResourceManager.GetString("DiscoverDevicesAdvancedOptionsButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click this button discover devices on the network..
        /// </summary>
        public static string DiscoverDevicesButtonTooltip {
            get {
                return ResourceManager.GetString("DiscoverDevicesButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discover Device.
        /// </summary>
        public static string DiscoverDeviceTitle {
            get {
                return ResourceManager.GetString("DiscoverDeviceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discovered Device.
        /// </summary>
        public static string DiscoveredDeviceDialogTitle {
            get {
                return ResourceManager.GetString("DiscoveredDeviceDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the IP address and port number or the hostname and port number, e.g, 192.168.65.2:80 or hostname:80. Multiple addresses can be separated by a comma..
        /// </summary>
        public static string DiscoverIPAddressHostnameToolTip {
            get {
                return ResourceManager.GetString("DiscoverIPAddressHostnameToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discover.
        /// </summary>
        public static string DiscoverLabel {
            get {
                return ResourceManager.GetString("DiscoverLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password:.
        /// </summary>
        public static string DiscoverPasswordLabel {
            get {
                return ResourceManager.GetString("DiscoverPasswordLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the password for authentication..
        /// </summary>
        public static string DiscoverPasswordToolTip {
            get {
                return ResourceManager.GetString("DiscoverPasswordToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching for devices... (ESC to cancel).
        /// </summary>
        public static string DiscoverProgressBarMessage {
            get {
                return ResourceManager.GetString("DiscoverProgressBarMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Username:.
        /// </summary>
        public static string DiscoverUsernameLabel {
            get {
                return ResourceManager.GetString("DiscoverUsernameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the username for authentication..
        /// </summary>
        public static string DiscoverUsernameToolTip {
            get {
                return ResourceManager.GetString("DiscoverUsernameToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discovery Method:.
        /// </summary>
        public static string DiscoveryMethodLabel {
            get {
                return ResourceManager.GetString("DiscoveryMethodLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSDP.
        /// </summary>
        public static string DiscoverySSDPCheckboxLabel {
            get {
                return ResourceManager.GetString("DiscoverySSDPCheckboxLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WS-Discovery.
        /// </summary>
        public static string DiscoveryWSCheckboxLabel {
            get {
                return ResourceManager.GetString("DiscoveryWSCheckboxLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display Name:.
        /// </summary>
        public static string DisplayNameLabel {
            get {
                return ResourceManager.GetString("DisplayNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t change password for authentication..
        /// </summary>
        public static string DoNotChangePassword {
            get {
                return ResourceManager.GetString("DoNotChangePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do Not Hide Individual Cell Alerts:.
        /// </summary>
        public static string DoNotHideCellAlertsLabel {
            get {
                return ResourceManager.GetString("DoNotHideCellAlertsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard Changes.
        /// </summary>
        public static string DoNotSaveMonitorWallChangesButtonText {
            get {
                return ResourceManager.GetString("DoNotSaveMonitorWallChangesButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard changes.
        /// </summary>
        public static string DoNotSaveRuleChangesButtonText {
            get {
                return ResourceManager.GetString("DoNotSaveRuleChangesButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not save.
        /// </summary>
        public static string DoNotSaveTemplateButtonText {
            get {
                return ResourceManager.GetString("DoNotSaveTemplateButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not show this message again..
        /// </summary>
        public static string DonotshowCheckbox {
            get {
                return ResourceManager.GetString("DonotshowCheckbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download.
        /// </summary>
        public static string DownloadButtonText {
            get {
                return ResourceManager.GetString("DownloadButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download the report.
        /// </summary>
        public static string DownloadReportToolTip {
            get {
                return ResourceManager.GetString("DownloadReportToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download request file.
        /// </summary>
        public static string DownloadRequestFileTooltip {
            get {
                return ResourceManager.GetString("DownloadRequestFileTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag and drop items to the map to manage and arrange its collection..
        /// </summary>
        public static string DragItemsToTheMap {
            get {
                return ResourceManager.GetString("DragItemsToTheMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To add monitors, drag and drop monitor(s) to create a new monitor group.
        /// </summary>
        public static string DragMonitorsToAddToMonitorWallLabel {
            get {
                return ResourceManager.GetString("DragMonitorsToAddToMonitorWallLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag and Drop monitor(s) to assign.
        /// </summary>
        public static string DragMonitorsToAssignLabel {
            get {
                return ResourceManager.GetString("DragMonitorsToAssignLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To create monitor wall, drag and drop monitor(s).
        /// </summary>
        public static string DragMonitorsToCreateMonitorWallLabel {
            get {
                return ResourceManager.GetString("DragMonitorsToCreateMonitorWallLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drawings.
        /// </summary>
        public static string Drawings {
            get {
                return ResourceManager.GetString("Drawings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver:.
        /// </summary>
        public static string Driver {
            get {
                return ResourceManager.GetString("Driver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver changed successfully.
        /// </summary>
        public static string DriverChangedSuccessfullyTitle {
            get {
                return ResourceManager.GetString("DriverChangedSuccessfullyTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the driver for a Recorder will result in the recordings being removed..
        /// </summary>
        public static string DriverRecorderWarning {
            get {
                return ResourceManager.GetString("DriverRecorderWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Driver.
        /// </summary>
        public static string DriverSectionTitle {
            get {
                return ResourceManager.GetString("DriverSectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to assign the driver. Check the log files and make sure the recorder is connected to the VxManagementSystem..
        /// </summary>
        public static string DriverUpdateFailureSubTitle {
            get {
                return ResourceManager.GetString("DriverUpdateFailureSubTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to change driver.
        /// </summary>
        public static string DriverUpdateFailureTitle {
            get {
                return ResourceManager.GetString("DriverUpdateFailureTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This option cannot be changed. The Data Storage setting is currently disabled..
        /// </summary>
        public static string DSDisabledToolTip {
            get {
                return ResourceManager.GetString("DSDisabledToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Duplicate.
        /// </summary>
        public static string DuplicateDialogTitle {
            get {
                return ResourceManager.GetString("DuplicateDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate Recording Group.
        /// </summary>
        public static string DuplicateRecordingGroupInfoToolTip {
            get {
                return ResourceManager.GetString("DuplicateRecordingGroupInfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Recording Group.
        /// </summary>
        public static string DuplicateRecordingGroupWindowHeaderTitle {
            get {
                return ResourceManager.GetString("DuplicateRecordingGroupWindowHeaderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If this response is part of a demo, please contact Dranetia Customer Service to obtain a full version..
        /// </summary>
        public static string DuplicateResponseDisabledToolTip {
            get {
                return ResourceManager.GetString("DuplicateResponseDisabledToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate selected response.
        /// </summary>
        public static string DuplicateResponseToolTip {
            get {
                return ResourceManager.GetString("DuplicateResponseToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Role.
        /// </summary>
        public static string DuplicateRoleWindowTitle {
            get {
                return ResourceManager.GetString("DuplicateRoleWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If this rule is part of a demo, please contact Dranetia Customer Service to obtain a full version..
        /// </summary>
        public static string DuplicateRuleDisabledTooltip {
            get {
                return ResourceManager.GetString("DuplicateRuleDisabledTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate  this rule.
        /// </summary>
        public static string DuplicateRuleInfoToolTip {
            get {
                return ResourceManager.GetString("DuplicateRuleInfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Associated Data Sources.
        /// </summary>
        public static string EditAssociatedDataSourcesContextmenu {
            get {
                return ResourceManager.GetString("EditAssociatedDataSourcesContextmenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pencil icon to edit device name.
        /// </summary>
        public static string EditButtonToolTip {
            get {
                return ResourceManager.GetString("EditButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Event Details Configuration.
        /// </summary>
        public static string EditEventDetailConfigurationWindowTitle {
            get {
                return ResourceManager.GetString("EditEventDetailConfigurationWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Item.
        /// </summary>
        public static string EditEventDetailsDialogTitle {
            get {
                return ResourceManager.GetString("EditEventDetailsDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Details.
        /// </summary>
        public static string EditEventDetailsLabel {
            get {
                return ResourceManager.GetString("EditEventDetailsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Map.
        /// </summary>
        public static string EditMap {
            get {
                return ResourceManager.GetString("EditMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Sources.
        /// </summary>
        public static string EditMapsDataSourceGridHeader {
            get {
                return ResourceManager.GetString("EditMapsDataSourceGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Name.
        /// </summary>
        public static string EditMapsDataSourceSearchText {
            get {
                return ResourceManager.GetString("EditMapsDataSourceSearchText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floor Plans.
        /// </summary>
        public static string EditMapsDrawingGridHeader {
            get {
                return ResourceManager.GetString("EditMapsDrawingGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit selected system.
        /// </summary>
        public static string EditMemberSystemTooltip {
            get {
                return ResourceManager.GetString("EditMemberSystemTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Master System.
        /// </summary>
        public static string EditMemberSystemWindowTitle {
            get {
                return ResourceManager.GetString("EditMemberSystemWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit mode.
        /// </summary>
        public static string EditModeLabel {
            get {
                return ResourceManager.GetString("EditModeLabel", resourceCulture);
            }
        }
    }
}
