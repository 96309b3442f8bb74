/*
 * WPF binding converters that turn model values into display text or images for views.
 * PermissionSchemaNameConverter parses the bound value's text into a permission enum and maps it
 * to a localized resource string, giving an empty string when parsing fails or no case matches.
 * StatusToImageSourceConverter is an abstract multi-binding base: its helpers read flags from the
 * values array with defaults, fetch image resources into caller-held caches, and pick between
 * regular and light, or offline and online, images. ToolTipConverter picks one of two strings by
 * comparing the bound value with the converter parameter. VideoStreamSourceToDisplayConverter maps
 * stream source values, or a list of them, to display names and back by matching those same names.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using DranetiaConverters = Dranetia.Phoenix.Common.Converters;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// One-way converter from a permission identifier, taken as any object whose ToString gives the
    /// enum's text, to its localized display name.
    /// </summary>
    internal class PermissionSchemaNameConverter : IValueConverter
    {
        /// <summary>
        /// A null value throws on ToString inside the try and is caught, so null yields an empty
        /// string like any unknown value. The ?? only covers a ToString that returns null.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Parsing is left to StringExtensions.GetEnumFromStringValue. If it throws, the
                // catch below turns the failure into an empty string rather than a binding error.
                switch (StringExtensions.GetEnumFromStringValue<Tabs.User.PermissionSchemaEnum>(value.ToString() ?? string.Empty))
                {
                    // Top-level permission groups (INTERNAL, SURVEIL, INVEST, PLUGIN, SUPER,
                    // EVENTS, USR, DEV, SYS) map to section titles such as Surveillance or
                    // UserManagement. Sub-permissions map to their own keys.
                    case Tabs.User.PermissionSchemaEnum.INTERNAL:
                        return PhoenixStrings.Internal;
                    case Tabs.User.PermissionSchemaEnum.INTERNAL_ADMIN:
                        return PhoenixStrings.Internal_Admin;
                    case Tabs.User.PermissionSchemaEnum.INTERNAL_AGGREGATOR:
                        return PhoenixStrings.Internal_Aggregator;
                    case Tabs.User.PermissionSchemaEnum.INTERNAL_USER:
                        return PhoenixStrings.Internal_User;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL:
                        return PhoenixStrings.Surveillance;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO:
                        return PhoenixStrings.Surveil_Video;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_DETAILS:
                        return PhoenixStrings.Surveil_Video_Details;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_PTZ:
                        return PhoenixStrings.Surveil_Video_Ptz;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_MARKS:
                        return PhoenixStrings.Surveil_Video_Marks;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_PTZ_LOCK:
                        return PhoenixStrings.Surveil_Video_Ptz_Lock;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_PTZ_CONFIG:
                        return PhoenixStrings.Surveil_Video_Ptz_Config;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_LAUNCHTABS:
                        return PhoenixStrings.Surveil_Video_Launchtabs;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_MARKS_DELETE:
                        return PhoenixStrings.Surveil_Video_Marks_Delete;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_RELAYS:
                        return PhoenixStrings.Surveil_Video_Relays;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_ALARMS:
                        return PhoenixStrings.Surveil_Video_Alarms;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_RELAYS:
                        return PhoenixStrings.Surveil_Relays;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_ALARMS:
                        return PhoenixStrings.Surveil_Alarms;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_RECORD:
                        return PhoenixStrings.Surveil_Video_Record;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_VIDEO_MARKS_LOCKS:
                        return PhoenixStrings.Surveil_Video_Marks_Locks;
                    case Tabs.User.PermissionSchemaEnum.SURVEIL_SENDVIDEO:
                        return PhoenixStrings.Surveil_Sendvideo;
                    case Tabs.User.PermissionSchemaEnum.INVEST:
                        return PhoenixStrings.Investigation;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS:
                        return PhoenixStrings.Invest_Clips;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_EXPORTS:
                        return PhoenixStrings.Invest_Clips_Exports;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_EXPORTS_DOWNLOAD:
                        return PhoenixStrings.Invest_Clips_Exports_Download;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_EXPORTS_STREAM:
                        return PhoenixStrings.Invest_Clips_Exports_Stream;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_EXPORTS_MANAGE:
                        return PhoenixStrings.Invest_Clips_Exports_Manage;
                    // From here the PRIEXPORTS cases use resource keys with an extra Exports
                    // segment, so the key names do not mirror the enum names.
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_PRIEXPORTS:
                        return PhoenixStrings.Invest_Clips_Exports_Priexports;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_PRIEXPORTS_MANAGE:
                        return PhoenixStrings.Invest_Clips_Exports_Priexports_Manage;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_PRIEXPORTS_TO:
                        return PhoenixStrings.Invest_Clips_Exports_Priexports_To;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_PRIEXPORTS_DOWNLOAD:
                        return PhoenixStrings.Invest_Clips_Exports_Priexports_Download;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_PRIEXPORTS_STREAM:
                        return PhoenixStrings.Invest_Clips_Exports_Priexports_Stream;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_LOCKS:
                        return PhoenixStrings.Invest_Clips_Locks;
                    // INVEST_CLIPS_MARKS and INVEST_CLIPS_MARKS_LOCKS use Invest_Video_Marks keys,
                    // not Invest_Clips ones. When renaming, check both the enum and the resource
                    // name.
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_MARKS:
                        return PhoenixStrings.Invest_Video_Marks;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_MARKS_LOCKS:
                        return PhoenixStrings.Invest_Video_Marks_Lock;
                    case Tabs.User.PermissionSchemaEnum.INVEST_CLIPS_EDGE:
                        return PhoenixStrings.Invest_Clips_Edge;
                    case Tabs.User.PermissionSchemaEnum.PLUGIN_USEMAP:
                        return PhoenixStrings.Plugin_Usemap;
                    case Tabs.User.PermissionSchemaEnum.PLUGIN:
                        return PhoenixStrings.PlugIns;
                    case Tabs.User.PermissionSchemaEnum.PLUGIN_USEMAP_VIEW:
                        return PhoenixStrings.Plugin_Usemap_View;
                    case Tabs.User.PermissionSchemaEnum.PLUGIN_USEMAP_VIEW_MARKERS:
                        return PhoenixStrings.Plugin_Usemap_View_Markers;
                    case Tabs.User.PermissionSchemaEnum.PLUGIN_USEMAP_VIEW_CONFIG:
                        return PhoenixStrings.Plugin_Usemap_View_Config;
                    case Tabs.User.PermissionSchemaEnum.PLUGIN_USEEC:
                        return PhoenixStrings.Plugin_Useec;
                    case Tabs.User.PermissionSchemaEnum.SUPER:
                        return PhoenixStrings.SupervisionAndReports;
                    case Tabs.User.PermissionSchemaEnum.SUPER_MYREPORTS:
                        return PhoenixStrings.Super_Myreports;
                    case Tabs.User.PermissionSchemaEnum.SUPER_VIEWWORKSPACES:
                        return PhoenixStrings.Super_Viewworkspaces;
                    case Tabs.User.PermissionSchemaEnum.SUPER_WORKSPACES:
                        return PhoenixStrings.Super_Workspaces;
                    case Tabs.User.PermissionSchemaEnum.SUPER_MULTIVIEW:
                        return PhoenixStrings.Super_Multiview;
                    case Tabs.User.PermissionSchemaEnum.SUPER_VIEWUSREVENTS:
                        return PhoenixStrings.Super_Viewusrevents;
                    case Tabs.User.PermissionSchemaEnum.SUPER_TOURS:
                        return PhoenixStrings.Super_Tours;
                    case Tabs.User.PermissionSchemaEnum.SUPER_PTZPRESETS:
                        return PhoenixStrings.Super_Ptzpresets;
                    case Tabs.User.PermissionSchemaEnum.EVENTS:
                        return PhoenixStrings.EventManagement;
                    case Tabs.User.PermissionSchemaEnum.EVENTS_VIEWSYSEVENTS:
                        return PhoenixStrings.Events_Viewsysevents;
                    case Tabs.User.PermissionSchemaEnum.EVENTS_HANDLE:
                        return PhoenixStrings.Events_Handle;
                    case Tabs.User.PermissionSchemaEnum.EVENTS_SETTINGS:
                        return PhoenixStrings.Events_Settings;
                    case Tabs.User.PermissionSchemaEnum.USR:
                        return PhoenixStrings.UserManagement;
                    case Tabs.User.PermissionSchemaEnum.USR_ACCOUNTS:
                        return PhoenixStrings.Usr_Accounts;
                    case Tabs.User.PermissionSchemaEnum.USR_ACCOUNTS_ASSIGNROLES:
                        return PhoenixStrings.Usr_Accounts_Assignroles;
                    case Tabs.User.PermissionSchemaEnum.USR_ACCOUNTS_AGGREGATOR:
                        return PhoenixStrings.Usr_Accounts_Aggregator;
                    case Tabs.User.PermissionSchemaEnum.USR_ROLES:
                        return PhoenixStrings.Usr_Roles;
                    case Tabs.User.PermissionSchemaEnum.USR_RESETPW:
                        return PhoenixStrings.Usr_Resetpw;
                    case Tabs.User.PermissionSchemaEnum.DEV:
                        return PhoenixStrings.DeviceManagement;
                    case Tabs.User.PermissionSchemaEnum.DEV_TAGS:
                        return PhoenixStrings.Dev_Tags;
                    case Tabs.User.PermissionSchemaEnum.DEV_SETTINGS:
                        return PhoenixStrings.Dev_Settings;
                    case Tabs.User.PermissionSchemaEnum.DEV_MONITORWALLS:
                        return PhoenixStrings.Dev_Monitorwalls;
                    case Tabs.User.PermissionSchemaEnum.DEV_IO:
                        return PhoenixStrings.Dev_IO;
                    case Tabs.User.PermissionSchemaEnum.DEV_LICENSES:
                        return PhoenixStrings.Dev_Licenses;
                    case Tabs.User.PermissionSchemaEnum.DEV_SOFTWARE:
                        return PhoenixStrings.Dev_Software;
                    case Tabs.User.PermissionSchemaEnum.DEV_DISPLAYS:
                        return PhoenixStrings.Dev_Displays;
                    case Tabs.User.PermissionSchemaEnum.SYS:
                        return PhoenixStrings.SystemManagement;
                    case Tabs.User.PermissionSchemaEnum.SYS_RECORDING:
                        return PhoenixStrings.Sys_Recording;
                    case Tabs.User.PermissionSchemaEnum.SYS_SERVERS:
                        return PhoenixStrings.Sys_Servers;
                    case Tabs.User.PermissionSchemaEnum.SYS_LOCALE:
                        return PhoenixStrings.Sys_Locale;
                    case Tabs.User.PermissionSchemaEnum.SYS_VIEWHEALTH:
                        return PhoenixStrings.Sys_Viewhealth;
                    case Tabs.User.PermissionSchemaEnum.SYS_SHORTCUTS:
                        return PhoenixStrings.Sys_Shortcuts;
                    case Tabs.User.PermissionSchemaEnum.SYS_SERVERS_MEMBERS:
                        return PhoenixStrings.Sys_Servers_Members;
                    case Tabs.User.PermissionSchemaEnum.SYS_LICENSES:
                        return PhoenixStrings.Sys_License;
                    // An enum member with no case here shows as blank, the same as a parse
                    // failure. A view cannot tell the two apart.
                    default:
                        return string.Empty;
                }
            }
            catch
            {
                // Any exception from ToString or parsing ends here, so the binding always receives
                // a string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Display names are not parsed back into permissions, so this converter only supports
        /// one-way bindings.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Derived converters supply Convert for a MultiBinding. The protected helpers let them read
    /// their inputs by position and resolve image resources from application resources.
    /// </summary>
    public abstract class StatusToImageSourceConverter : DranetiaConverters.ConverterBase, IMultiValueConverter
    {
        /// <summary>
        /// Each derived class decides how many bound values it expects and at which positions. The
        /// helpers below take those positions as arguments.
        /// </summary>
        public abstract object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// Virtual so a derived converter can add two-way behaviour. By default the multi-binding
        /// is one-way.
        /// </summary>
        public virtual object [] ConvertBack(object value, System.Type [] targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The length check is the same as arrayIndex &lt; values.Length. A missing entry, or one
        /// that is not a bool (such as an unset binding value), gives defaultValue. Example: two
        /// values and arrayIndex 2 returns the default.
        /// </summary>
        protected bool GetBoolValue(object[] values, int arrayIndex, bool defaultValue)
        {
            if (values.Length >= arrayIndex + 1 && values[arrayIndex] is bool)
            {
                return (bool)values[arrayIndex];
            }

            return defaultValue;
        }

        /// <summary>
        /// Lazily fills a cache field owned by the derived converter, so the resource is looked up
        /// only while the cache is null. With no running Application, the current cache value
        /// (possibly null) is returned unchanged. A resource that is not an ImageSource leaves the
        /// cache null, so the lookup repeats on the next call.
        /// </summary>
        protected ImageSource GetImage(ref ImageSource imageSource, string resourceKey)
        {
            if (imageSource == null && System.Windows.Application.Current != null)
            {
                // FindResource searches application-level resources by key and throws if the key
                // is not found.
                imageSource = System.Windows.Application.Current.FindResource(resourceKey) as ImageSource;
            }

            return imageSource;
        }

        /// <summary>
        /// Only DeviceState.Offline selects the offline image. Every other state is shown with the
        /// online image.
        /// </summary>
        protected ImageSource GetImage(DeviceState isOnline, ImageSource offlineImage, ImageSource onlineImage)
        {
            return (isOnline == DeviceState.Offline) ? offlineImage : onlineImage;
        }

        /// <summary>
        /// Argument order matters: the normal image comes before the light one, and true selects
        /// the light one.
        /// </summary>
        protected ImageSource GetImage(bool useLightImage, ImageSource image, ImageSource lightImage)
        {
            return (useLightImage) ? lightImage : image;
        }

        /// <summary>
        /// Expects three consecutive flags starting at startIndex: disabled, selected, then default
        /// display. This lets a converter place its own values ahead of them.
        /// </summary>
        protected bool UseLightImage(object[] values, int startIndex = 0)
        {
            bool disabled = GetBoolValue(values, startIndex, false);
            bool isSelected = GetBoolValue(values, startIndex + 1, false);
            // Default display defaults to true, so a binding that supplies only the first two
            // flags still gets light images.
            bool defaultDisplay = GetBoolValue(values, startIndex + 2, true);
            bool useLightImage = false;
            // Exclusive-or: a light image is used when exactly one of disabled and selected is
            // set. Example: disabled true and selected true gives false, so the normal image is
            // used. Default display false always forces the normal image.
            if (defaultDisplay && (disabled ^ isSelected))
            {
                useLightImage = true;
            }
            return useLightImage;
        }
    }

    /// <summary>
    /// Chooses between two tooltip strings set as properties in XAML. The choice depends on whether
    /// the bound value matches the converter parameter.
    /// </summary>
    internal class ToolTipConverter : IValueConverter
    {
        public string TrueToolTip { get; set; }

        public string FalseToolTip { get; set; }

        #region IValueConverter Implementation

        /// <summary>
        /// Both sides are compared through ToString, so a bool value true matches the parameter
        /// text "True", and an enum value matches its member name.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // With no ConverterParameter, the value is compared with itself. The result is then
            // TrueToolTip for every value.
            object evaluationValue = parameter;
            if (evaluationValue == null)
            {
                evaluationValue = value;
            }

            // The comparison is an exact, case-sensitive string comparison. A null value gives
            // FalseToolTip unless the ConverterParameter is also missing.
            return (string.Equals(value?.ToString(), evaluationValue?.ToString())) ? TrueToolTip : FalseToolTip;
        }

        /// <summary>
        /// Tooltips cannot be turned back into values, so the binding must be one-way.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts stream source values to display names for lists and combo boxes. It also converts a
    /// selected display name back to the value for two-way bindings.
    /// </summary>
    public class VideoStreamSourceToDisplayConverter : IValueConverter
    {
        /// <summary>
        /// Accepts either a single VideoStreamSourceType or a List of them. The list form lets a
        /// whole set of options be bound as display names.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value is VideoStreamSourceType)
            {
                var sourceType = (VideoStreamSourceType)value;

                return ConvertVideoStreamSourceTypeToString(sourceType);
            }

            // The as cast matches only List<VideoStreamSourceType> and its subclasses. Arrays and
            // other collections fall through to DoNothing.
            var sourceTypeList = value as List<VideoStreamSourceType>;
            if (sourceTypeList != null)
            {
                // Builds a new list in the same order as the source, so an index in the display
                // list matches the index in the value list.
                var convertedValues = new List<string>();
                sourceTypeList.ForEach(v => convertedValues.Add(ConvertVideoStreamSourceTypeToString(v)));

                return convertedValues;
            }
            // DoNothing leaves the target property at its current value instead of clearing it for
            // an unsupported input.
            return System.Windows.Data.Binding.DoNothing;
        }

        /// <summary>
        /// Only string input is converted back. Anything else, including null, leaves the source
        /// property unchanged.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var s = value as string;
            if (s != null)
            {
                return ConvertStringToVideoStreamSourceType(s);
            }
            return System.Windows.Data.Binding.DoNothing;
        }

        /// <summary>
        /// Values outside the five named members give an empty string. That empty string converts
        /// back to None.
        /// </summary>
        private string ConvertVideoStreamSourceTypeToString(VideoStreamSourceType sourceType)
        {
            switch (sourceType)
            {
                case VideoStreamSourceType.Primary:
                    return PhoenixStrings.PrimaryDisplayName;
                case VideoStreamSourceType.PrimarySecondary:
                    return PhoenixStrings.PrimarySecondaryDisplayName;
                case VideoStreamSourceType.Secondary:
                    return PhoenixStrings.SecondaryDisplayName;
                case VideoStreamSourceType.Tertiary:
                    return PhoenixStrings.VideoStreamSourceTypeTertiaryDisplayName;
                case VideoStreamSourceType.None:
                    return PhoenixStrings.VideoStreamSourceTypeNoneDisplayName;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// string.Equals is an ordinal, case-sensitive comparison against the same resource
        /// properties used for display. A round trip works only while those display names are
        /// distinct. The checks run in order, so if two names were equal, the earlier member would
        /// win.
        /// </summary>
        private VideoStreamSourceType ConvertStringToVideoStreamSourceType(string sourceType)
        {
            if ( PhoenixStrings.PrimaryDisplayName.Equals(sourceType) )
                return VideoStreamSourceType.Primary;
            if ( PhoenixStrings.PrimarySecondaryDisplayName.Equals(sourceType) )
                return VideoStreamSourceType.PrimarySecondary;
            if ( PhoenixStrings.SecondaryDisplayName.Equals(sourceType) )
                return VideoStreamSourceType.Secondary;
            if ( PhoenixStrings.VideoStreamSourceTypeTertiaryDisplayName.Equals(sourceType) )
                return VideoStreamSourceType.Tertiary;
            // Any unmatched text, including the None display name itself or an empty string,
            // yields None.
            return VideoStreamSourceType.None;
        }
    }
}
