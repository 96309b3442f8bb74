/*
 * Declares the kinds of sources a selector can show, the tag interface that each listed source
 * exposes for display, filtering and sorting, and the choices for keeping device selections.
 * Description attributes hold the display text.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Values start at 1, so default(SourceType) is 0 and matches no named member.
    /// </summary>
    public enum SourceType
    {
        [Description("DataSource")]
        DATASOURCE = 1,

        [Description("Situation")]
        SITUATION = 2,

        [Description("User")]
        USER = 3,

        [Description("DataStorage")]
        DATA_STORAGE = 4,

        [Description("UserAction")]
        USER_ACTION = 5,

        [Description("Device")]
        DEVICE = 6,

        [Description("Drawing")]
        DRAWING = 7,

        [Description("Role")]
        ROLE = 8,

        [Description("TimeTable")]
        TIME_TABLE = 9,

        [Description("RelayOutput")]
        RELAY_OUTPUT = 10,

        [Description("Monitor")]
        MONITOR = 11,

        [Description("CountingLines")]
        COUNTING_LINES = 12,

        [Description("License")]
        LICENSE = 13
    }
    /// <summary>
    /// SourceName and SourceProperty are the strings that SourceNameComparer and
    /// SourcePropertyComparer sort on.
    /// </summary>
    public interface ISourceTag
    {
        string SourceID { get; }
        string SourceName { get; }
        string SourceProperty { get; }
        string SourceNameWithProperty { get; }

        string SourceImageIconName { get; }
        bool IsSourceAvailable { get; set; }

        /// <summary>
        /// Implementations decide whether this source matches the given filter text.
        /// </summary>
        bool IsFilterByText(string filterText);
    }
    /// <summary>
    /// KEEP_CURRENT_SELECTION is 0, so it is the default value.
    /// </summary>
    public enum DeviceSelection
    {
        [Description("Keep my full selection of cameras")]
        KEEP_CURRENT_SELECTION = 0,

        [Description("Keep only authenticated cameras selected")]
        KEEP_AUTHENTICATED_CAMERAS_SELECTED = 1,

        [Description("Keep only these (listed) unauthenticated cameras selected")]
        KEEP_UNAUTHENTICATED_CAMERAS_SELECTED = 2,
    }
}
