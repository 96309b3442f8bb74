/*
 * Turns a permission identifier coming from a WPF binding into a localized display string taken
 * from the PhoenixStrings resources. The value is first trimmed and, when its second character is
 * an underscore, its first character is dropped. Nine group identifiers are then matched by exact
 * string comparison. Anything else is handed to GetEnumFromStringValue and the resulting
 * PermissionToVisibilityEnum member is mapped to its own resource string. Input that matches
 * nothing, or whose lookup throws, is shown as an empty string, so a bad id leaves a blank label
 * rather than breaking the view.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Tabs.User;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    using Resources = Dranetia.Phoenix.Common.Resources;

    /// <summary>
    /// Permission ID to Display String Converter
    /// </summary>
    internal class PermissionIdToDisplayStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>A translated permission ID to its permission display bracket.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value is dereferenced before the try block, so a null binding value is turned into an
            // empty string here, before any lookup.
            if (value == null)
            {
                return string.Empty;
            }
            // Any bound object is accepted and reduced to its ToString text, so "  _Sys " becomes
            // "_Sys". Whitespace-only input becomes the empty string, which matches no group and
            // goes on to the enum lookup.
            string permissionId = (value.ToString()).Trim();
            // The Length > 1 guard keeps the index from running past a one-character string. For
            // example, "X_Sys" has '_' at index 1, so it becomes "_Sys" and shows
            // SystemManagement. "AB_Sys" is left unchanged because index 1 holds 'B'.
            if (permissionId.Length > 1 && permissionId[1] == '_')
            {
                // Only one leading character is removed and the test is not repeated. "__Internal"
                // becomes "_Internal", but "XY__Internal" keeps its prefix and will not match a
                // group string.
                permissionId = permissionId.Remove(0, 1);
            }
            // The group headers are compared with string.Equals, which is ordinal and
            // case-sensitive, so "_internal" does not match here. The group checks run before the
            // try block, so a matching header never reaches the enum lookup or the error log.
            if (permissionId.Equals("_Internal"))
            {
                return Resources.PhoenixStrings.Internal;
            }
            if (permissionId.Equals("_Surveil"))
            {
                return Resources.PhoenixStrings.Surveillance;
            }
            if (permissionId.Equals("_Invest"))
            {
                return Resources.PhoenixStrings.Investigation;
            }
            if (permissionId.Equals("_Plugin"))
            {
                return Resources.PhoenixStrings.PlugIns;
            }
            if (permissionId.Equals("_Super"))
            {
                return Resources.PhoenixStrings.SupervisionAndReports;
            }
            if (permissionId.Equals("_Events"))
            {
                return Resources.PhoenixStrings.EventManagement;
            }
            if (permissionId.Equals("_Usr"))
            {
                return Resources.PhoenixStrings.UserManagement;
            }
            if (permissionId.Equals("_Dev"))
            {
                return Resources.PhoenixStrings.DeviceManagement;
            }
            // This is the last group string. Any id that differs from all nine falls through to
            // the enum lookup below.
            if (permissionId.Equals("_Sys"))
            {
                return Resources.PhoenixStrings.SystemManagement;
            }

            // The try block covers only the enum lookup and the switch. Any exception raised while
            // resolving the string is caught and the method returns an empty string instead of
            // letting the binding fail.
            try
            {
                // The normalized string, with any single prefix character already removed, is
                // passed to the extension to get an enum member. How strings map to members is
                // decided by that extension, not here.
                var permissionVisibility = permissionId.GetEnumFromStringValue<PermissionToVisibilityEnum>();
                // Each case returns at once, so no case falls through. Resource names do not
                // always mirror enum member names, so a new enum member needs its own case here;
                // otherwise it reaches default and shows blank.
                switch (permissionVisibility)
                {
                    case PermissionToVisibilityEnum.INTERNAL_ADMIN:
                        return Resources.PhoenixStrings.Internal_Admin;
                    case PermissionToVisibilityEnum.INTERNAL_AGGREGATOR:
                        return Resources.PhoenixStrings.Internal_Aggregator;
                    case PermissionToVisibilityEnum.INTERNAL_USER:
                        return Resources.PhoenixStrings.Internal_User;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO:
                        return Resources.PhoenixStrings.Surveil_Video;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_PTZ:
                        return Resources.PhoenixStrings.Surveil_Video_Ptz;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_MARKS:
                        return Resources.PhoenixStrings.Surveil_Video_Marks;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_PTZ_LOCK:
                        return Resources.PhoenixStrings.Surveil_Video_Ptz_Lock;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_PTZ_CONFIG:
                        return Resources.PhoenixStrings.Surveil_Video_Ptz_Config;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_LAUNCHTABS:
                        return Resources.PhoenixStrings.Surveil_Video_Launchtabs;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_MARKS_LOCKS:
                        return Resources.PhoenixStrings.Surveil_Video_Marks_Locks;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_MARKS_DELETE:
                        return Resources.PhoenixStrings.Surveil_Video_Marks_Delete;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_ALARMS:
                        return Resources.PhoenixStrings.Surveil_Video_Alarms;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_RELAYS:
                        return Resources.PhoenixStrings.Surveil_Video_Relays;
                    case PermissionToVisibilityEnum.SURVEIL_ALARMS:
                        return Resources.PhoenixStrings.Surveil_Alarms;
                    case PermissionToVisibilityEnum.SURVEIL_RELAYS:
                        return Resources.PhoenixStrings.Surveil_Relays;
                    case PermissionToVisibilityEnum.SURVEIL_SENDVIDEO:
                        return Resources.PhoenixStrings.Surveil_Sendvideo;
                    case PermissionToVisibilityEnum.SURVEIL_VIDEO_RECORD:
                        return Resources.PhoenixStrings.Surveil_Video_Record;
                    case PermissionToVisibilityEnum.INVEST_CLIPS:
                        return Resources.PhoenixStrings.Invest_Clips;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_EXPORTS:
                        return Resources.PhoenixStrings.Invest_Clips_Exports;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_EXPORTS_DOWNLOAD:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Download;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_EXPORTS_STREAM:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Stream;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_EXPORTS_MANAGE:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Manage;
                    // The PRIEXPORTS members map to resource keys that also contain "Exports", for
                    // example INVEST_CLIPS_PRIEXPORTS_TO maps to
                    // Invest_Clips_Exports_Priexports_To. Renaming either side must keep these
                    // pairs in step.
                    case PermissionToVisibilityEnum.INVEST_CLIPS_PRIEXPORTS:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Priexports;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_PRIEXPORTS_MANAGE:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Priexports_Manage;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_PRIEXPORTS_TO:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Priexports_To;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_PRIEXPORTS_DOWNLOAD:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Priexports_Download;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_PRIEXPORTS_STREAM:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Priexports_Stream;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_EXPORTS_DELETE:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Delete;
                    case PermissionToVisibilityEnum.INVEST_CLIPS_EXPORTS_PROTECT:
                        return Resources.PhoenixStrings.Invest_Clips_Exports_Protect;
                    case PermissionToVisibilityEnum.PLUGIN_USEMAP:
                        return Resources.PhoenixStrings.Plugin_Usemap;
                    case PermissionToVisibilityEnum.PLUGIN_USEMAP_VIEW:
                        return Resources.PhoenixStrings.Plugin_Usemap_View;
                    case PermissionToVisibilityEnum.PLUGIN_USEMAP_VIEW_MARKERS:
                        return Resources.PhoenixStrings.Plugin_Usemap_View_Markers;
                    case PermissionToVisibilityEnum.PLUGIN_USEMAP_VIEW_CONFIG:
                        return Resources.PhoenixStrings.Plugin_Usemap_View_Config;
                    case PermissionToVisibilityEnum.PLUGIN_USEEC:
                        return Resources.PhoenixStrings.Plugin_Useec;
                    case PermissionToVisibilityEnum.SUPER_MYREPORTS:
                        return Resources.PhoenixStrings.Super_Myreports;
                    case PermissionToVisibilityEnum.SUPER_PTZPRESETS:
                        return Resources.PhoenixStrings.Super_Ptzpresets;
                    case PermissionToVisibilityEnum.SUPER_TOURS:
                        return Resources.PhoenixStrings.Super_Tours;
                    // The enum name splits VIEW and WORKSPACES, but the resource key joins them as
                    // Super_Viewworkspaces. This member is distinct from SUPER_WORKSPACES and
                    // SUPER_MANAGE_WORKSPACES, which each have their own string.
                    case PermissionToVisibilityEnum.SUPER_VIEW_WORKSPACES:
                        return Resources.PhoenixStrings.Super_Viewworkspaces;
                    case PermissionToVisibilityEnum.SUPER_WORKSPACES:
                        return Resources.PhoenixStrings.Super_Workspaces;
                    case PermissionToVisibilityEnum.SUPER_MULTIVIEW:
                        return Resources.PhoenixStrings.Super_Multiview;
                    case PermissionToVisibilityEnum.SUPER_VIEW_USREVENTS:
                        return Resources.PhoenixStrings.Super_Viewusrevents;
                    // SUPER_MANAGE_WORKSPACES maps to the key Super_Managedworkspaces, spelled
                    // with "Managed".
                    case PermissionToVisibilityEnum.SUPER_MANAGE_WORKSPACES:
                        return Resources.PhoenixStrings.Super_Managedworkspaces;
                    // EVENTS_VIEWS maps to Events_Viewsysevents, a key whose name does not follow
                    // the enum member name.
                    case PermissionToVisibilityEnum.EVENTS_VIEWS:
                        return Resources.PhoenixStrings.Events_Viewsysevents;
                    case PermissionToVisibilityEnum.EVENTS_HANDLE:
                        return Resources.PhoenixStrings.Events_Handle;
                    case PermissionToVisibilityEnum.EVENTS_SETTINGS:
                        return Resources.PhoenixStrings.Events_Settings;
                    case PermissionToVisibilityEnum.USR_ACCOUNTS:
                        return Resources.PhoenixStrings.Usr_Accounts;
                    case PermissionToVisibilityEnum.USR_ACCOUNTS_ASSIGNROLES:
                        return Resources.PhoenixStrings.Usr_Accounts_Assignroles;
                    case PermissionToVisibilityEnum.USR_ACCOUNTS_AGGREGATOR:
                        return Resources.PhoenixStrings.Usr_Accounts_Aggregator;
                    case PermissionToVisibilityEnum.USR_RESETPW:
                        return Resources.PhoenixStrings.Usr_Resetpw;
                    case PermissionToVisibilityEnum.USR_ROLES:
                        return Resources.PhoenixStrings.Usr_Roles;
                    case PermissionToVisibilityEnum.DEV_TAGS:
                        return Resources.PhoenixStrings.Dev_Tags;
                    case PermissionToVisibilityEnum.DEV_IO:
                        return Resources.PhoenixStrings.Dev_IO;
                    case PermissionToVisibilityEnum.DEV_LICENSES:
                        return Resources.PhoenixStrings.Dev_Licenses;
                    case PermissionToVisibilityEnum.DEV_SOFTWARE:
                        return Resources.PhoenixStrings.Dev_Software;
                    case PermissionToVisibilityEnum.DEV_SETTINGS:
                        return Resources.PhoenixStrings.Dev_Settings;
                    case PermissionToVisibilityEnum.DEV_MONITORWALLS:
                        return Resources.PhoenixStrings.Dev_Monitorwalls;
                    case PermissionToVisibilityEnum.SYS_LICENSE:
                        return Resources.PhoenixStrings.Sys_License;
                    case PermissionToVisibilityEnum.SYS_LOCALE:
                        return Resources.PhoenixStrings.Sys_Locale;
                    case PermissionToVisibilityEnum.SYS_SHORTCUTS:
                        return Resources.PhoenixStrings.Sys_Shortcuts;
                    case PermissionToVisibilityEnum.SYS_RECORDING:
                        return Resources.PhoenixStrings.Sys_Recording;
                    case PermissionToVisibilityEnum.SYS_VIEWHEALTH:
                        return Resources.PhoenixStrings.Sys_Viewhealth;
                    case PermissionToVisibilityEnum.SYS_SERVERS:
                        return Resources.PhoenixStrings.Sys_Servers;
                    // SYS_SERVERS_MEMBERS has its own string, separate from SYS_SERVERS, so a
                    // parent and its child permission show different labels.
                    case PermissionToVisibilityEnum.SYS_SERVERS_MEMBERS:
                        return Resources.PhoenixStrings.Sys_Servers_Members;
                    // An enum member with no case above produces an empty string without any log
                    // entry, unlike the catch path. A missing case therefore shows up only as a
                    // blank label.
                    default:
                        return string.Empty;
                }
            }
            catch (Exception exception)
            {
                // Every caught exception is logged under the same message, without the offending
                // id, and the caller receives an empty string just as in the default case.
                Dranetia.Phoenix.Common.Logging.Log.Error("Unknown permission Id", exception);
                return string.Empty;
            }
          }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
