namespace Dranetia.Phoenix.DrareDor.Resources {
    public partial class DrareDorStrings {
        
        public static string UseRecorderDefaultLabel {
            get {
                return ResourceManager.GetString("UseRecorderDefaultLabel", resourceCulture);
            }
        }
        
        public static string UserFilterTextBoxTooltip {
            get {
                return ResourceManager.GetString("UserFilterTextBoxTooltip", resourceCulture);
            }
        }
        
        public static string UserManagement {
            get {
                return ResourceManager.GetString("UserManagement", resourceCulture);
            }
        }
        
        public static string UserNameLabel {
            get {
                return ResourceManager.GetString("UserNameLabel", resourceCulture);
            }
        }
        
        public static string UserNameOptionalLabel {
            get {
                return ResourceManager.GetString("UserNameOptionalLabel", resourceCulture);
            }
        }
        
        public static string UserNavigatorTooltip {
            get {
                return ResourceManager.GetString("UserNavigatorTooltip", resourceCulture);
            }
        }
        
        public static string UserRolesLoadFailedMessgae {
            get {
                return ResourceManager.GetString("UserRolesLoadFailedMessgae", resourceCulture);
            }
        }
        
        public static string UserRolesLoadFailedTitle {
            get {
                return ResourceManager.GetString("UserRolesLoadFailedTitle", resourceCulture);
            }
        }
        
        public static string UserRolesToNotifyLabel {
            get {
                return ResourceManager.GetString("UserRolesToNotifyLabel", resourceCulture);
            }
        }
        
        public static string UserTabDetailNotes {
            get {
                return ResourceManager.GetString("UserTabDetailNotes", resourceCulture);
            }
        }
        
        public static string UserTabDetailPhone {
            get {
                return ResourceManager.GetString("UserTabDetailPhone", resourceCulture);
            }
        }
        
        public static string UserTabDetailsAllowUserAs {
            get {
                return ResourceManager.GetString("UserTabDetailsAllowUserAs", resourceCulture);
            }
        }
        
        public static string UserTabDetailsEmailAddress {
            get {
                return ResourceManager.GetString("UserTabDetailsEmailAddress", resourceCulture);
            }
        }
        
        public static string UserTabDetailsFirstName {
            get {
                return ResourceManager.GetString("UserTabDetailsFirstName", resourceCulture);
            }
        }
        
        public static string UserTabDetailsLastName {
            get {
                return ResourceManager.GetString("UserTabDetailsLastName", resourceCulture);
            }
        }
        
        public static string UserTabDetailsRole {
            get {
                return ResourceManager.GetString("UserTabDetailsRole", resourceCulture);
            }
        }
        
        public static string UserTabDetailsUserName {
            get {
                return ResourceManager.GetString("UserTabDetailsUserName", resourceCulture);
            }
        }
        
        public static string UserTabDetailUserId {
            get {
                return ResourceManager.GetString("UserTabDetailUserId", resourceCulture);
            }
        }
        
        public static string UserTabMainHeader {
            get {
                return ResourceManager.GetString("UserTabMainHeader", resourceCulture);
            }
        }
        
        public static string UserTabSubHeaderRole {
            get {
                return ResourceManager.GetString("UserTabSubHeaderRole", resourceCulture);
            }
        }
        
        public static string UserTabSubHeaderUser {
            get {
                return ResourceManager.GetString("UserTabSubHeaderUser", resourceCulture);
            }
        }
        
        public static string UserUpdateFailedDialogTitle {
            get {
                return ResourceManager.GetString("UserUpdateFailedDialogTitle", resourceCulture);
            }
        }
        
        public static string Usr_Accounts {
            get {
                return ResourceManager.GetString("Usr_Accounts", resourceCulture);
            }
        }
        
        public static string Usr_Accounts_Aggregator {
            get {
                return ResourceManager.GetString("Usr_Accounts_Aggregator", resourceCulture);
            }
        }
        
        public static string Usr_Accounts_Assignroles {
            get {
                return ResourceManager.GetString("Usr_Accounts_Assignroles", resourceCulture);
            }
        }
        
        public static string Usr_Resetpw {
            get {
                return ResourceManager.GetString("Usr_Resetpw", resourceCulture);
            }
        }
        
        public static string Usr_Roles {
            get {
                return ResourceManager.GetString("Usr_Roles", resourceCulture);
            }
        }
        
        public static string VendorLabel {
            get {
                return ResourceManager.GetString("VendorLabel", resourceCulture);
            }
        }
        
