namespace Dranetia.Phoenix.DrareDor.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class DrareDorStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to Locked.
        /// </summary>
        public static string ModelAccessStatusLockedText {
            get {
                return ResourceManager.GetString("ModelAccessStatusLockedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string ModelAccessStatusOpenedText {
            get {
                return ResourceManager.GetString("ModelAccessStatusOpenedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Propped.
        /// </summary>
        public static string ModelAccessStatusProppedText {
            get {
                return ResourceManager.GetString("ModelAccessStatusProppedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string ModelAccessStatusUnknownText {
            get {
                return ResourceManager.GetString("ModelAccessStatusUnknownText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlocked.
        /// </summary>
        public static string ModelAccessStatusUnlockedText {
            get {
                return ResourceManager.GetString("ModelAccessStatusUnlockedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarm.
        /// </summary>
        public static string ModelAlarmInputTypeALARMText {
            get {
                return ResourceManager.GetString("ModelAlarmInputTypeALARMText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string ModelAlarmInputTypeALLText {
            get {
                return ResourceManager.GetString("ModelAlarmInputTypeALLText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fire.
        /// </summary>
        public static string ModelAlarmInputTypeFIREText {
            get {
                return ResourceManager.GetString("ModelAlarmInputTypeFIREText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authenticated.
        /// </summary>
        public static string ModelAuthenticationStatusAUTHENTICATEDText {
            get {
                return ResourceManager.GetString("ModelAuthenticationStatusAUTHENTICATEDText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Authenticated.
        /// </summary>
        public static string ModelAuthenticationStatusNOT_AUTHENTICATEDText {
            get {
                return ResourceManager.GetString("ModelAuthenticationStatusNOT_AUTHENTICATEDText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Commissioned.
        /// </summary>
        public static string ModelCommissionStatusCOMMISSIONEDText {
            get {
                return ResourceManager.GetString("ModelCommissionStatusCOMMISSIONEDText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Commissioned.
        /// </summary>
        public static string ModelCommissionStatusNOT_COMMISSIONEDText {
            get {
                return ResourceManager.GetString("ModelCommissionStatusNOT_COMMISSIONEDText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string ModelDataSourceTypeALLText {
            get {
                return ResourceManager.GetString("ModelDataSourceTypeALLText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Audio.
        /// </summary>
        public static string ModelDataSourceTypeAUDIOText {
            get {
                return ResourceManager.GetString("ModelDataSourceTypeAUDIOText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video.
        /// </summary>
        public static string ModelDataSourceTypeVIDEOText {
            get {
                return ResourceManager.GetString("ModelDataSourceTypeVIDEOText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string ModelDataStorageTypeALLText {
            get {
                return ResourceManager.GetString("ModelDataStorageTypeALLText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VxDs.
        /// </summary>
        public static string ModelDataStorageTypeDSText {
            get {
                return ResourceManager.GetString("ModelDataStorageTypeDSText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edge.
        /// </summary>
        public static string ModelDataStorageTypeEDGEText {
            get {
                return ResourceManager.GetString("ModelDataStorageTypeEDGEText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VxNSMs.
        /// </summary>
        public static string ModelDataStorageTypeNSMText {
            get {
                return ResourceManager.GetString("ModelDataStorageTypeNSMText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VxSs.
        /// </summary>
        public static string ModelDataStorageTypeVXSText {
            get {
                return ResourceManager.GetString("ModelDataStorageTypeVXSText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline.
        /// </summary>
        public static string ModelDeviceStateOFFLINEText {
            get {
                return ResourceManager.GetString("ModelDeviceStateOFFLINEText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Online.
        /// </summary>
        public static string ModelDeviceStateONLINEText {
            get {
                return ResourceManager.GetString("ModelDeviceStateONLINEText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string ModelDeviceStateUNKNOWNText {
            get {
                return ResourceManager.GetString("ModelDeviceStateUNKNOWNText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access Controller.
        /// </summary>
        public static string ModelDeviceTypeACCESS_CONTROLLERText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeACCESS_CONTROLLERText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access.
        /// </summary>
        public static string ModelDeviceTypeACCText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeACCText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AIO.
        /// </summary>
        public static string ModelDeviceTypeALL_IN_ONEText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeALL_IN_ONEText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string ModelDeviceTypeALLText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeALLText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analytics server.
        /// </summary>
        public static string ModelDeviceTypeANALYTIC_SERVERText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeANALYTIC_SERVERText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera.
        /// </summary>
        public static string ModelDeviceTypeCAMERAText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeCAMERAText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Core.
        /// </summary>
        public static string ModelDeviceTypeCOREText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeCOREText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decoder.
        /// </summary>
        public static string ModelDeviceTypeDECODERText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeDECODERText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encoder.
        /// </summary>
        public static string ModelDeviceTypeENCODERText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeENCODERText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External.
        /// </summary>
        public static string ModelDeviceTypeEXTERNALText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeEXTERNALText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generic.
        /// </summary>
        public static string ModelDeviceTypeGENERICText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeGENERICText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media Gateway.
        /// </summary>
        public static string ModelDeviceTypeMEDIA_GATEWAYText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeMEDIA_GATEWAYText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor.
        /// </summary>
        public static string ModelDeviceTypeMONITORText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeMONITORText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recorder.
        /// </summary>
        public static string ModelDeviceTypeRECORDERText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeRECORDERText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UI.
        /// </summary>
        public static string ModelDeviceTypeUIText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeUIText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string ModelDeviceTypeUNKNOWNText {
            get {
                return ResourceManager.GetString("ModelDeviceTypeUNKNOWNText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discovered But Not Added.
        /// </summary>
        public static string ModelDiscoveryStatusDISCOVERED_BUT_NOT_ADDEDText {
            get {
                return ResourceManager.GetString("ModelDiscoveryStatusDISCOVERED_BUT_NOT_ADDEDText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added.
        /// </summary>
        public static string ModelDiscoveryStatusONLY_ADDEDText {
            get {
                return ResourceManager.GetString("ModelDiscoveryStatusONLY_ADDEDText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model.
        /// </summary>
        public static string ModelLabel {
            get {
                return ResourceManager.GetString("ModelLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarm Input.
        /// </summary>
        public static string ModelServiceTypeAlarmInputText {
            get {
                return ResourceManager.GetString("ModelServiceTypeAlarmInputText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Source.
        /// </summary>
        public static string ModelServiceTypeDataSourceText {
            get {
                return ResourceManager.GetString("ModelServiceTypeDataSourceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Storage.
        /// </summary>
        public static string ModelServiceTypeDataStorageText {
            get {
                return ResourceManager.GetString("ModelServiceTypeDataStorageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        public static string ModelServiceTypeDeviceText {
            get {
                return ResourceManager.GetString("ModelServiceTypeDeviceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor.
        /// </summary>
        public static string ModelServiceTypeMonitorText {
            get {
                return ResourceManager.GetString("ModelServiceTypeMonitorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relay Output.
        /// </summary>
        public static string ModelServiceTypeRelayOutputText {
            get {
                return ResourceManager.GetString("ModelServiceTypeRelayOutputText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Table.
        /// </summary>
        public static string ModifyTimeTableButton {
            get {
                return ResourceManager.GetString("ModifyTimeTableButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to abandon any changes you&apos;ve made to your current time table and load the selected time table from the database?.
        /// </summary>
        public static string ModifyTimeTableConfirmation {
            get {
                return ResourceManager.GetString("ModifyTimeTableConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Table.
        /// </summary>
        public static string ModifyTimeTableHeader {
            get {
                return ResourceManager.GetString("ModifyTimeTableHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor Name:.
        /// </summary>
        public static string MonitorNameLabel {
            get {
                return ResourceManager.GetString("MonitorNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor Number:.
        /// </summary>
        public static string MonitorNumberLabel {
            get {
                return ResourceManager.GetString("MonitorNumberLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor Walls:.
        /// </summary>
        public static string MonitorWallsLabel {
            get {
                return ResourceManager.GetString("MonitorWallsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attached Monitor walls.
        /// </summary>
        public static string MonitorWallsTabLabel {
            get {
                return ResourceManager.GetString("MonitorWallsTabLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More.
        /// </summary>
        public static string MoreLabel {
            get {
                return ResourceManager.GetString("MoreLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More Options.
        /// </summary>
        public static string MoreOptionsLabel {
            get {
                return ResourceManager.GetString("MoreOptionsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More Options.
        /// </summary>
        public static string MoreOptionsTitle {
            get {
                return ResourceManager.GetString("MoreOptionsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera.
        /// </summary>
        public static string MotionDetectionCameraType {
            get {
                return ResourceManager.GetString("MotionDetectionCameraType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contrast sensitivity:.
        /// </summary>
        public static string MotionDetectionContrastSensitivityLabel {
            get {
                return ResourceManager.GetString("MotionDetectionContrastSensitivityLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Motion Detection Options.
        /// </summary>
        public static string MotionDetectionGroupLabel {
            get {
                return ResourceManager.GetString("MotionDetectionGroupLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string MotionDetectionNoneType {
            get {
                return ResourceManager.GetString("MotionDetectionNoneType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server.
        /// </summary>
        public static string MotionDetectionServerType {
            get {
                return ResourceManager.GetString("MotionDetectionServerType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Motion detection type:.
        /// </summary>
        public static string MotionDetectionTypeLabel {
            get {
                return ResourceManager.GetString("MotionDetectionTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recorders do not support motion detection.
        /// </summary>
        public static string MotionDetectionUnsupportedRecorder {
            get {
                return ResourceManager.GetString("MotionDetectionUnsupportedRecorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changes layout of monitors.
        /// </summary>
        public static string MoveAndScaleMonitorsLabel {
            get {
                return ResourceManager.GetString("MoveAndScaleMonitorsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multicast.
        /// </summary>
        public static string MulticastDisplayName {
            get {
                return ResourceManager.GetString("MulticastDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multicast?.
        /// </summary>
        public static string MulticastLabel {
            get {
                return ResourceManager.GetString("MulticastLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The displayed data sources are shared by more than one device.
        /// </summary>
        public static string MultipleDataSourceDeviceInfoTooltip {
            get {
                return ResourceManager.GetString("MultipleDataSourceDeviceInfoTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Devices.
        /// </summary>
        public static string MultipleDataSourceDeviceLabel {
            get {
                return ResourceManager.GetString("MultipleDataSourceDeviceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alls {0, plural, one {{0} device} other {{0} devices}} found.
        /// </summary>
        public static string MultipleDeviceSelectionCaption {
            get {
                return ResourceManager.GetString("MultipleDeviceSelectionCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple DWGs may be selected.
        /// </summary>
        public static string MultipleDwgsMayBeSelected {
            get {
                return ResourceManager.GetString("MultipleDwgsMayBeSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Encoders selected.
        /// </summary>
        public static string MultipleEncodersTitle {
            get {
                return ResourceManager.GetString("MultipleEncodersTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple alarm types selected.
        /// </summary>
        public static string MultipleEventTypesWarningMessageInWindow {
            get {
                return ResourceManager.GetString("MultipleEventTypesWarningMessageInWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Items Selected.
        /// </summary>
        public static string MultipleItemsSelectedLabel {
            get {
                return ResourceManager.GetString("MultipleItemsSelectedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple VxCores selected.
        /// </summary>
        public static string MultipleVxCoresLabel {
            get {
                return ResourceManager.GetString("MultipleVxCoresLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple VxCores selected.
        /// </summary>
        public static string MultipleVxCoresTooltip {
            get {
                return ResourceManager.GetString("MultipleVxCoresTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple VxMedia Gateways selected.
        /// </summary>
        public static string MultipleVxMediaGatewaysLabel {
            get {
                return ResourceManager.GetString("MultipleVxMediaGatewaysLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more of the selected devices has recordings assigned to a different Recorder. Assigning these devices to the new Recorder will change their Recorder assignment..
        /// </summary>
        public static string MultiSelectRecorderAssignmentWarning {
            get {
                return ResourceManager.GetString("MultiSelectRecorderAssignmentWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string NameLabel {
            get {
                return ResourceManager.GetString("NameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload a DWG file to see all Dranetia defined object classes.
        /// </summary>
        public static string NameMapDesc {
            get {
                return ResourceManager.GetString("NameMapDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string NameOfRuleLabel {
            get {
                return ResourceManager.GetString("NameOfRuleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name your system:.
        /// </summary>
        public static string NameYourSystemLabel {
            get {
                return ResourceManager.GetString("NameYourSystemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network Config.
        /// </summary>
        public static string NetworkConfigLabel {
            get {
                return ResourceManager.GetString("NetworkConfigLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local path or folders network path.
        /// </summary>
        public static string NetworkPathHintText {
            get {
                return ResourceManager.GetString("NetworkPathHintText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to e.g., \\SERVER\Specified Folder, \\172.28.14.180\Video Files, etc...
        /// </summary>
        public static string NetworkPathUseThisFormatLabel {
            get {
                return ResourceManager.GetString("NetworkPathUseThisFormatLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network path must be started with \\.
        /// </summary>
        public static string NetworkPathValidationMessage {
            get {
                return ResourceManager.GetString("NetworkPathValidationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivate relays at the end of alarm activation (none).
        /// </summary>
        public static string NeverDeactivateRelaysOptionLabel {
            get {
                return ResourceManager.GetString("NeverDeactivateRelaysOptionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Monitor Wall.
        /// </summary>
        public static string NewMonitorWallName {
            get {
                return ResourceManager.GetString("NewMonitorWallName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Password.
        /// </summary>
        public static string NewPasswordLabel {
            get {
                return ResourceManager.GetString("NewPasswordLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Provide a new password.
        /// </summary>
        public static string NewPasswordToolTip {
            get {
                return ResourceManager.GetString("NewPasswordToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Password:.
        /// </summary>
        public static string NewPasswordWithColonLabel {
            get {
                return ResourceManager.GetString("NewPasswordWithColonLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Recording Behavior For:.
        /// </summary>
        public static string NewRecordingBehaviorForHeader {
            get {
                return ResourceManager.GetString("NewRecordingBehaviorForHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Recording Schedule For:.
        /// </summary>
        public static string NewRecordingScheduleForHeader {
            get {
                return ResourceManager.GetString("NewRecordingScheduleForHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Rule.
        /// </summary>
        public static string NewRuleName {
            get {
                return ResourceManager.GetString("NewRuleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Time Table.
        /// </summary>
        public static string NewUnsavedTemplateTitle {
            get {
                return ResourceManager.GetString("NewUnsavedTemplateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string NextLabel {
            get {
                return ResourceManager.GetString("NextLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Additional Information.
        /// </summary>
        public static string NoAdditionalInformationLabel {
            get {
                return ResourceManager.GetString("NoAdditionalInformationLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VxTools does not recognize the recorders that were found.  Please upgrade VxTools..
        /// </summary>
        public static string NoAssignedCamerasMessage {
            get {
                return ResourceManager.GetString("NoAssignedCamerasMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No common setting available.
        /// </summary>
        public static string NoCommonSettingMessage {
            get {
                return ResourceManager.GetString("NoCommonSettingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select and apply individual monitor setting.
        /// </summary>
        public static string NoCommonSettingToolTip {
            get {
                return ResourceManager.GetString("NoCommonSettingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Data Sources associated with this situation..
        /// </summary>
        public static string NoDataSourcesAssociatedWithSituationMessage {
            get {
                return ResourceManager.GetString("NoDataSourcesAssociatedWithSituationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Data Sources on this device!.
        /// </summary>
        public static string NoDataSourcesFoundMessage {
            get {
                return ResourceManager.GetString("NoDataSourcesFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network does not contain any discoverable Vx devices. Add a new VxSite..
        /// </summary>
        public static string NoDeviceDiscoverMessage {
            get {
                return ResourceManager.GetString("NoDeviceDiscoverMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Devices Yet Discovered.
        /// </summary>
        public static string NoDevicesYetDiscoveredMessage {
            get {
                return ResourceManager.GetString("NoDevicesYetDiscoveredMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No File Chosen.
        /// </summary>
        public static string NoFileChosenLabel {
            get {
                return ResourceManager.GetString("NoFileChosenLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No File Selected.
        /// </summary>
        public static string NoFileSelectedLabel {
            get {
                return ResourceManager.GetString("NoFileSelectedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Filter.
        /// </summary>
        public static string NoFilterLabel {
            get {
                return ResourceManager.GetString("NoFilterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No item selected.
        /// </summary>
        public static string NoItemSelectedLabel {
            get {
                return ResourceManager.GetString("NoItemSelectedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Items Selected.
        /// </summary>
        public static string NoItemsSelectedLabel {
            get {
                return ResourceManager.GetString("NoItemsSelectedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string NoLabel {
            get {
                return ResourceManager.GetString("NoLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Compatible Member Systems Found.
        /// </summary>
        public static string NoMemberSystemsFound {
            get {
                return ResourceManager.GetString("NoMemberSystemsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No monitor walls added.
        /// </summary>
        public static string NoMonitorWallsAddedLabel {
            get {
                return ResourceManager.GetString("NoMonitorWallsAddedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No monitor walls to preview.
        /// </summary>
        public static string NoMonitorWallsToPreviewLabel {
            get {
                return ResourceManager.GetString("NoMonitorWallsToPreviewLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None enabled.
        /// </summary>
        public static string NoneEnabledLabel {
            get {
                return ResourceManager.GetString("NoneEnabledLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string NoneLabel {
            get {
                return ResourceManager.GetString("NoneLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None, or assign later.
        /// </summary>
        public static string NoneOrAssignLaterLabel {
            get {
                return ResourceManager.GetString("NoneOrAssignLaterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None Selected.
        /// </summary>
        public static string NoneSelectedLabel {
            get {
                return ResourceManager.GetString("NoneSelectedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select site to enable the selection.
        /// </summary>
        public static string NonSiteSelectionTooltipMessage {
            get {
                return ResourceManager.GetString("NonSiteSelectionTooltipMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No object selected.
        /// </summary>
        public static string NoObjectLabel {
            get {
                return ResourceManager.GetString("NoObjectLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Permission Assigned.
        /// </summary>
        public static string NoPermissionAssignedLabel {
            get {
                return ResourceManager.GetString("NoPermissionAssignedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Recorders found in this VxSite!.
        /// </summary>
        public static string NoRecorderInVxMsg {
            get {
                return ResourceManager.GetString("NoRecorderInVxMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Recording Groups Found.
        /// </summary>
        public static string NoRecordingGroupsFoundMessage {
            get {
                return ResourceManager.GetString("NoRecordingGroupsFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No triggers are selected.
        /// </summary>
        public static string NoRecordingTriggersWarningMessage {
            get {
                return ResourceManager.GetString("NoRecordingTriggersWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No reports found.
        /// </summary>
        public static string NoReportsFoundLabel {
            get {
                return ResourceManager.GetString("NoReportsFoundLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the pencil icon to access block response management..
        /// </summary>
        public static string NoResponseEditPencilClickLabel {
            get {
                return ResourceManager.GetString("NoResponseEditPencilClickLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No responses found.
        /// </summary>
        public static string NoResponsesFoundMessage {
            get {
                return ResourceManager.GetString("NoResponsesFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No rule schedules are selected.
        /// </summary>
        public static string NoRuleSchedulesWarningMessage {
            get {
                return ResourceManager.GetString("NoRuleSchedulesWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No rule selected.
        /// </summary>
        public static string NoRuleSelectedMessage {
            get {
                return ResourceManager.GetString("NoRuleSelectedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No rule schedule group is available.
        /// </summary>
        public static string NoScheduleGroupWarningMessage {
            get {
                return ResourceManager.GetString("NoScheduleGroupWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No schedules or triggers.
        /// </summary>
        public static string NoSchedulesOrTriggers {
            get {
                return ResourceManager.GetString("NoSchedulesOrTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No rule schedule is selected.
        /// </summary>
        public static string NoSchedulesWarningMessage {
            get {
                return ResourceManager.GetString("NoSchedulesWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No situations found.
        /// </summary>
        public static string NoSituationsMessage {
            get {
                return ResourceManager.GetString("NoSituationsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Added VxSite.
        /// </summary>
        public static string NotAddedVxSiteLabel {
            get {
                return ResourceManager.GetString("NotAddedVxSiteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No tags found.
        /// </summary>
        public static string NoTagsFoundLabel {
            get {
                return ResourceManager.GetString("NoTagsFoundLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N/A.
        /// </summary>
        public static string NotApplicable {
            get {
                return ResourceManager.GetString("NotApplicable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not assigned to monitors.
        /// </summary>
        public static string NotAssignedDataSourcesLabel {
            get {
                return ResourceManager.GetString("NotAssignedDataSourcesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your filter does not match this device.  This device will not be updated..
        /// </summary>
        public static string NotFoundDeviceInFilteredViewMessage {
            get {
                return ResourceManager.GetString("NotFoundDeviceInFilteredViewMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device not found.
        /// </summary>
        public static string NotFoundDeviceMessage {
            get {
                return ResourceManager.GetString("NotFoundDeviceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display notification banner in Collaborate.
        /// </summary>
        public static string NotificationBannerDescription {
            get {
                return ResourceManager.GetString("NotificationBannerDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notification Details.
        /// </summary>
        public static string NotificationDetailsLabel {
            get {
                return ResourceManager.GetString("NotificationDetailsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Notifications.
        /// </summary>
        public static string NotificationHeaderText {
            get {
                return ResourceManager.GetString("NotificationHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notification:.
        /// </summary>
        public static string NotificationLabel {
            get {
                return ResourceManager.GetString("NotificationLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No notifications appear in Collaborate..
        /// </summary>
        public static string NotificationNoneDescription {
            get {
                return ResourceManager.GetString("NotificationNoneDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notification Settings.
        /// </summary>
        public static string NotificationSettingsSectionTitle {
            get {
                return ResourceManager.GetString("NotificationSettingsSectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notification requires an acknowledgement.
        /// </summary>
        public static string NotificationTypeAcknowledgement {
            get {
                return ResourceManager.GetString("NotificationTypeAcknowledgement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notification includes a banner.
        /// </summary>
        public static string NotificationTypeBanner {
            get {
                return ResourceManager.GetString("NotificationTypeBanner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Banner with acknowledgement.
        /// </summary>
        public static string NotificationTypeBannerRequiringAcknowledgement {
            get {
                return ResourceManager.GetString("NotificationTypeBannerRequiringAcknowledgement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notification Type:.
        /// </summary>
        public static string NotificationTypeLabel {
            get {
                return ResourceManager.GetString("NotificationTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No notification is sent.
        /// </summary>
        public static string NotificationTypeNone {
            get {
                return ResourceManager.GetString("NotificationTypeNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notify Role:.
        /// </summary>
        public static string NotifyRoleLabel {
            get {
                return ResourceManager.GetString("NotifyRoleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No time restriction is selected. Would you like to continue and send alerts at all times?.
        /// </summary>
        public static string NoTimeRestrictionWarningMessage {
            get {
                return ResourceManager.GetString("NoTimeRestrictionWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No triggers.
        /// </summary>
        public static string NoTriggers {
            get {
                return ResourceManager.GetString("NoTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No user roles are selected.
        /// </summary>
        public static string NoUserRolesSelectedError {
            get {
                return ResourceManager.GetString("NoUserRolesSelectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NTP Server Addresses:.
        /// </summary>
        public static string NTPServerAddressLabel {
            get {
                return ResourceManager.GetString("NTPServerAddressLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cyclist.
        /// </summary>
        public static string ObjectCounterBicycleType {
            get {
                return ResourceManager.GetString("ObjectCounterBicycleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Counters cannot have duplicate in/out or left/right ports.
        /// </summary>
        public static string ObjectCounterCannotSaveInvalidCounters {
            get {
                return ResourceManager.GetString("ObjectCounterCannotSaveInvalidCounters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected counter?.
        /// </summary>
        public static string ObjectCounterDeleteCounterMessage {
            get {
                return ResourceManager.GetString("ObjectCounterDeleteCounterMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected counters?.
        /// </summary>
        public static string ObjectCounterDeleteCountersMessage {
            get {
                return ResourceManager.GetString("ObjectCounterDeleteCountersMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Selected Counters.
        /// </summary>
        public static string ObjectCounterDeleteCountersTitle {
            get {
                return ResourceManager.GetString("ObjectCounterDeleteCountersTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description:.
        /// </summary>
        public static string ObjectCounterDescriptionLabel {
            get {
                return ResourceManager.GetString("ObjectCounterDescriptionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group:.
        /// </summary>
        public static string ObjectCounterGroupLabel {
            get {
                return ResourceManager.GetString("ObjectCounterGroupLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editing the name, object type, description or group of multiple object counters at once is supported..
        /// </summary>
        public static string ObjectCounterMultSelectInfoLabel {
            get {
                return ResourceManager.GetString("ObjectCounterMultSelectInfoLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Counter.
        /// </summary>
        public static string ObjectCounterNewContextMenu {
            get {
                return ResourceManager.GetString("ObjectCounterNewContextMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Counter.
        /// </summary>
        public static string ObjectCounterNewCounterName {
            get {
                return ResourceManager.GetString("ObjectCounterNewCounterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object Type:.
        /// </summary>
        public static string ObjectCounterObjectType {
            get {
                return ResourceManager.GetString("ObjectCounterObjectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to People.
        /// </summary>
        public static string ObjectCounterPeopleLabel {
            get {
                return ResourceManager.GetString("ObjectCounterPeopleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person.
        /// </summary>
        public static string ObjectCounterPersonType {
            get {
                return ResourceManager.GetString("ObjectCounterPersonType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of step in or left to right normal.
        /// </summary>
        public static string ObjectCounterPluralLabel {
            get {
                return ResourceManager.GetString("ObjectCounterPluralLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Counters count the number of people/vehicles/bicycles that enter an area between two designated boundaries.
        /// </summary>
        public static string ObjectCounterSelectInfoLine1 {
            get {
                return ResourceManager.GetString("ObjectCounterSelectInfoLine1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can show or hide counters in Live View to display counts adjusted to compensate for the selected standard type..
        /// </summary>
        public static string ObjectCounterSelectInfoLine2 {
            get {
                return ResourceManager.GetString("ObjectCounterSelectInfoLine2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show counts in Live Video.
        /// </summary>
        public static string ObjectCounterShowCountersLabel {
            get {
                return ResourceManager.GetString("ObjectCounterShowCountersLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cyclists.
        /// </summary>
        public static string ObjectCounterShowCyclistsLabel {
            get {
                return ResourceManager.GetString("ObjectCounterShowCyclistsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to People.
        /// </summary>
        public static string ObjectCounterShowPeopleLabel {
            get {
                return ResourceManager.GetString("ObjectCounterShowPeopleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicles.
        /// </summary>
        public static string ObjectCounterShowVehiclesLabel {
            get {
                return ResourceManager.GetString("ObjectCounterShowVehiclesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of step out or right to left reverse.
        /// </summary>
        public static string ObjectCounterSingularLabel {
            get {
                return ResourceManager.GetString("ObjectCounterSingularLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Draw object counter direction with respect to the scene. Configure each field with a port that represents a real world boundary..
        /// </summary>
        public static string ObjectCounterUsageInformation {
            get {
                return ResourceManager.GetString("ObjectCounterUsageInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicles.
        /// </summary>
        public static string ObjectCounterVehiclesLabel {
            get {
                return ResourceManager.GetString("ObjectCounterVehiclesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle.
        /// </summary>
        public static string ObjectCounterVehicleType {
            get {
                return ResourceManager.GetString("ObjectCounterVehicleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string ObjectInZoneActiveLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneActiveLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cyclist.
        /// </summary>
        public static string ObjectInZoneBicycleType {
            get {
                return ResourceManager.GetString("ObjectInZoneBicycleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detection zones cannot have overlapping polygons.
        /// </summary>
        public static string ObjectInZoneCannotSaveInvalidPolygons {
            get {
                return ResourceManager.GetString("ObjectInZoneCannotSaveInvalidPolygons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contrast sensitivity:.
        /// </summary>
        public static string ObjectInZoneContrastSensitivityLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneContrastSensitivityLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string ObjectInZoneCustomResolutionType {
            get {
                return ResourceManager.GetString("ObjectInZoneCustomResolutionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected detection zone?.
        /// </summary>
        public static string ObjectInZoneDeleteZoneMessage {
            get {
                return ResourceManager.GetString("ObjectInZoneDeleteZoneMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected detection zones?.
        /// </summary>
        public static string ObjectInZoneDeleteZonesMessage {
            get {
                return ResourceManager.GetString("ObjectInZoneDeleteZonesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Detection Zones.
        /// </summary>
        public static string ObjectInZoneDeleteZonesTitle {
            get {
                return ResourceManager.GetString("ObjectInZoneDeleteZonesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description:.
        /// </summary>
        public static string ObjectInZoneDescriptionLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneDescriptionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group:.
        /// </summary>
        public static string ObjectInZoneGroupLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneGroupLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inactive.
        /// </summary>
        public static string ObjectInZoneInactiveLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneInactiveLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum width of objects:.
        /// </summary>
        public static string ObjectInZoneMaxWidthLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneMaxWidthLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editing the name, object type, max width, description and group of multiple detection zones at once is supported..
        /// </summary>
        public static string ObjectInZoneMultSelectInfoLabel {
            get {
                return ResourceManager.GetString("ObjectInZoneMultSelectInfoLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Detection Zone.
        /// </summary>
        public static string ObjectInZoneNewContextMenu {
            get {
                return ResourceManager.GetString("ObjectInZoneNewContextMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Detection Zone.
        /// </summary>
        public static string ObjectInZoneNewZoneName {
            get {
                return ResourceManager.GetString("ObjectInZoneNewZoneName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object Type:.
        /// </summary>
        public static string ObjectInZoneObjectType {
            get {
                return ResourceManager.GetString("ObjectInZoneObjectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person.
        /// </summary>
        public static string ObjectInZonePersonType {
            get {
                return ResourceManager.GetString("ObjectInZonePersonType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to pixels.
        /// </summary>
        public static string ObjectInZonePixelsLabel {
            get {
                return ResourceManager.GetString("ObjectInZonePixelsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of entry zone.
        /// </summary>
        public static string ObjectInZonePluralLabel {
            get {
                return ResourceManager.GetString("ObjectInZonePluralLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source stream resolution: {0}x{1}.
        /// </summary>
        public static string ObjectInZoneResolutionInfo {
            get {
                return ResourceManager.GetString("ObjectInZoneResolutionInfo", resourceCulture);
            }
        }
    }
}
