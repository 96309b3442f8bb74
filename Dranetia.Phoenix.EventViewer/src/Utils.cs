/*
 * Turns situation type strings of the form category/name, such as "admin/user_added", into display
 * text, and turns time strings read as UTC into formatted local or UTC text. GetSituationCategory
 * and GetSituationCategoryFriendlyName take the part before the first '/'.
 * GetSituationFriendlyName looks the whole string up in a fixed table and hands anything unlisted
 * to GetCustomSituationFriendlyName, which builds a title from the second and third parts.
 * UtcStringToDateTime does the parsing that both time-formatting methods rely on, and the class
 * keeps no state, so its methods can be called in any order.
 */
using System;
using System.Globalization;

namespace Dranetia.Phoenix.EventViewer
{
    /// <summary>
    /// Every method is static and depends only on its arguments, the current culture and the local
    /// time zone.
    /// </summary>
    static class Utils
    {
        /// <summary>
        /// Returns the raw category with its case unchanged: the first non-empty segment between
        /// '/' characters. "analytic/motion" gives "analytic", and so does "/analytic/motion",
        /// because the leading empty segment is dropped. A string with no '/' comes back whole, so
        /// "motion" gives "motion". Input that is empty or made only of slashes yields "Unknown".
        /// Null is not checked here, so the Split call throws a NullReferenceException on it, and
        /// callers must pass a non-null string.
        /// </summary>
        public static string GetSituationCategory(string situationType)
        {
            var result = string.Empty;

            // parse the category name out.
            var tokens = situationType.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
            // The array is empty when the input is "" or consists only of '/' characters, because
            // RemoveEmptyEntries discards every empty segment.
            if (tokens == null || tokens.Length == 0)
            {
                // The fallback is a literal, not a value taken from PhoenixStrings.
                result = "Unknown";
            }
            else
            {
                // Only the first segment is kept; the type name and any later segments are
                // ignored.
                result = tokens[0];
            }

            // When Split succeeds the result is never empty: it is either a non-empty segment or
            // "Unknown".
            return result;
        }

        /// <summary>
        /// Splits the same way as GetSituationCategory, but upper-cases the first character of the
        /// category, so "hardware/fan_failure" gives "Hardware". Underscores inside the category
        /// are left as they are, unlike in the custom-name builder further down. As in
        /// GetSituationCategory, a null argument is not checked and throws from Split.
        /// </summary>
        public static string GetSituationCategoryFriendlyName(string situationType)
        {
            var result = string.Empty;

            // parse the category name out.
            var tokens = situationType.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            if (tokens == null || tokens.Length == 0)
            {
                // Reached for "" or a string of only slashes, as in GetSituationCategory.
                result = "Unknown";
            }
            else
            {
                // capitalize the first letter of the category name
                result = tokens[0];
                // A one-character category is returned as it is, so "x/y" yields "x", not "X".
                // Longer categories have only their first character changed and the rest keeps its
                // case, so "aDMIN" becomes "ADMIN".
                if (result.Length > 1)
                {
                    // ToUpper without arguments uses the current culture, so the capital form of
                    // some letters can depend on the machine's language setting.
                    result = tokens[0][0].ToString().ToUpper() + result.Substring(1);
                }
            }

            // The result can still hold underscores and mixed case; for example, "custom_admin/x"
            // gives "Custom_admin".
            return result;

        }