        public static string VideoXpertAuthenticationLabel {
            get {
                return ResourceManager.GetString("VideoXpertAuthenticationLabel", resourceCulture);
            }
        }
        
        public static string VideoXpertFailedDialogTitle {
            get {
                return ResourceManager.GetString("VideoXpertFailedDialogTitle", resourceCulture);
            }
        }
        
        public static string VideoXpertSystemDnToolTip {
            get {
                return ResourceManager.GetString("VideoXpertSystemDnToolTip", resourceCulture);
            }
        }
        
        public static string ViewerLabel {
            get {
                return ResourceManager.GetString("ViewerLabel", resourceCulture);
            }
        }
        
        public static string ViewLabel {
            get {
                return ResourceManager.GetString("ViewLabel", resourceCulture);
            }
        }
        
        public static string ViewScheduleForRecordingGroupTooltip {
            get {
                return ResourceManager.GetString("ViewScheduleForRecordingGroupTooltip", resourceCulture);
            }
        }
        
        public static string ViewScheduleForRuleTooltip {
            get {
                return ResourceManager.GetString("ViewScheduleForRuleTooltip", resourceCulture);
            }
        }
        
        public static string VisibilityOptionTitle {
            get {
                return ResourceManager.GetString("VisibilityOptionTitle", resourceCulture);
            }
        }
        
        public static string VxBackupsBackupInProgress {
            get {
                return ResourceManager.GetString("VxBackupsBackupInProgress", resourceCulture);
            }
        }
        
        public static string VxBackupsBackupInProgressSince {
            get {
                return ResourceManager.GetString("VxBackupsBackupInProgressSince", resourceCulture);
            }
        }
        
        public static string VxBackupsCurrentBackupStateLoadingMessage {
            get {
                return ResourceManager.GetString("VxBackupsCurrentBackupStateLoadingMessage", resourceCulture);
            }
        }
        
        public static string VxBackupsDescriptionLabel {
            get {
                return ResourceManager.GetString("VxBackupsDescriptionLabel", resourceCulture);
            }
        }
        
        public static string VxBackupsInProgressMessage {
            get {
                return ResourceManager.GetString("VxBackupsInProgressMessage", resourceCulture);
            }
        }
        
        public static string VxBackupsLocationValidationError {
            get {
                return ResourceManager.GetString("VxBackupsLocationValidationError", resourceCulture);
            }
        }
        
        public static string VxBackupsLocationValidationTitleFailure {
            get {
                return ResourceManager.GetString("VxBackupsLocationValidationTitleFailure", resourceCulture);
            }
        }
        
        public static string VxBackupsLocationValidationTitleSuccess {
            get {
                return ResourceManager.GetString("VxBackupsLocationValidationTitleSuccess", resourceCulture);
            }
        }
        
        public static string VxBackupsMostRecentBackup {
            get {
                return ResourceManager.GetString("VxBackupsMostRecentBackup", resourceCulture);
            }
        }
        
        public static string VxBackupsMostRecentBackupAt {
            get {
                return ResourceManager.GetString("VxBackupsMostRecentBackupAt", resourceCulture);
            }
        }
        
        public static string VxBackupsNoBackupsWarning {
            get {
                return ResourceManager.GetString("VxBackupsNoBackupsWarning", resourceCulture);
            }
        }
        
        public static string VxBackupsTitleLabel {
            get {
                return ResourceManager.GetString("VxBackupsTitleLabel", resourceCulture);
            }
        }
        
        public static string VxConfigServerPortChangeMessage {
            get {
                return ResourceManager.GetString("VxConfigServerPortChangeMessage", resourceCulture);
            }
        }
        
        public static string VxCoreFailedAddErrorMessage {
            get {
                return ResourceManager.GetString("VxCoreFailedAddErrorMessage", resourceCulture);
            }
        }
        
        public static string VxCoreFailedConnectionErrorMessage {
            get {
                return ResourceManager.GetString("VxCoreFailedConnectionErrorMessage", resourceCulture);
            }
        }
        
        public static string VxCoreFailedDeleteErrorMessage {
            get {
                return ResourceManager.GetString("VxCoreFailedDeleteErrorMessage", resourceCulture);
            }
        }
        
        public static string VxCoreHostLabel {
            get {
                return ResourceManager.GetString("VxCoreHostLabel", resourceCulture);
            }
        }
        
        public static string VxCoreVIPLabel {
            get {
                return ResourceManager.GetString("VxCoreVIPLabel", resourceCulture);
            }
        }
        
