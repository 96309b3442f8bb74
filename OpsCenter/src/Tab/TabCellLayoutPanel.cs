/*
 * A cell layout panel that remembers which child containers changed row or column. After each
 * arrange pass, it tells every OverlayPanel inside those containers that its video moved.
 */
namespace Dranetia.Phoenix.UI.Tab
{
    using System.Collections.Generic;
    using System.Windows;
    using Dranetia.Phoenix.Common.Components.Panels;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.UI.Tucson.Controls;

    public class TabCellLayoutPanel : CellLayoutPanel
    {
        readonly HashSet<DependencyObject> _changedContainers = new HashSet<DependencyObject>();

        protected override void OnRowOrColumnChanged(DependencyObject container)
        {
            base.OnRowOrColumnChanged(container);
            _changedContainers.Add(container);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var size = base.ArrangeOverride(finalSize);
            // Queued with InvokeAsync, so the notifications run after the current layout pass; the
            // HashSet means a container that changed twice is handled once.
            Dispatcher.InvokeAsync(() =>
            {
                try
                {
                    foreach (var container in _changedContainers)
                    {
                        foreach (var overlayPanel in container.FindVisualChildren<OverlayPanel>())
                        {
                            overlayPanel.OnVideoMoved();
                        }
                    }
                }
                finally
                {
                    // Cleared in finally, so a throwing OnVideoMoved does not leave containers to
                    // be handled again after the next arrange.
                    _changedContainers.Clear();
                }
            });
            return size;
        }
    }
}
