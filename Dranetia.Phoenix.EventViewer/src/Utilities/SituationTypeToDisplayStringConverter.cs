/*
 * Maps a raw situation type key, written as a domain and a lowercase underscore-separated name
 * joined by '/', to the text shown in the situation type dropdown. Convert is a static lookup with
 * no state. A switch over exact keys returns a prebuilt PhoenixStrings value. Any key not listed
 * falls through to SerSituation.GetSitName, which builds a title from the key itself, or "Unknown"
 * when the key has no domain part. No instance or setup is needed before calling it.
 */
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.EventViewer.Utilities
{
    /// <summary>
    /// Class which handles the conversion between situation types and the string displayed in the situation type dropdown menu
    /// </summary>
    public class SituationTypeToDisplayStringConverter
    {
        #region Public Members

        /// <summary>
        /// Convert a situation type static string to a display string
        /// </summary>
        /// <param name="situationType">The situation type static string</param>
        /// <returns>The string to display in the situation type dropdown menu</returns>
        public static string Convert(string situationType)
        {
            // The switch compares strings exactly, including case. A key such as
            // "Admin/Device_Added", or one with surrounding spaces, matches no case and takes the
            // default branch. A null situationType also reaches the default branch, where
            // GetSitName calls Split on it and throws a NullReferenceException, so callers must
            // pass a non-null key.
            switch (situationType)
            {
                // Each key maps one-to-one to a PhoenixStrings property whose name mirrors the key
                // in PascalCase: "admin/data_source_added" maps to
                // SituationType_Admin_DataSourceAdded. A new key needs both a case here and the
                // matching resource. Without the case, the key still displays, but in the
                // generated GetSitName form rather than the resource text.
                case "admin/data_source_added":
                    return PhoenixStrings.SituationType_Admin_DataSourceAdded;
                case "admin/data_source_modified":
                    return PhoenixStrings.SituationType_Admin_DataSourceModified;
                case "admin/data_source_removed":
                    return PhoenixStrings.SituationType_Admin_DataSourceRemoved;
                // Commissioned and decommissioned entries exist for data sources here and again
                // for devices further down. The two families are separate keys and each keeps its
                // own case and resource.
                case "admin/data_source_commissioned":
                    return PhoenixStrings.SituationType_Admin_DataSourceCommissioned;
                case "admin/data_source_decommissioned":
                    return PhoenixStrings.SituationType_Admin_DataSourceDecommissioned;
                case "admin/device_added":
                    return PhoenixStrings.SituationType_Admin_DeviceAdded;
                case "admin/device_modified":
                    return PhoenixStrings.SituationType_Admin_DeviceModified;
                case "admin/device_rebooted":
                    return PhoenixStrings.SituationType_Admin_DeviceRebooted;
                case "admin/device_removed":
                    return PhoenixStrings.SituationType_Admin_DeviceRemoved;
                case "admin/device_reset":
                    return PhoenixStrings.SituationType_Admin_DeviceReset;
                // Drawing keys come in three families: drawing, drawing image and drawing marker.
                // They differ only in the text after the slash. Case order has no effect, because
                // a string switch matches on exact value, not on position.
                case "admin/drawing_added":
                    return PhoenixStrings.SituationType_Admin_DrawingAdded;
                case "admin/drawing_modified":
                    return PhoenixStrings.SituationType_Admin_DrawingModified;
                case "admin/drawing_removed":
                    return PhoenixStrings.SituationType_Admin_DrawingRemoved;
                case "admin/drawing_image_modified":
                    return PhoenixStrings.SituationType_Admin_DrawingImageModified;
                case "admin/drawing_image_removed":
                    return PhoenixStrings.SituationType_Admin_DrawingImageRemoved;
                case "admin/drawing_marker_added":
                    return PhoenixStrings.SituationType_Admin_DrawingMarkerAdded;
                case "admin/drawing_marker_modified":
                    return PhoenixStrings.SituationType_Admin_DrawingMarkerModified;
                case "admin/drawing_marker_removed":
                    return PhoenixStrings.SituationType_Admin_DrawingMarkerRemoved;
                case "admin/license_added":
                    return PhoenixStrings.SituationType_Admin_LicenseAdded;
                case "admin/license_expired":
                    return PhoenixStrings.SituationType_Admin_LicenseExpired;
                case "admin/license_failure":
                    return PhoenixStrings.SituationType_Admin_LicenseFailure;
                case "admin/member_added":
                    return PhoenixStrings.SituationType_Admin_MemberAdded;
                case "admin/member_modified":
                    return PhoenixStrings.SituationType_Admin_MemberModified;
                case "admin/member_removed":
                    return PhoenixStrings.SituationType_Admin_MemberRemoved;
                // The password update success and failure keys are distinct from
                // "admin/user_new_password" further down. Each returns a different resource, so
                // merging them would change what the dropdown shows.
                case "admin/password_update_success":
                    return PhoenixStrings.SituationType_Admin_PasswordUpdateSuccess;
                case "admin/password_update_failure":
                    return PhoenixStrings.SituationType_Admin_PasswordUpdateFailure;
                case "admin/situation_added":
                    return PhoenixStrings.SituationType_Admin_SituationAdded;
                case "admin/situation_removed":
                    return PhoenixStrings.SituationType_Admin_SituationRemoved;
                case "admin/ssh_enabled":
                    return PhoenixStrings.SituationType_Admin_SshEnabled;
                case "admin/ssh_disabled":
                    return PhoenixStrings.SituationType_Admin_SshDisabled;
                case "admin/user_added":
                    return PhoenixStrings.SituationType_Admin_UserAdded;
                case "admin/user_removed":
                    return PhoenixStrings.SituationType_Admin_UserRemoved;
                case "admin/user_modified":
                    return PhoenixStrings.SituationType_Admin_UserModified;
                // Cases from here to the end of the admin group sit after user_modified instead of
                // beside related keys. A duplicated case label anywhere in the switch is a compile
                // error, so a new key cannot quietly shadow an existing one.
                case "admin/data_storage_modified":
                    return PhoenixStrings.SituationType_Admin_DataStorageModified;
                case "admin/device_commissioned":
                    return PhoenixStrings.SituationType_Admin_DeviceCommissioned;
                case "admin/device_decommissioned":
                    return PhoenixStrings.SituationType_Admin_DeviceDecommissioned;
                case "admin/monitor_added":
                    return PhoenixStrings.SituationType_Admin_MonitorAdded;
                case "admin/monitor_modified":
                    return PhoenixStrings.SituationType_Admin_MonitorModified;
                case "admin/monitor_removed":
                    return PhoenixStrings.SituationType_Admin_MonitorRemoved;
                // "monitorwall" is a single word in the key, so its resource names use Monitorwall
                // rather than two capitalised words. The key text must match this spelling exactly
                // to hit the case.
                case "admin/monitorwall_added":
                    return PhoenixStrings.SituationType_Admin_MonitorwallAdded;
                case "admin/monitorwall_modified":
                    return PhoenixStrings.SituationType_Admin_MonitorwallModified;
                case "admin/monitorwall_removed":
                    return PhoenixStrings.SituationType_Admin_MonitorwallRemoved;
                case "admin/notification_added":
                    return PhoenixStrings.SituationType_Admin_NotificationAdded;
                // The _role variants are separate keys from notification_added and
                // notification_removed. Because matching is exact, "admin/notification_added_role"
                // never falls into the shorter case, and the reverse is also true.
                case "admin/notification_added_role":
                    return PhoenixStrings.SituationType_Admin_NotificationAddedRole;
                case "admin/notification_removed":
                    return PhoenixStrings.SituationType_Admin_NotificationRemoved;
                case "admin/notification_removed_role":
                    return PhoenixStrings.SituationType_Admin_NotificationRemovedRole;
                case "admin/privilege_added":
                    return PhoenixStrings.SituationType_Admin_PrivilegeAdded;
                case "admin/privilege_modified":
                    return PhoenixStrings.SituationType_Admin_PrivilegeModified;
                case "admin/privilege_removed":
                    return PhoenixStrings.SituationType_Admin_PrivilegeRemoved;
                case "admin/role_added":
                    return PhoenixStrings.SituationType_Admin_RoleAdded;
                case "admin/role_modified":
                    return PhoenixStrings.SituationType_Admin_RoleModified;
                case "admin/role_removed":
                    return PhoenixStrings.SituationType_Admin_RoleRemoved;
                case "admin/situation_notification_added":
                    return PhoenixStrings.SituationType_Admin_SituationNotificationAdded;
                case "admin/situation_notification_removed":
                    return PhoenixStrings.SituationType_Admin_SituationNotificationRemoved;
                case "admin/user_new_password":
                    return PhoenixStrings.SituationType_Admin_UserNewPassword;
                case "admin/user_role_added":
                    return PhoenixStrings.SituationType_Admin_UserRoleAdded;
                case "admin/user_role_removed":
                    return PhoenixStrings.SituationType_Admin_UserRoleRemoved;
                // The analytic, client, hardware and system keys follow the same domain/name
                // pattern. The domain prefix is part of the matched string, so a name like
                // "motion" under any other domain does not reach this case.
                case "analytic/motion":
                    return PhoenixStrings.SituationType_Analytic_Motion;
                case "analytic/no_motion":
                    return PhoenixStrings.SituationType_Analytic_NoMotion;
                // Client keys such as snooze, logon and logoff each return their own resource. An
                // unlisted client key, for example "client/lock_screen", goes to the default
                // branch and shows as "Lock Screen " with a trailing space.
                case "client/snooze":
                    return PhoenixStrings.SituationType_Client_Snooze;
                case "client/logon":
                    return PhoenixStrings.SituationType_Client_Logon;
                case "client/logoff":
                    return PhoenixStrings.SituationType_Client_Logoff;
                // Hardware keys keep abbreviations such as cpu, ps and ups in the key text. The
                // matching resource names use Cpu, Ps and UpsLow, and the displayed wording comes
                // entirely from those resources, not from the key.
                case "hardware/cpu_load":
                    return PhoenixStrings.SituationType_Hardware_CpuLoad;
                case "hardware/memory_load":
                    return PhoenixStrings.SituationType_Hardware_MemoryLoad;
                case "hardware/disk_failure":
                    return PhoenixStrings.SituationType_Hardware_DiskFailure;
                case "hardware/fan_failure":
                    return PhoenixStrings.SituationType_Hardware_FanFailure;
                case "hardware/link_speed":
                    return PhoenixStrings.SituationType_Hardware_LinkSpeed;
                case "hardware/packet_loss":
                    return PhoenixStrings.SituationType_Hardware_PacketLoss;
                case "hardware/ps_failure":
                    return PhoenixStrings.SituationType_Hardware_PsFailure;
                case "hardware/temperature":
                    return PhoenixStrings.SituationType_Hardware_Temperature;
                case "hardware/ups_low":
                    return PhoenixStrings.SituationType_Hardware_UpsLow;
                case "hardware/volume_full":
                    return PhoenixStrings.SituationType_Hardware_VolumeFull;
                case "hardware/volume_offline":
                    return PhoenixStrings.SituationType_Hardware_VolumeOffine;
                case "hardware/volume_online":
                    return PhoenixStrings.SituationType_Hardware_VolumeOnline;
                // System keys include paired states such as alarm_active with alarm_inactive, and
                // device_offline with device_online. Each side of a pair has its own case and
                // resource, so adding one state does not cover its opposite.
                case "system/alarm_active":
                    return PhoenixStrings.SituationType_System_AlarmActive;
                case "system/alarm_inactive":
                    return PhoenixStrings.SituationType_System_AlarmInactive;
                case "system/authentication_failure":
                    return PhoenixStrings.SituationType_System_AuthenticationFailure;
                case "system/authorization_failure":
                    return PhoenixStrings.SituationType_System_AuthorizationFailure;
                case "system/bookmark_added":
                    return PhoenixStrings.SituationType_System_BookmarkAdded;
                case "system/bookmark_modified":
                    return PhoenixStrings.SituationType_System_BookmarkModified;
                case "system/bookmark_removed":
                    return PhoenixStrings.SituationType_System_BookmarkRemoved;
                case "system/device_offline":
                    return PhoenixStrings.SituationType_System_DeviceOffline;
                case "system/device_online":
                    return PhoenixStrings.SituationType_System_DeviceOnline;
                case "system/export_deleted":
                    return PhoenixStrings.SituationType_System_ExportDeleted;
                case "system/export_failure":
                    return PhoenixStrings.SituationType_System_ExportFailure;
                case "system/export_started":
                    return PhoenixStrings.SituationType_System_ExportStarted;
                case "system/export_success":
                    return PhoenixStrings.SituationType_System_ExportSuccess;
                case "system/fault":
                    return PhoenixStrings.SituationType_System_Fault;
                // The PTZ keys ptz_ops, ptz_lock and ptz_unlock are grouped here. The
                // pattern-triggered and preset-triggered keys appear later in the system list and
                // are separate cases.
                case "system/ptz_ops":
                    return PhoenixStrings.SituationType_System_PtzOps;
                case "system/ptz_lock":
                    return PhoenixStrings.SituationType_System_PtzLock;
                case "system/ptz_unlock":
                    return PhoenixStrings.SituationType_System_PtzUnlock;
                case "system/retention_low":
                    return PhoenixStrings.SituationType_System_RetentionLow;
                case "system/stream_loss":
                    return PhoenixStrings.SituationType_System_StreamLoss;
                case "system/stream_view_started":
                    return PhoenixStrings.SituationType_System_StreamViewStarted;
                case "system/stream_view_stopped":
                    return PhoenixStrings.SituationType_System_StreamViewStopped;
                // Keys from export_downloaded onward are appended after the earlier system cases
                // rather than sorted among them. Only exact matching matters, so placing them here
                // has no runtime effect.
                case "system/export_downloaded":
                    return PhoenixStrings.SituationType_System_ExportDownloaded;
                case "system/member_offline":
                    return PhoenixStrings.SituationType_System_MemberOffline;
                case "system/member_online":
                    return PhoenixStrings.SituationType_System_MemberOnline;
                case "system/ptz_pattern_triggered":
                    return PhoenixStrings.SituationType_System_PtzPatternTriggered;
                case "system/ptz_preset_triggered":
                    return PhoenixStrings.SituationType_System_PtzPresetTriggered;
                case "system/qreport_downloaded":
                    return PhoenixStrings.SituationType_System_QReportDownloaded;
                case "system/stream_view_denied":
                    return PhoenixStrings.SituationType_System_StreamViewDenied;
                case "system/stream_view_timeout":
                    return PhoenixStrings.SituationType_System_StreamViewTimeout;
                // The six tag keys (added, linked, merged, modified, removed, unlinked) are the
                // last explicit mappings. Anything after them is handled by the default branch.
                case "system/tag_added":
                    return PhoenixStrings.SituationType_System_TagAdded;
                case "system/tag_linked":
                    return PhoenixStrings.SituationType_System_TagLinked;
                case "system/tag_merged":
                    return PhoenixStrings.SituationType_System_TagMerged;
                case "system/tag_modified":
                    return PhoenixStrings.SituationType_System_TagModified;
                case "system/tag_removed":
                    return PhoenixStrings.SituationType_System_TagRemoved;
                case "system/tag_unlinked":
                    return PhoenixStrings.SituationType_System_TagUnlinked;
                default:
                    // Unlisted keys arrive here. GetSitName splits on '/' while dropping empty
                    // parts, and returns "Unknown" unless there are at least two parts. It then
                    // takes only the second part and splits it on '_'. It uppercases the first
                    // letter of each part longer than one character and adds a space after every
                    // part. For example, "system/disk_rebuild_started" gives "Disk Rebuild Started
                    // " with a trailing space. "device_added" or "/x" gives "Unknown", and "a/b/c"
                    // keeps only "b", giving "b ".
                    return SerSituation.GetSitName(situationType);
            }
        }
        #endregion
    }
}