        public static string VxDefaultPortLabel {
            get {
                return ResourceManager.GetString("VxDefaultPortLabel", resourceCulture);
            }
        }
        
        public static string VxFeatureLicenseExpirationTooltip {
            get {
                return ResourceManager.GetString("VxFeatureLicenseExpirationTooltip", resourceCulture);
            }
        }
        
        public static string VxLicenseExpirationTooltip {
            get {
                return ResourceManager.GetString("VxLicenseExpirationTooltip", resourceCulture);
            }
        }
        
        public static string VxMapsImportLabel {
            get {
                return ResourceManager.GetString("VxMapsImportLabel", resourceCulture);
            }
        }
        
        public static string VxMediaGatewayAddressLabel {
            get {
                return ResourceManager.GetString("VxMediaGatewayAddressLabel", resourceCulture);
            }
        }
        
        public static string VxMediaGatewayAddressTooltip {
            get {
                return ResourceManager.GetString("VxMediaGatewayAddressTooltip", resourceCulture);
            }
        }
        
        public static string VxMediaGatewayConnectLabel {
            get {
                return ResourceManager.GetString("VxMediaGatewayConnectLabel", resourceCulture);
            }
        }
        
        public static string VxMediaGatewayVIPLabel {
            get {
                return ResourceManager.GetString("VxMediaGatewayVIPLabel", resourceCulture);
            }
        }
        
        public static string VxMonitorWallDeleteFailedErrorMessage {
            get {
                return ResourceManager.GetString("VxMonitorWallDeleteFailedErrorMessage", resourceCulture);
            }
        }
        
        public static string VxMonitorWallsLoadFailedErrorMessage {
            get {
                return ResourceManager.GetString("VxMonitorWallsLoadFailedErrorMessage", resourceCulture);
            }
        }
        
        public static string VxRuleAddFailedErrorMessage {
            get {
                return ResourceManager.GetString("VxRuleAddFailedErrorMessage", resourceCulture);
            }
        }
        
        public static string VxRuleDeleteFailedErrorMessage {
            get {
                return ResourceManager.GetString("VxRuleDeleteFailedErrorMessage", resourceCulture);
            }
        }
        
        public static string VxRuleDuplicateMessage {
            get {
                return ResourceManager.GetString("VxRuleDuplicateMessage", resourceCulture);
            }
        }
        
        public static string VxRuleNewAddedMessage {
            get {
                return ResourceManager.GetString("VxRuleNewAddedMessage", resourceCulture);
            }
        }
        
        public static string VxRulesLoadFailedErrorMessage {
            get {
                return ResourceManager.GetString("VxRulesLoadFailedErrorMessage", resourceCulture);
            }
        }
        
        public static string VxRuleUpdatedMessage {
            get {
                return ResourceManager.GetString("VxRuleUpdatedMessage", resourceCulture);
            }
        }
        
        public static string VxRuleUpdateFailedMessage {
            get {
                return ResourceManager.GetString("VxRuleUpdateFailedMessage", resourceCulture);
            }
        }
        
        public static string VxServerConfigurationLabel {
            get {
                return ResourceManager.GetString("VxServerConfigurationLabel", resourceCulture);
            }
        }
        
        public static string VxSiteConnectionDialogTitle {
            get {
                return ResourceManager.GetString("VxSiteConnectionDialogTitle", resourceCulture);
            }
        }
        
        public static string VxSiteConnectionMessage {
            get {
                return ResourceManager.GetString("VxSiteConnectionMessage", resourceCulture);
            }
        }
        
        public static string VxSiteDuplicateMessage {
            get {
                return ResourceManager.GetString("VxSiteDuplicateMessage", resourceCulture);
            }
        }
        
        public static string VxSiteFailedAccessErrorMessage {
            get {
                return ResourceManager.GetString("VxSiteFailedAccessErrorMessage", resourceCulture);
            }
        }
        
        public static string VXSiteListLabel {
            get {
                return ResourceManager.GetString("VXSiteListLabel", resourceCulture);
            }
        }
        
        public static string VxSiteNewAddedMessage {
            get {
                return ResourceManager.GetString("VxSiteNewAddedMessage", resourceCulture);
            }
        }
        
        public static string VxSiteUpdatedMessage {
            get {
                return ResourceManager.GetString("VxSiteUpdatedMessage", resourceCulture);
            }
        }
        
        public static string VxSiteUpdateFailedMessage {
            get {
                return ResourceManager.GetString("VxSiteUpdateFailedMessage", resourceCulture);
            }
        }
        