        /// <summary>
        /// Maps a complete situation type to its display string with an exact, case-sensitive match
        /// on the whole text. "Admin/user_added", or a value with surrounding spaces, matches no
        /// case and falls through to the generic builder. Each listed type returns the
        /// PhoenixStrings property named after it. A null argument matches no case label and goes
        /// to the default branch, where GetCustomSituationFriendlyName returns an empty string for
        /// it.
        /// </summary>
        public static string GetSituationFriendlyName(string situationType)
        {
            // Case labels are distinct constants, so their order does not matter. A new type can
            // be added anywhere, but a duplicate label will not compile.
            switch (situationType)
            {
                // Administrative types cover additions, changes and removals of configuration
                // objects such as devices, drawings, users, roles and rules, plus backup, licence
                // and database events. Each label must equal the incoming type character for
                // character, lower case and underscores included.
                case "admin/cert_expired":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_CertificateExpired;

                case "admin/cert_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_CertificateModified;

                case "admin/clips_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_ClipsRemoved;

                case "admin/core_db_backup_failed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_CoreDbBackupFailed;

                case "admin/core_db_backup_halted":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_CoreDbBackupHalted;

                case "admin/core_db_backup_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_CoreDbBackupRemoved;

                case "admin/core_db_backup_restore":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_CoreDbBackupRestore;

                case "admin/core_db_backup_started":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_CoreDbBackupStarted;

                case "admin/core_db_backup_success":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_CoreDbBackupSuccess;

                case "admin/data_source_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DataSourceAdded;

                case "admin/data_source_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DataSourceModified;

                case "admin/data_source_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DataSourceRemoved;

                case "admin/data_source_commissioned":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DataSourceCommissioned;

                case "admin/data_source_decommissioned":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DataSourceDecommissioned;

                case "admin/data_storage_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DataStorageModified;

                case "admin/device_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DeviceAdded;

                case "admin/device_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DeviceModified;

                case "admin/device_rebooted":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DeviceRebooted;

                case "admin/device_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DeviceRemoved;

                case "admin/device_reset":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DeviceReset;

                case "admin/device_commissioned":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DeviceCommissioned;

                case "admin/device_decommissioned":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DeviceDecommissioned;

                case "admin/device_assigned":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DeviceAssigned;

                case "admin/device_unassigned":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DeviceUnassigned;

                case "admin/drawing_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DrawingAdded;

                case "admin/drawing_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DrawingModified;

                case "admin/drawing_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DrawingRemoved;

                case "admin/drawing_image_retrieved":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DrawingImageRetrieved;

                case "admin/drawing_image_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DrawingImageModified;

                case "admin/drawing_image_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DrawingImageRemoved;

                case "admin/drawing_marker_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DrawingMarkerAdded;

                case "admin/drawing_marker_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DrawingMarkerModified;

                case "admin/drawing_marker_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_DrawingMarkerRemoved;

                case "admin/export_path_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_Export_Path_Modified;

                case "admin/license_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_LicenseAdded;

                case "admin/license_expired":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_LicenseExpired;

                case "admin/license_failure":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_LicenseFailure;

                case "admin/log_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_Log_Added;

                case "admin/log_downloaded":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_Log_Downloaded;

                case "admin/log_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_Log_Removed;

                case "admin/member_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MemberAdded;

                case "admin/member_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MemberModified;

                case "admin/member_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MemberRemoved;

                case "admin/monitor_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MonitorAdded;

                case "admin/monitor_cell_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MonitorCellModified;

                case "admin/monitor_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MonitorModified;

                case "admin/monitor_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MonitorRemoved;

                case "admin/monitorwall_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MonitorwallAdded;

                case "admin/monitorwall_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MonitorwallModified;

                case "admin/monitorwall_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_MonitorwallRemoved;

                case "admin/new_export_keys":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_NewExportKeys;

                case "admin/notification_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_NotificationAdded;

                case "admin/notification_added_role":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_NotificationAddedRole;

                case "admin/notification_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_NotificationRemoved;

                case "admin/notification_removed_role":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_NotificationRemovedRole;

                case "admin/password_update_success":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_PasswordUpdateSuccess;

                case "admin/password_update_failure":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_PasswordUpdateFailure;

                case "admin/privilege_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_PrivilegeAdded;

                case "admin/privilege_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_PrivilegeModified;

                case "admin/privilege_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_PrivilegeRemoved;

                case "admin/ptz_preset_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_PtzPresetAdded;

                case "admin/ptz_preset_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_PtzPresetRemoved;

                case "admin/role_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_RoleAdded;

                case "admin/role_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_RoleModified;

                case "admin/role_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_RoleRemoved;

                case "admin/rule_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_RuleAdded;

                case "admin/rule_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_RuleModified;

                case "admin/rule_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_RuleRemoved;

                case "admin/schedule_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_ScheduleAdded;

                case "admin/schedule_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_ScheduleModified;

                case "admin/schedule_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_ScheduleRemoved;

                case "admin/situation_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_SituationAdded;

                case "admin/situation_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_SituationModified;

                case "admin/situation_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_SituationRemoved;

                case "admin/situation_notification_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_SituationNotificationAdded;

                case "admin/situation_notification_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_SituationNotificationRemoved;

                case "admin/ssh_enabled":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_SshEnabled;

                case "admin/ssh_disabled":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_SshDisabled;

                case "admin/timetable_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_TimetableAdded;

                case "admin/timetable_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_TimetableModified;

                case "admin/timetable_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_TimetableRemoved;

                case "admin/user_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_UserAdded;

                case "admin/user_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_UserRemoved;

                case "admin/user_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_UserModified;

                case "admin/user_new_password":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_UserNewPassword;

                case "admin/user_role_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_UserRoleAdded;

                case "admin/user_role_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_UserRoleRemoved;

                case "admin/vxs_db_rebuild":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_VxsDbRebuild;

                case "admin/vxs_db_recover":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_VxsDbRecover;

                case "admin/vxs_db_restore":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_VxsDbRestore;

                case "admin/vxs_reconfigured":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Admin_VxsReconfigured;

                // Analytic types come in pairs: a detection and its "no_" counterpart, each mapped
                // to its own property. If a counterpart were not listed, it would still show, but
                // through the generic builder; for example, "analytic/no_motion" would become "No
                // Motion".
                case "analytic/abandoned_object":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_AbandonedObject;

                case "analytic/no_abandoned_object":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_NoAbandonedObject;

                case "analytic/adaptive_motion":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_AdaptiveMotion;

                case "analytic/no_adaptive_motion":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_NoAdaptiveMotion;

                case "analytic/directional_motion":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_DirectionalMotion;

                case "analytic/no_directional_motion":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_NoDirectionalMotion;

                case "analytic/loitering":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_Loitering;

                case "analytic/no_loitering":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_NoLoitering;

                case "analytic/motion":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_Motion;

                case "analytic/no_motion":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_NoMotion;

                case "analytic/object_count":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_ObjectCount;

                case "analytic/no_object_count":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_NoObjectCount;

                case "analytic/object_removal":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_ObjectRemoval;

                case "analytic/no_object_removal":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_NoObjectRemoval;

                case "analytic/sabotage":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_Sabotage;

                case "analytic/no_sabotage":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_NoSabotage;

                case "analytic/stopped_vehicle":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_StoppedVehicle;

                case "analytic/no_stopped_vehicle":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Analytic_NoStoppedVehicle;

                // Client types cover logon, logoff, snooze and actions on saved views, tabs and
                // workspaces. Without these labels, "client/tab_added" would fall back to the
                // generic text "Tab Added".
                case "client/logon":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Logon;

                case "client/logoff":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Logoff;

                case "client/saved_view_sent":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Saved_View_Sent;

                case "client/saved_view_received":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Saved_View_Received;

                case "client/saved_view_accepted":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Saved_View_Accepted;

                case "client/snooze":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Snooze;

                case "client/tab_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Tab_Added;

                case "client/tab_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Tab_Modified;

                case "client/tab_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Tab_Removed;

                case "client/workspace_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Workspace_Added;

                case "client/workspace_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Workspace_Modified;

                case "client/workspace_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Client_Workspace_Removed;

                // Hardware types. A value with an extra segment, such as "hardware/fan_failure/2",
                // matches no label here and goes to the generic builder, which produces "Fan
                // Failure: 2".
                case "hardware/cpu_load":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_CpuLoad;

                case "hardware/disk_failure":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_DiskFailure;

                case "hardware/fan_failure":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_FanFailure;

                case "hardware/input_loss":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_InputLoss;

                case "hardware/input_restored":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_InputRestored;

                case "hardware/link_speed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_LinkSpeed;

                case "hardware/memory_load":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_MemoryLoad;

                case "hardware/packet_loss":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_PacketLoss;

                case "hardware/network_volume_full":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_NetworkVolumeFull;

                case "hardware/network_volume_offine":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_NetworkVolumeOffine;

                case "hardware/network_volume_online":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_NetworkVolumeOnline;

                case "hardware/ps_failure":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_PsFailure;

                case "hardware/temperature":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_Temperature;

                case "hardware/ups_low":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_UpsLow;

                case "hardware/volume_full":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_VolumeFull;

                case "hardware/volume_offline":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_VolumeOffine;

                case "hardware/volume_online":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_Hardware_VolumeOnline;

                // System types cover runtime events such as alarms, device and stream status,
                // exports, bookmarks, tags, scripts and PTZ actions.
                case "system/alarm_active":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_AlarmActive;

                case "system/alarm_inactive":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_AlarmInactive;

                case "system/authentication_failure":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_AuthenticationFailure;

                case "system/authorization_failure":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_AuthorizationFailure;

                case "system/bookmark_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_BookmarkAdded;

                case "system/bookmark_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_BookmarkModified;

                case "system/bookmark_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_BookmarkRemoved;

                case "system/bookmark_lock_enabled":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_BookmarkLockEnabled;

                case "system/bookmark_lock_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_BookmarkLockModified;

                case "system/bookmark_lock_disabled":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_BookmarkLockDisabled;

                case "system/client_push":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ClientPush;

                case "system/client_push_ack":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ClientPushAck;

                case "system/clip_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ClipAdded;

                case "system/clip_failed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ClipFailed;

                case "system/data_source_offline":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_Data_Source_Offline;

                case "system/data_source_online":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_Data_Source_Online;

                case "system/device_offline":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_DeviceOffline;

                case "system/device_online":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_DeviceOnline;

                case "system/device_status_initialized":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_DeviceStatusInitalized;

                case "system/device_status_unauthenticated":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_DeviceStatusUnauthenticated;

                case "system/export_deleted":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ExportDeleted;

                case "system/export_downloaded":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ExportDownloaded;

                case "system/export_failure":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ExportFailure;

                case "system/export_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ExportModified;

                case "system/export_restored":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ExportRestored;

                case "system/export_started":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ExportStarted;

                case "system/export_success":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ExportSuccess;

                case "system/export_trashed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ExportTrashed;

                case "system/failover_completed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_FailoverCompleted;

                case "system/failover_started":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_FailoverStarted;

                case "system/fault":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_Fault;

                case "system/manual_recording_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ManualRecordingAdded;

                case "system/manual_recording_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ManualRecordingRemoved;

                case "system/member_offline":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_MemberOffline;

                case "system/member_online":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_MemberOnline;

                case "system/ptz_ops":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_PtzOps;

                case "system/ptz_lock":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_PtzLock;

                case "system/ptz_unlock":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_PtzUnlock;

                case "system/ptz_pattern_triggered":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_PtzPatternTriggered;

                case "system/ptz_preset_triggered":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_PtzPresetTriggered;

                case "system/qlog_downloaded":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_QLogDownloaded;

                case "system/qreport_downloaded":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_QReportDownloaded;

                case "system/recording_failure_bandwidth":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_RecordingFailureBandwidth;

                case "system/relay_active":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_RelayActive;

                case "system/relay_inactive":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_RelayInactive;

                case "system/retention_low":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_RetentionLow;

                case "system/script_failure":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ScriptFailure;

                case "system/script_started":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ScriptStarted;

                case "system/script_success":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_ScriptSuccess;

                case "system/stream_loss":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_StreamLoss;

                case "system/stream_restored":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_StreamRestored;

                case "system/stream_view_started":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_StreamViewStarted;

                case "system/stream_view_stopped":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_StreamViewStopped;

                case "system/stream_view_denied":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_StreamViewDenied;

                case "system/stream_view_timeout":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_StreamViewTimeout;

                case "system/tag_added":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_TagAdded;

                case "system/tag_linked":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_TagLinked;

                case "system/tag_merged":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_TagMerged;

                case "system/tag_modified":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_TagModified;

                case "system/tag_removed":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_TagRemoved;

                case "system/tag_unlinked":
                    return Phoenix.Common.Resources.PhoenixStrings.SituationType_System_TagUnlinked;

                // Anything not listed, including other categories and types with extra segments,
                // is turned into text built from its own segments rather than from a
                // PhoenixStrings property.
                default:
                    return GetCustomSituationFriendlyName(situationType);
            }
        }

