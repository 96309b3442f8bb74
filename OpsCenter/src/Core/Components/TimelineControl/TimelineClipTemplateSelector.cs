using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Cell.Models;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Picks the template of a clip on the timeline: video clips get the video template (the one with the thumbnail
    /// strip).
    /// </summary>
    public class TimelineClipTemplateSelector : DataTemplateSelector
    {
        public DataTemplate VideoTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container) =>
            item is VideoClipModel ? VideoTemplate : base.SelectTemplate(item, container);
    }
}
