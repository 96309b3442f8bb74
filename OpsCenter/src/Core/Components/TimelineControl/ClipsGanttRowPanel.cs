/*
 * Before each row child is arranged, passes that child's placement info to the thumbnail strip
 * panel inside its clip template, so the strip can lay out against its parent's placement, then
 * arranges the child as the base panel does.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Cell.Models;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    public class ClipsGanttRowPanel : GanttRowPanel
    {
        protected override void ArrangeChild(UIElement child, GanttRowPanelChildPlacementInfo childPlacementInfo)
        {
            var contentPresenter = child as ContentPresenter;
            DataTemplate dataTemplate = contentPresenter?.ContentTemplate;
            // Video clips with no explicit template fall back to the selector's video template, so
            // their strip is still found.
            if (dataTemplate == null && contentPresenter?.Content is VideoClipModel)
            {
                dataTemplate = (contentPresenter?.ContentTemplateSelector as TimelineClipTemplateSelector)?.VideoTemplate;
            }
            if (dataTemplate != null)
            {
                var innerPanel = dataTemplate.FindName("PART_ThumbnailStripItemsControl", contentPresenter) as ThumbnailStripPanel;
                if (innerPanel != null)
                    innerPanel.ParentPanelPlacementInfo = childPlacementInfo;
            }
            base.ArrangeChild(child, childPlacementInfo);
        }
    }
}