        /// <summary>
        /// Builds a title from the second '/'-separated segment and, if present, the third; the
        /// category in the first segment never appears in the output. Null, empty or
        /// whitespace-only input returns an empty string. Non-blank input with fewer than two
        /// segments returns "Unknown", and segments after the third are ignored. For example,
        /// "custom/door_forced" gives "Door Forced", and "custom/door/forced_open" gives "Door:
        /// Forced Open".
        /// </summary>
        public static string GetCustomSituationFriendlyName(string situationType)
        {
            // Stays empty only on the blank-input path; every other path overwrites it.
            var result = string.Empty;

            // This check runs before any Split call, so null never reaches the code below.
            if (string.IsNullOrWhiteSpace(situationType))
            {
                // Blank input returns "" here, while non-blank input without a name segment
                // returns "Unknown", so callers can tell the two cases apart.
                return result;
            }

            // split the tokens at the underscore character
            Func<string, string> makeToken = (str) =>
            {
                // makeToken turns one segment into title-style words. It splits on '_' and drops
                // empty pieces, upper-cases the first character of each piece longer than one
                // character, and joins the pieces with single spaces. Repeated, leading or
                // trailing underscores therefore collapse, so "door__forced_" gives "Door Forced".
                var token = string.Empty;
                var words = str.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                // With several words, each is handled on its own and the original order is kept.
                if (words.Length > 1)
                {
                    foreach(var s in words)
                    {
                        if (s.Length > 1)
                        {
                            // Only the first character changes, so "dOOR" becomes "DOOR". Every
                            // word, the last included, is followed by one space, which the Trim
                            // before returning removes.
                            token += s[0].ToString().ToUpper() + s.Substring(1) + " ";
                        }
                        else
                        {
                            // Single-character words are appended unchanged, so "zone_a" gives
                            // "Zone a", and "a_b_alarm" gives "a b Alarm".
                            token += s + " ";
                        }
                    }
                }
                else
                {
                    // cap the first letter of this string and return it
                    var localStr = words[0];
                    // Same one-character rule as in the loop: "x" stays "x", while "motion"
                    // becomes "Motion".
                    if (localStr.Length > 1)
                    {
                        token += localStr[0].ToString().ToUpper() + localStr.Substring(1) + " ";
                    }
                    else
                    {
                        token += localStr + " ";
                    }
                }

                // Trim removes the space appended after the last word, along with any whitespace
                // at the ends of the segment itself. A segment that starts with a space is not
                // capitalised, because its first character is the space, so " door" gives "door".
                return token.Trim();
            };

            // all situation types should have a minimum of 2 tokens.
            var tokens = situationType.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // RemoveEmptyEntries makes doubled or leading slashes harmless: "custom//door" has two
            // segments, not three. With a single segment there is no name to show.
            if (tokens.Length < 2)
            {
                // Reached for text such as "custom" or "custom/", since the trailing slash yields
                // no second segment.
                result = "Unknown";
            }
            else if (tokens.Length == 2)
            {
                // The category segment is dropped, so "a/door_forced" and "b/door_forced" give the
                // same text.
                result = makeToken(tokens[1]);
            }
            else
            {
                // The second and third segments are joined with a colon and a space; tokens[3] and
                // later never appear, so "custom/door/open/east" gives "Door: Open".
                result = string.Format("{0}: {1}", makeToken(tokens[1]), makeToken(tokens[2]));
            }

            return result;
        }

