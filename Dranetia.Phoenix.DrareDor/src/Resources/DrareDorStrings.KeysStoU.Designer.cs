namespace Dranetia.Phoenix.DrareDor.Resources {
    public partial class DrareDorStrings {

        public static string ServerResolutionLimitInfo {
            get {
                return ResourceManager.GetString("ServerResolutionLimitInfo", resourceCulture);
            }
        }

        public static string ServerResolutionLimitWindowTitle {
            get {
                return ResourceManager.GetString("ServerResolutionLimitWindowTitle", resourceCulture);
            }
        }

        public static string ServerRestartRequiredTitle {
            get {
                return ResourceManager.GetString("ServerRestartRequiredTitle", resourceCulture);
            }
        }

        public static string ServertoClientLabel {
            get {
                return ResourceManager.GetString("ServertoClientLabel", resourceCulture);
            }
        }

        public static string SessionExpiredMessage {
            get {
                return ResourceManager.GetString("SessionExpiredMessage", resourceCulture);
            }
        }

        public static string SetCompanyNameFailedDialogTitle {
            get {
                return ResourceManager.GetString("SetCompanyNameFailedDialogTitle", resourceCulture);
            }
        }

        public static string SetCompanyNameFailedMessage {
            get {
                return ResourceManager.GetString("SetCompanyNameFailedMessage", resourceCulture);
            }
        }

        public static string SetConfigErrorDialogMessage {
            get {
                return ResourceManager.GetString("SetConfigErrorDialogMessage", resourceCulture);
            }
        }
        
        public static string SetNewClusterConfigErrorMessage {
            get {
                return ResourceManager.GetString("SetNewClusterConfigErrorMessage", resourceCulture);
            }
        }
        
        public static string SettingMixedValuesLabel {
            get {
                return ResourceManager.GetString("SettingMixedValuesLabel", resourceCulture);
            }
        }
        
        public static string SettingsTitle {
            get {
                return ResourceManager.GetString("SettingsTitle", resourceCulture);
            }
        }
        
        public static string SeverityComment {
            get {
                return ResourceManager.GetString("SeverityComment", resourceCulture);
            }
        }
        
        public static string SeverityLabel {
            get {
                return ResourceManager.GetString("SeverityLabel", resourceCulture);
            }
        }
        
        public static string SFormatExistingDeviceFound {
            get {
                return ResourceManager.GetString("SFormatExistingDeviceFound", resourceCulture);
            }
        }
        
        public static string SFormatExistingDevicesFound {
            get {
                return ResourceManager.GetString("SFormatExistingDevicesFound", resourceCulture);
            }
        }
        
        public static string SFormatNewDeviceFound {
            get {
                return ResourceManager.GetString("SFormatNewDeviceFound", resourceCulture);
            }
        }
        
        public static string SFormatNewDevicesFound {
            get {
                return ResourceManager.GetString("SFormatNewDevicesFound", resourceCulture);
            }
        }
        
        public static string SFormatNoDeviceFound {
            get {
                return ResourceManager.GetString("SFormatNoDeviceFound", resourceCulture);
            }
        }
        
        public static string SFormatNoDevicesFound {
            get {
                return ResourceManager.GetString("SFormatNoDevicesFound", resourceCulture);
            }
        }
        
        public static string SFormatSubLabelCameraCount {
            get {
                return ResourceManager.GetString("SFormatSubLabelCameraCount", resourceCulture);
            }
        }
        
        public static string SFormatSubLabelEncoderCount {
            get {
                return ResourceManager.GetString("SFormatSubLabelEncoderCount", resourceCulture);
            }
        }
        
        public static string SFormatSubLabelUnknowDeviceCount {
            get {
                return ResourceManager.GetString("SFormatSubLabelUnknowDeviceCount", resourceCulture);
            }
        }
        
        public static string ShapeModelsObjectShapeTypeBicycleCounterText {
            get {
                return ResourceManager.GetString("ShapeModelsObjectShapeTypeBicycleCounterText", resourceCulture);
            }
        }
        
        public static string ShapeModelsObjectShapeTypePersonCounterText {
            get {
                return ResourceManager.GetString("ShapeModelsObjectShapeTypePersonCounterText", resourceCulture);
            }
        }
        
        public static string ShapeModelsObjectShapeTypeVehicleCounterText {
            get {
                return ResourceManager.GetString("ShapeModelsObjectShapeTypeVehicleCounterText", resourceCulture);
            }
        }
        
        public static string ShowCertificateDetails {
            get {
                return ResourceManager.GetString("ShowCertificateDetails", resourceCulture);
            }
        }
        
        public static string ShowDeviceColumnsTitle {
            get {
                return ResourceManager.GetString("ShowDeviceColumnsTitle", resourceCulture);
            }
        }
        
        public static string ShowLabel {
            get {
                return ResourceManager.GetString("ShowLabel", resourceCulture);
            }
        }
        
        public static string ShowListTypeErrorMessage {
            get {
                return ResourceManager.GetString("ShowListTypeErrorMessage", resourceCulture);
            }
        }
        
        public static string ShowPassword {
            get {
                return ResourceManager.GetString("ShowPassword", resourceCulture);
            }
        }
        
        public static string SingleSelectionChangePasswordLabel {
            get {
                return ResourceManager.GetString("SingleSelectionChangePasswordLabel", resourceCulture);
            }
        }
        
        public static string SingleSelectionLogOutLabel {
            get {
                return ResourceManager.GetString("SingleSelectionLogOutLabel", resourceCulture);
            }
        }
        
        public static string SiteNameLabel {
            get {
                return ResourceManager.GetString("SiteNameLabel", resourceCulture);
            }
        }
        
        public static string SituationErrorMessage {
            get {
                return ResourceManager.GetString("SituationErrorMessage", resourceCulture);
            }
        }
        
        public static string SituationFilterHint {
            get {
                return ResourceManager.GetString("SituationFilterHint", resourceCulture);
            }
        }
        
        public static string SituationFilterTextBoxTooltip {
            get {
                return ResourceManager.GetString("SituationFilterTextBoxTooltip", resourceCulture);
            }
        }
        
        public static string SituationServiceType_DataSource {
            get {
                return ResourceManager.GetString("SituationServiceType_DataSource", resourceCulture);
            }
        }
        
        public static string SituationServiceType_DataStorage {
            get {
                return ResourceManager.GetString("SituationServiceType_DataStorage", resourceCulture);
            }
        }
        
        public static string SituationServiceType_Device {
            get {
                return ResourceManager.GetString("SituationServiceType_Device", resourceCulture);
            }
        }
        
        public static string SituationServiceType_Monitor {
            get {
                return ResourceManager.GetString("SituationServiceType_Monitor", resourceCulture);
            }
        }
        
        public static string SituationStatusLabel {
            get {
                return ResourceManager.GetString("SituationStatusLabel", resourceCulture);
            }
        }
        
        public static string SmtpDefaultPortHint {
            get {
                return ResourceManager.GetString("SmtpDefaultPortHint", resourceCulture);
            }
        }
        
        public static string SmtpHostHint {
            get {
                return ResourceManager.GetString("SmtpHostHint", resourceCulture);
            }
        }
        
        public static string SmtpHostLabel {
            get {
                return ResourceManager.GetString("SmtpHostLabel", resourceCulture);
            }
        }
        
        public static string SmtpPortLabel {
            get {
                return ResourceManager.GetString("SmtpPortLabel", resourceCulture);
            }
        }
        
        public static string SmtpServerTitle {
            get {
                return ResourceManager.GetString("SmtpServerTitle", resourceCulture);
            }
        }
        
        public static string SmtpShowPassword {
            get {
                return ResourceManager.GetString("SmtpShowPassword", resourceCulture);
            }
        }
        
        public static string SNLabel {
            get {
                return ResourceManager.GetString("SNLabel", resourceCulture);
            }
        }
        
        public static string SnoozeOptionsLabel {
            get {
                return ResourceManager.GetString("SnoozeOptionsLabel", resourceCulture);
            }
        }
        
        public static string SoftwareUpgradeLicenseLabel {
            get {
                return ResourceManager.GetString("SoftwareUpgradeLicenseLabel", resourceCulture);
            }
        }
        
        public static string SoftwareVersionLabel {
            get {
                return ResourceManager.GetString("SoftwareVersionLabel", resourceCulture);
            }
        }
        
        public static string SourceAllowedResourcesLabel {
            get {
                return ResourceManager.GetString("SourceAllowedResourcesLabel", resourceCulture);
            }
        }
        
        public static string SourceDeviceIdLabel {
            get {
                return ResourceManager.GetString("SourceDeviceIdLabel", resourceCulture);
            }
        }
        
        public static string SourceExcludedResourcesLabel {
            get {
                return ResourceManager.GetString("SourceExcludedResourcesLabel", resourceCulture);
            }
        }
        
        public static string SourceNameLabel {
            get {
                return ResourceManager.GetString("SourceNameLabel", resourceCulture);
            }
        }
        
        public static string SourceNumberLabel {
            get {
                return ResourceManager.GetString("SourceNumberLabel", resourceCulture);
            }
        }
        
        public static string SourceUnavailableErrorMessage {
            get {
                return ResourceManager.GetString("SourceUnavailableErrorMessage", resourceCulture);
            }
        }
        
        public static string SourceUnavailableWarningMessage {
            get {
                return ResourceManager.GetString("SourceUnavailableWarningMessage", resourceCulture);
            }
        }
        
        public static string SpecifyNetworkPathLabel {
            get {
                return ResourceManager.GetString("SpecifyNetworkPathLabel", resourceCulture);
            }
        }
        
        public static string SSLorTLSLabelText {
            get {
                return ResourceManager.GetString("SSLorTLSLabelText", resourceCulture);
            }
        }
        
        public static string StandardChimeLabel {
            get {
                return ResourceManager.GetString("StandardChimeLabel", resourceCulture);
            }
        }
        
        public static string StartDescription {
            get {
                return ResourceManager.GetString("StartDescription", resourceCulture);
            }
        }
        
        public static string StartFullFrameRateLabel {
            get {
                return ResourceManager.GetString("StartFullFrameRateLabel", resourceCulture);
            }
        }
        
        public static string StartLabel {
            get {
                return ResourceManager.GetString("StartLabel", resourceCulture);
            }
        }
        
        public static string StartOnLabel {
            get {
                return ResourceManager.GetString("StartOnLabel", resourceCulture);
            }
        }
        
        public static string StartOverLabel {
            get {
                return ResourceManager.GetString("StartOverLabel", resourceCulture);
            }
        }
        
        public static string StartsOnLabel {
            get {
                return ResourceManager.GetString("StartsOnLabel", resourceCulture);
            }
        }
        
        public static string StatusLabel {
            get {
                return ResourceManager.GetString("StatusLabel", resourceCulture);
            }
        }
        
        public static string Step1Label {
            get {
                return ResourceManager.GetString("Step1Label", resourceCulture);
            }
        }
        
        public static string Step2Label {
            get {
                return ResourceManager.GetString("Step2Label", resourceCulture);
            }
        }
        
        public static string Step3Label {
            get {
                return ResourceManager.GetString("Step3Label", resourceCulture);
            }
        }
        
        public static string Step4Label {
            get {
                return ResourceManager.GetString("Step4Label", resourceCulture);
            }
        }
        
        public static string StopCustomSoundButton {
            get {
                return ResourceManager.GetString("StopCustomSoundButton", resourceCulture);
            }
        }
        
        public static string StopFullFramerateRecordingLabel {
            get {
                return ResourceManager.GetString("StopFullFramerateRecordingLabel", resourceCulture);
            }
        }
        
        public static string StopRecordingLabel {
            get {
                return ResourceManager.GetString("StopRecordingLabel", resourceCulture);
            }
        }
        
        public static string Storage {
            get {
                return ResourceManager.GetString("Storage", resourceCulture);
            }
        }
        
        public static string StorageFilterTextBoxTooltip {
            get {
                return ResourceManager.GetString("StorageFilterTextBoxTooltip", resourceCulture);
            }
        }
        
        public static string StoreExportInLabel {
            get {
                return ResourceManager.GetString("StoreExportInLabel", resourceCulture);
            }
        }
        
        public static string StreamInterfacesGroupLabel {
            get {
                return ResourceManager.GetString("StreamInterfacesGroupLabel", resourceCulture);
            }
        }
        
        public static string StreamtoRecordLabel {
            get {
                return ResourceManager.GetString("StreamtoRecordLabel", resourceCulture);
            }
        }
        
        public static string SuccessCertInstallMessage {
            get {
                return ResourceManager.GetString("SuccessCertInstallMessage", resourceCulture);
            }
        }
        
        public static string SuccessDefaultCertInstallMessage {
            get {
                return ResourceManager.GetString("SuccessDefaultCertInstallMessage", resourceCulture);
            }
        }
        
        public static string SuccessfullLdapTestConnection {
            get {
                return ResourceManager.GetString("SuccessfullLdapTestConnection", resourceCulture);
            }
        }
        
        public static string SuccessfullMemberSystemConnection {
            get {
                return ResourceManager.GetString("SuccessfullMemberSystemConnection", resourceCulture);
            }
        }
        
        public static string SuccessMessage {
            get {
                return ResourceManager.GetString("SuccessMessage", resourceCulture);
            }
        }
        
        public static string Super_Managedworkspaces {
            get {
                return ResourceManager.GetString("Super_Managedworkspaces", resourceCulture);
            }
        }
        
        public static string Super_Manageworkspaces {
            get {
                return ResourceManager.GetString("Super_Manageworkspaces", resourceCulture);
            }
        }
        
        public static string Super_Multiview {
            get {
                return ResourceManager.GetString("Super_Multiview", resourceCulture);
            }
        }
        
        public static string Super_Ptzpresets {
            get {
                return ResourceManager.GetString("Super_Ptzpresets", resourceCulture);
            }
        }
        
        public static string Super_Reports {
            get {
                return ResourceManager.GetString("Super_Reports", resourceCulture);
            }
        }
        
        public static string Super_Tours {
            get {
                return ResourceManager.GetString("Super_Tours", resourceCulture);
            }
        }
        
        public static string Super_Viewusrevents {
            get {
                return ResourceManager.GetString("Super_Viewusrevents", resourceCulture);
            }
        }
        
        public static string Super_Viewworkspaces {
            get {
                return ResourceManager.GetString("Super_Viewworkspaces", resourceCulture);
            }
        }
        
        public static string Super_Workspaces {
            get {
                return ResourceManager.GetString("Super_Workspaces", resourceCulture);
            }
        }
        
        public static string SuperuserDnToolTip {
            get {
                return ResourceManager.GetString("SuperuserDnToolTip", resourceCulture);
            }
        }
        
        public static string SupervisionAndReports {
            get {
                return ResourceManager.GetString("SupervisionAndReports", resourceCulture);
            }
        }

        public static string SupLicenseBackfillInformation {
            get {
                return ResourceManager.GetString("SupLicenseBackfillInformation", resourceCulture);
            }
        }
        
        public static string SupLicenseHoldingPeriodInformation {
            get {
                return ResourceManager.GetString("SupLicenseHoldingPeriodInformation", resourceCulture);
            }
        }
        
        public static string SupLicenseInformation {
            get {
                return ResourceManager.GetString("SupLicenseInformation", resourceCulture);
            }
        }
        
        public static string SupLicenseLabel {
            get {
                return ResourceManager.GetString("SupLicenseLabel", resourceCulture);
            }
        }
        
        public static string Surveil_Alarms {
            get {
                return ResourceManager.GetString("Surveil_Alarms", resourceCulture);
            }
        }
        
        public static string Surveil_Relays {
            get {
                return ResourceManager.GetString("Surveil_Relays", resourceCulture);
            }
        }
        
        public static string Surveil_Video {
            get {
                return ResourceManager.GetString("Surveil_Video", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Alarms {
            get {
                return ResourceManager.GetString("Surveil_Video_Alarms", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Launchtabs {
            get {
                return ResourceManager.GetString("Surveil_Video_Launchtabs", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Marks {
            get {
                return ResourceManager.GetString("Surveil_Video_Marks", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Marks_Delete {
            get {
                return ResourceManager.GetString("Surveil_Video_Marks_Delete", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Marks_Locks {
            get {
                return ResourceManager.GetString("Surveil_Video_Marks_Locks", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Ptz {
            get {
                return ResourceManager.GetString("Surveil_Video_Ptz", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Ptz_Config {
            get {
                return ResourceManager.GetString("Surveil_Video_Ptz_Config", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Ptz_Lock {
            get {
                return ResourceManager.GetString("Surveil_Video_Ptz_Lock", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Record {
            get {
                return ResourceManager.GetString("Surveil_Video_Record", resourceCulture);
            }
        }
        
        public static string Surveil_Video_Relays {
            get {
                return ResourceManager.GetString("Surveil_Video_Relays", resourceCulture);
            }
        }
        
        public static string Surveillance {
            get {
                return ResourceManager.GetString("Surveillance", resourceCulture);
            }
        }
        
        public static string Sys_License {
            get {
                return ResourceManager.GetString("Sys_License", resourceCulture);
            }
        }
        
        public static string Sys_Locale {
            get {
                return ResourceManager.GetString("Sys_Locale", resourceCulture);
            }
        }
        
        public static string Sys_Recording {
            get {
                return ResourceManager.GetString("Sys_Recording", resourceCulture);
            }
        }
        
        public static string Sys_Servers {
            get {
                return ResourceManager.GetString("Sys_Servers", resourceCulture);
            }
        }
        
        public static string Sys_Servers_Members {
            get {
                return ResourceManager.GetString("Sys_Servers_Members", resourceCulture);
            }
        }
        
        public static string Sys_Shortcuts {
            get {
                return ResourceManager.GetString("Sys_Shortcuts", resourceCulture);
            }
        }
        
        public static string Sys_Viewhealth {
            get {
                return ResourceManager.GetString("Sys_Viewhealth", resourceCulture);
            }
        }
        
        public static string SystemDriverTitle {
            get {
                return ResourceManager.GetString("SystemDriverTitle", resourceCulture);
            }
        }
        
        public static string SystemEventRetentionSettingSubHeader {
            get {
                return ResourceManager.GetString("SystemEventRetentionSettingSubHeader", resourceCulture);
            }
        }
        
        public static string SystemManagement {
            get {
                return ResourceManager.GetString("SystemManagement", resourceCulture);
            }
        }
        
        public static string SystemTabMainHeader {
            get {
                return ResourceManager.GetString("SystemTabMainHeader", resourceCulture);
            }
        }
        
        public static string SystemUpdateSuccessMessage {
            get {
                return ResourceManager.GetString("SystemUpdateSuccessMessage", resourceCulture);
            }
        }
        
        public static string TagFilterFirstLabel {
            get {
                return ResourceManager.GetString("TagFilterFirstLabel", resourceCulture);
            }
        }
        
        public static string TagFilterLastLabel {
            get {
                return ResourceManager.GetString("TagFilterLastLabel", resourceCulture);
            }
        }
        
        public static string TagTitle {
            get {
                return ResourceManager.GetString("TagTitle", resourceCulture);
            }
        }
        
        public static string TaskFailedLabel {
            get {
                return ResourceManager.GetString("TaskFailedLabel", resourceCulture);
            }
        }
        
        public static string TemplateNameText {
            get {
                return ResourceManager.GetString("TemplateNameText", resourceCulture);
            }
        }
        
        public static string TestButtonLabel {
            get {
                return ResourceManager.GetString("TestButtonLabel", resourceCulture);
            }
        }
        
        public static string TestConnectionLabel {
            get {
                return ResourceManager.GetString("TestConnectionLabel", resourceCulture);
            }
        }
        
        public static string TestConnectionToolTipMessage {
            get {
                return ResourceManager.GetString("TestConnectionToolTipMessage", resourceCulture);
            }
        }
        
        public static string TestEmailFailedLabel {
            get {
                return ResourceManager.GetString("TestEmailFailedLabel", resourceCulture);
            }
        }
        
        public static string TestEmailSuccessLabel {
            get {
                return ResourceManager.GetString("TestEmailSuccessLabel", resourceCulture);
            }
        }
        
        public static string TestPathConnectionButtonText {
            get {
                return ResourceManager.GetString("TestPathConnectionButtonText", resourceCulture);
            }
        }
        
        public static string TheMapLabel {
            get {
                return ResourceManager.GetString("TheMapLabel", resourceCulture);
            }
        }
        
        public static string ThumbLabel {
            get {
                return ResourceManager.GetString("ThumbLabel", resourceCulture);
            }
        }
        
        public static string ThumbnailLabel {
            get {
                return ResourceManager.GetString("ThumbnailLabel", resourceCulture);
            }
        }
        
        public static string TimeFormatCheckBox {
            get {
                return ResourceManager.GetString("TimeFormatCheckBox", resourceCulture);
            }
        }
        
        public static string TimeoutLabel {
            get {
                return ResourceManager.GetString("TimeoutLabel", resourceCulture);
            }
        }
        
        public static string TimeRangeLabel {
            get {
                return ResourceManager.GetString("TimeRangeLabel", resourceCulture);
            }
        }
        
        public static string TimesLabel {
            get {
                return ResourceManager.GetString("TimesLabel", resourceCulture);
            }
        }
        
        public static string TimeTableAssociationMessage {
            get {
                return ResourceManager.GetString("TimeTableAssociationMessage", resourceCulture);
            }
        }
        
        public static string ToLabel {
            get {
                return ResourceManager.GetString("ToLabel", resourceCulture);
            }
        }
        
        public static string ToolboxDriverWaring {
            get {
                return ResourceManager.GetString("ToolboxDriverWaring", resourceCulture);
            }
        }
        
        public static string TrafficXpertConfigGroupLabel {
            get {
                return ResourceManager.GetString("TrafficXpertConfigGroupLabel", resourceCulture);
            }
        }

        public static string TransactionHistoryLabel {
            get {
                return ResourceManager.GetString("TransactionHistoryLabel", resourceCulture);
            }
        }
                
        public static string TransmissionLabel {
            get {
                return ResourceManager.GetString("TransmissionLabel", resourceCulture);
            }
        }
        
        public static string TransmissionMethodLabel {
            get {
                return ResourceManager.GetString("TransmissionMethodLabel", resourceCulture);
            }
        }
        
        public static string TransmissionMethodMulticastToCameraLabel {
            get {
                return ResourceManager.GetString("TransmissionMethodMulticastToCameraLabel", resourceCulture);
            }
        }
        
        public static string TransmissionMethodMulticastToClientLabel {
            get {
                return ResourceManager.GetString("TransmissionMethodMulticastToClientLabel", resourceCulture);
            }
        }
        
        public static string TransmissionMethodStreamProxyingLabel {
            get {
                return ResourceManager.GetString("TransmissionMethodStreamProxyingLabel", resourceCulture);
            }
        }
        
        public static string TransmissionMethodStreamProxyingTooltip {
            get {
                return ResourceManager.GetString("TransmissionMethodStreamProxyingTooltip", resourceCulture);
            }
        }
        
        public static string TransmissionMethodTooltip {
            get {
                return ResourceManager.GetString("TransmissionMethodTooltip", resourceCulture);
            }
        }
        
        public static string TriggerSelectionApplicabileSourceLabel {
            get {
                return ResourceManager.GetString("TriggerSelectionApplicabileSourceLabel", resourceCulture);
            }
        }
        
        public static string TriggerSelectionCategoryLabel {
            get {
                return ResourceManager.GetString("TriggerSelectionCategoryLabel", resourceCulture);
            }
        }
        
        public static string TriggerSelectionHeaderText {
            get {
                return ResourceManager.GetString("TriggerSelectionHeaderText", resourceCulture);
            }
        }
        
        public static string TriggerSelectionSelectEventLabel {
            get {
                return ResourceManager.GetString("TriggerSelectionSelectEventLabel", resourceCulture);
            }
        }
        
        public static string TriggerSelectionShowingSituationCount {
            get {
                return ResourceManager.GetString("TriggerSelectionShowingSituationCount", resourceCulture);
            }
        }
        
        public static string TriggersEventSourceTypeAnySourceText {
            get {
                return ResourceManager.GetString("TriggersEventSourceTypeAnySourceText", resourceCulture);
            }
        }
        
        public static string TriggersEventSourceTypeAnyTaggedText {
            get {
                return ResourceManager.GetString("TriggersEventSourceTypeAnyTaggedText", resourceCulture);
            }
        }
        
        public static string TriggersEventSourceTypeSelectedSourceText {
            get {
                return ResourceManager.GetString("TriggersEventSourceTypeSelectedSourceText", resourceCulture);
            }
        }
        
        public static string TriggerSourceSelectionAnySourceLabel {
            get {
                return ResourceManager.GetString("TriggerSourceSelectionAnySourceLabel", resourceCulture);
            }
        }
        
        public static string TriggerSourceSelectionAnyTaggedLabel {
            get {
                return ResourceManager.GetString("TriggerSourceSelectionAnyTaggedLabel", resourceCulture);
            }
        }
        
        public static string TriggerSourceSelectionHeaderText {
            get {
                return ResourceManager.GetString("TriggerSourceSelectionHeaderText", resourceCulture);
            }
        }
        
        public static string TriggerSourceSelectionSelectedSourceTag {
            get {
                return ResourceManager.GetString("TriggerSourceSelectionSelectedSourceTag", resourceCulture);
            }
        }
        
        public static string TryAgainButton {
            get {
                return ResourceManager.GetString("TryAgainButton", resourceCulture);
            }
        }
        
        public static string TryAgainLabel {
            get {
                return ResourceManager.GetString("TryAgainLabel", resourceCulture);
            }
        }
        
        public static string TryingToConnectVxSystemTitle {
            get {
                return ResourceManager.GetString("TryingToConnectVxSystemTitle", resourceCulture);
            }
        }
        
        public static string TypeLabel {
            get {
                return ResourceManager.GetString("TypeLabel", resourceCulture);
            }
        }
        
        public static string TypeStatusLabel {
            get {
                return ResourceManager.GetString("TypeStatusLabel", resourceCulture);
            }
        }
        
        public static string UnableToLocateGdb {
            get {
                return ResourceManager.GetString("UnableToLocateGdb", resourceCulture);
            }
        }
        
        public static string UnableToVerbTheMap {
            get {
                return ResourceManager.GetString("UnableToVerbTheMap", resourceCulture);
            }
        }
        
        public static string UnassignDatSourceErrorMessage {
            get {
                return ResourceManager.GetString("UnassignDatSourceErrorMessage", resourceCulture);
            }
        }
        
        public static string UnAuthenticateConfirmationMessage {
            get {
                return ResourceManager.GetString("UnAuthenticateConfirmationMessage", resourceCulture);
            }
        }
        
        public static string UnAuthenticateMessage {
            get {
                return ResourceManager.GetString("UnAuthenticateMessage", resourceCulture);
            }
        }
        
        public static string UnicastDisplayName {
            get {
                return ResourceManager.GetString("UnicastDisplayName", resourceCulture);
            }
        }
        
        public static string UnicastLabel {
            get {
                return ResourceManager.GetString("UnicastLabel", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UnknownConnectionFailedMessage {
            get {
                return ResourceManager.GetString("UnknownConnectionFailedMessage", resourceCulture);
            }
        }
        
        public static string UnlockClipsAfterLabel {
            get {
                return ResourceManager.GetString("UnlockClipsAfterLabel", resourceCulture);
            }
        }
        
        public static string UpdateAssociateDataSourceMessage {
            get {
                return ResourceManager.GetString("UpdateAssociateDataSourceMessage", resourceCulture);
            }
        }
        
        public static string UpdateDialogTitle {
            get {
                return ResourceManager.GetString("UpdateDialogTitle", resourceCulture);
            }
        }
        
        public static string UpdateEnableDataSourceFailedTitle {
            get {
                return ResourceManager.GetString("UpdateEnableDataSourceFailedTitle", resourceCulture);
            }
        }
        
        public static string UpdateEnableDataSourceMessage {
            get {
                return ResourceManager.GetString("UpdateEnableDataSourceMessage", resourceCulture);
            }
        }
        
        public static string UpdateExistingMapLabel {
            get {
                return ResourceManager.GetString("UpdateExistingMapLabel", resourceCulture);
            }
        }
        
        public static string UpdateLabel {
            get {
                return ResourceManager.GetString("UpdateLabel", resourceCulture);
            }
        }
        
        public static string UpdateNTPServerErrorMessage {
            get {
                return ResourceManager.GetString("UpdateNTPServerErrorMessage", resourceCulture);
            }
        }
        
        public static string UpdateSettingsTooltipText {
            get {
                return ResourceManager.GetString("UpdateSettingsTooltipText", resourceCulture);
            }
        }
        
        public static string UpdateSystemNameErrorMessage {
            get {
                return ResourceManager.GetString("UpdateSystemNameErrorMessage", resourceCulture);
            }
        }
        
        public static string UpdateVxCoreDesc {
            get {
                return ResourceManager.GetString("UpdateVxCoreDesc", resourceCulture);
            }
        }
        
        public static string UpdatingDriverTitle {
            get {
                return ResourceManager.GetString("UpdatingDriverTitle", resourceCulture);
            }
        }
        
        public static string UriLabel {
            get {
                return ResourceManager.GetString("UriLabel", resourceCulture);
            }
        }
        
        public static string UseCameraWebConfig {
            get {
                return ResourceManager.GetString("UseCameraWebConfig", resourceCulture);
            }
        }
        
        public static string UseCustomDisplayNameLabel {
            get {
                return ResourceManager.GetString("UseCustomDisplayNameLabel", resourceCulture);
            }
        }
        
        public static string UseMaxRetentionLimitOption {
            get {
                return ResourceManager.GetString("UseMaxRetentionLimitOption", resourceCulture);
            }
        }
        
        public static string UserAction {
            get {
                return ResourceManager.GetString("UserAction", resourceCulture);
            }
        }
        
        public static string UserAddDialogAllowUserForAggregation {
            get {
                return ResourceManager.GetString("UserAddDialogAllowUserForAggregation", resourceCulture);
            }
        }
        
        public static string UserAddDialogConfirmUserPassword {
            get {
                return ResourceManager.GetString("UserAddDialogConfirmUserPassword", resourceCulture);
            }
        }
        
        public static string UserAddDialogEmailAddress {
            get {
                return ResourceManager.GetString("UserAddDialogEmailAddress", resourceCulture);
            }
        }
        
        public static string UserAddDialogMustChangePassword {
            get {
                return ResourceManager.GetString("UserAddDialogMustChangePassword", resourceCulture);
            }
        }
        
        public static string UserAddDialogShowPassword {
            get {
                return ResourceManager.GetString("UserAddDialogShowPassword", resourceCulture);
            }
        }
        
        public static string UserAddDialogUserFirstName {
            get {
                return ResourceManager.GetString("UserAddDialogUserFirstName", resourceCulture);
            }
        }
        
        public static string UserAddDialogUserId {
            get {
                return ResourceManager.GetString("UserAddDialogUserId", resourceCulture);
            }
        }
        
        public static string UserAddDialogUserLastName {
            get {
                return ResourceManager.GetString("UserAddDialogUserLastName", resourceCulture);
            }
        }
        
        public static string UserAddDialogUserName {
            get {
                return ResourceManager.GetString("UserAddDialogUserName", resourceCulture);
            }
        }
        
        public static string UserAddDialogUserNotes {
            get {
                return ResourceManager.GetString("UserAddDialogUserNotes", resourceCulture);
            }
        }
        
        public static string UserAddDialogUserPassword {
            get {
                return ResourceManager.GetString("UserAddDialogUserPassword", resourceCulture);
            }
        }
        
        public static string UserAddDialogUserPhone {
            get {
                return ResourceManager.GetString("UserAddDialogUserPhone", resourceCulture);
            }
        }
        
        public static string UserAddDialogUserRole {
            get {
                return ResourceManager.GetString("UserAddDialogUserRole", resourceCulture);
            }
        }
        
        public static string UserAddDialogUserRoles {
            get {
                return ResourceManager.GetString("UserAddDialogUserRoles", resourceCulture);
            }
        }
        
        public static string UserCredentialSaveWindowText {
            get {
                return ResourceManager.GetString("UserCredentialSaveWindowText", resourceCulture);
            }
        }
        
        public static string UserDoesNotHaveEmailAddressTooltip {
            get {
                return ResourceManager.GetString("UserDoesNotHaveEmailAddressTooltip", resourceCulture);
            }
        }
    }
}
