using System;
using System.Windows;
using Dranetia.Phoenix.UI.Tab.Investigation;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// An edit of an export clip on the timeline: the edited range, which part is edited, the clip's
    /// element and the range last saved.
    /// </summary>
    public class ExportClipEditInfo
    {
        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public ExportClipEditType EditType { get; set; }

        public FrameworkElement ExportClipControl { get; set; }

        public DateTime? SavedStart { get; set; }

        public DateTime? SavedEnd { get; set; }

        /// <summary>Two edits are equal when both are null, or when all their values match.</summary>
        public static bool IsEqual(ExportClipEditInfo a, ExportClipEditInfo b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }

            return a.Start == b.Start && a.End == b.End && a.EditType == b.EditType &&
                   a.ExportClipControl == b.ExportClipControl && a.SavedStart == b.SavedStart && a.SavedEnd == b.SavedEnd;
        }
    }
}