        /// <summary>
        /// Parses text as a date and time, treats a value with no zone information as UTC, and
        /// returns whether parsing succeeded. Because AssumeUniversal is given without
        /// AdjustToUniversal, a successful result is converted to the machine's local time and has
        /// DateTimeKind.Local. A value carrying its own offset, or a trailing "Z", is converted
        /// from that offset instead. On failure, DateTime.TryParse sets the out value to
        /// DateTime.MinValue and the method returns false.
        /// </summary>
        public static bool UtcStringToDateTime(string utcString, out DateTime dateTime)
        {
            dateTime = DateTime.Now;
            // Parsing uses the current culture, so the order of day and month in a numeric date
            // depends on the machine's regional settings. The three whitespace flags accept extra
            // spaces before, inside and after the text.
            return DateTime.TryParse(
                utcString,
                CultureInfo.CurrentCulture, 
                DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeUniversal,
                out dateTime);
        }

        /// <summary>
        /// Formats a UTC time string as local time. Null input and unparsable text both produce the
        /// literal "invalid time value", so callers always receive a string and must compare
        /// against that text to detect failure. A null timeFormat, the default, gives DateTime's
        /// general format for the current culture. For example, "12:00" with no offset, on a
        /// machine at UTC+2, is parsed as 12:00 UTC and shown as 14:00.
        /// </summary>
        public static string UtcStringToLocalTimeString(string timeString, string timeFormat = null)
        {
            var result = "invalid time value";
            DateTime dateTime;
            // The && short-circuits, so the parser is never called with null.
            if ((timeString != null) && UtcStringToDateTime(timeString, out dateTime))
            {
                // The parsed value already has Kind Local, so ToLocalTime leaves it unchanged; the
                // conversion from UTC happened during parsing.
                result = dateTime.ToLocalTime().ToString(timeFormat);
            }

            return result;
        }

        /// <summary>
        /// Works like UtcStringToLocalTimeString but shows the time in UTC, with the same "invalid
        /// time value" result for null or unparsable input. "12:00" with no offset is shown as
        /// 12:00 whatever the machine's zone, and "12:00+02:00" is shown as 10:00. A null
        /// timeFormat is still accepted and gives the general format.
        /// </summary>
        public static string UtcStringToUtcFormattedString(string timeString, string timeFormat)
        {
            var result = "invalid time value";
            DateTime dateTime;
            if ((timeString != null) && UtcStringToDateTime(timeString, out dateTime))
            {
                // ToUniversalTime converts back from the local value produced by parsing; calling
                // ToString on the parsed value directly would show local time instead.
                result = dateTime.ToUniversalTime().ToString(timeFormat);
            }

            return result;
        }
    }
}
