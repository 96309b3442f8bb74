using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// The row of thumbnails of a clip on the timeline: the thumbnails share the width of the clip's span, which the
    /// clip row panel hands in.
    /// </summary>
    public class ThumbnailStripPanel : Panel
    {
        private GanttRowPanelChildPlacementInfo _parentPanelPlacementInfo;

        /// <summary>Where the clip row panel placed the clip this strip belongs to.</summary>
        public GanttRowPanelChildPlacementInfo ParentPanelPlacementInfo
        {
            get => _parentPanelPlacementInfo;
            set
            {
                _parentPanelPlacementInfo = value;
                InvalidateArrange();
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
            }

            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double width = ParentPanelPlacementInfo?.Bounds.Width ?? finalSize.Width;
            double childWidth = InternalChildren.Count > 0 ? width / InternalChildren.Count : 0;
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                InternalChildren[i].Arrange(new Rect(i * childWidth, 0, childWidth, finalSize.Height));
            }

            return finalSize;
        }
    }
}
