/*
 * Resource selection scopes, each with a display label.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public enum ResourceState
    {
        [Description("All")]
        ANY,

        [Description("Selected")]
        SELECTED,

        [Description("Except Selected")]
        EXCEPT_SELECTED,

        [Description("Match Parent")]
        MATCH_PARENT,

        /// <summary>
        /// CHILD_ANY shares the label "All" with ANY, so code must tell the two apart by value, not
        /// by text.
        /// </summary>
        [Description("All")]
        CHILD_ANY,

        [Description("None")]
        NONE,
    }
}