        public static string VxStorageServerLabel {
            get {
                return ResourceManager.GetString("VxStorageServerLabel", resourceCulture);
            }
        }
        
        public static string VxSystemConfigurationLabel {
            get {
                return ResourceManager.GetString("VxSystemConfigurationLabel", resourceCulture);
            }
        }
        
        public static string VxSystemLabel {
            get {
                return ResourceManager.GetString("VxSystemLabel", resourceCulture);
            }
        }
        
        public static string VxSystemNameLabel {
            get {
                return ResourceManager.GetString("VxSystemNameLabel", resourceCulture);
            }
        }
        
        public static string VxSystemNotAvailable {
            get {
                return ResourceManager.GetString("VxSystemNotAvailable", resourceCulture);
            }
        }
        
        public static string VxSystemToolTip {
            get {
                return ResourceManager.GetString("VxSystemToolTip", resourceCulture);
            }
        }
        
        public static string VxToolboxDriverAssignmentWarning {
            get {
                return ResourceManager.GetString("VxToolboxDriverAssignmentWarning", resourceCulture);
            }
        }
        
        public static string VxToolboxTitle {
            get {
                return ResourceManager.GetString("VxToolboxTitle", resourceCulture);
            }
        }
        
        public static string VxUserDuplicateMessage {
            get {
                return ResourceManager.GetString("VxUserDuplicateMessage", resourceCulture);
            }
        }
        
        public static string VxUserFailedAddErrorMessage {
            get {
                return ResourceManager.GetString("VxUserFailedAddErrorMessage", resourceCulture);
            }
        }
        
        public static string VxUserFailedDeleteErrorMessage {
            get {
                return ResourceManager.GetString("VxUserFailedDeleteErrorMessage", resourceCulture);
            }
        }
        
        public static string VxUserNewAddedMessage {
            get {
                return ResourceManager.GetString("VxUserNewAddedMessage", resourceCulture);
            }
        }
        
        public static string VxUserPasswordChangeFailed {
            get {
                return ResourceManager.GetString("VxUserPasswordChangeFailed", resourceCulture);
            }
        }
        
        public static string VxUserRoleUpdationFailed {
            get {
                return ResourceManager.GetString("VxUserRoleUpdationFailed", resourceCulture);
            }
        }
        
        public static string VxUserUpdatedMessage {
            get {
                return ResourceManager.GetString("VxUserUpdatedMessage", resourceCulture);
            }
        }
        
        public static string VxUserUpdateFailedMessage {
            get {
                return ResourceManager.GetString("VxUserUpdateFailedMessage", resourceCulture);
            }
        }
        
        public static string WebViewButtonToolTip {
            get {
                return ResourceManager.GetString("WebViewButtonToolTip", resourceCulture);
            }
        }
        
        public static string WhatToActivateLabel {
            get {
                return ResourceManager.GetString("WhatToActivateLabel", resourceCulture);
            }
        }
        
        public static string WhatToRecordPanelHeader {
            get {
                return ResourceManager.GetString("WhatToRecordPanelHeader", resourceCulture);
            }
        }
        
        public static string WhenToRecordPanelHeader {
            get {
                return ResourceManager.GetString("WhenToRecordPanelHeader", resourceCulture);
            }
        }
        
        public static string WithAccessToLabel {
            get {
                return ResourceManager.GetString("WithAccessToLabel", resourceCulture);
            }
        }
        
        public static string WithinLimitedDateRangeCheckBox {
            get {
                return ResourceManager.GetString("WithinLimitedDateRangeCheckBox", resourceCulture);
            }
        }
        
        public static string WorkstationAccountConfirmationWindowTitle {
            get {
                return ResourceManager.GetString("WorkstationAccountConfirmationWindowTitle", resourceCulture);
            }
        }
        
        public static string WorkstationAccountCreationError {
            get {
                return ResourceManager.GetString("WorkstationAccountCreationError", resourceCulture);
            }
        }
        
        public static string WorkstationAccountCreationErrorTitle {
            get {
                return ResourceManager.GetString("WorkstationAccountCreationErrorTitle", resourceCulture);
            }
        }
        
        public static string WorkstationAccountCreationWindowTitle {
            get {
                return ResourceManager.GetString("WorkstationAccountCreationWindowTitle", resourceCulture);
            }
        }
        
        public static string YesLabel {
            get {
                return ResourceManager.GetString("YesLabel", resourceCulture);
            }
        }
    }
}
