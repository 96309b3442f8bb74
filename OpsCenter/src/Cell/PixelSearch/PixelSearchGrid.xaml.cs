using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    public class PixelSearchGrid : Grid
    {
        // Standard rectangular hit testing is done to capture each square grid selected and used to set its `IsSelected` attribute. 
        // Holding Shift adds to the current selection, holding Control deselects the tiles inside the rectangle.

        private bool _isMouseLeftButtonDown;
        /// <summary>
        /// This is the anchor corner of the drag rectangle. The current mouse position gives the
        /// opposite corner.
        /// </summary>
        private Point _ogMouseDownPoint;

        public PixelSearchGrid()
        {
            MouseDown += Grid_MouseDown;
            MouseMove += Grid_MouseMove;
            MouseLeftButtonUp += Grid_MouseLeftButtonUp;
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            _isMouseLeftButtonDown = true;
            _ogMouseDownPoint = e.GetPosition(this);

            // Capturing the mouse keeps MouseMove and button-up coming in after the pointer leaves
            // the grid.
            CaptureMouse();
            e.Handled = true;
        }

        /// <summary>
        /// Capture is released on any left-button up, even if the press did not start on this grid.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseLeftButtonDown = false;
            ReleaseMouseCapture();
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_isMouseLeftButtonDown)
            {
                return;
            }

            // Keys are read on every move, so pressing or releasing a modifier mid-drag changes
            // how the current rectangle is applied.
            bool isShiftDown = Keyboard.IsKeyDown(Key.LeftShift) | Keyboard.IsKeyDown(Key.RightShift);
            bool isCtrlDown = Keyboard.IsKeyDown(Key.LeftCtrl) | Keyboard.IsKeyDown(Key.RightCtrl);

            // Clear the selected values if mouse was down without Shift or Ctrl keys pressed
            if (!(isShiftDown || isCtrlDown))
            {
                foreach (var gridTile in Children.OfType<GridTile>())
                {
                    gridTile.IsSelected = false;
                }
            }

            // Hit testing to get and select or deselect the GridTiles inside the selection rectangle 
            var selectedTiles = GetSelectedTiles(e.GetPosition(this)).OfType<GridTile>();
            foreach (var selectedTile in selectedTiles)
            {
                // With Ctrl held, the tiles are deselected. Otherwise they are selected, and if
                // both modifiers are held, Ctrl wins.
                selectedTile.IsSelected = !isCtrlDown;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Returns only direct visual children of this grid that intersect the rectangle, not
        /// nested elements. Rect normalizes the corners, so dragging in any direction works.
        /// </summary>
        private List<DependencyObject> GetSelectedTiles(Point mouseLocation)
        {
            var selectedElements = new List<DependencyObject>();

            GeometryHitTestParameters hitTestParameters = new GeometryHitTestParameters(new RectangleGeometry(new Rect(_ogMouseDownPoint, mouseLocation)));
            HitTestResultCallback resultCallback = new HitTestResultCallback(result => HitTestResultBehavior.Continue);
            HitTestFilterCallback filterCallback = new HitTestFilterCallback(element =>
            {
                if (VisualTreeHelper.GetParent(element) == this)
                {
                    selectedElements.Add(element);
                }
                return HitTestFilterBehavior.Continue;
            });

            VisualTreeHelper.HitTest(this, filterCallback, resultCallback, hitTestParameters);

            return selectedElements;
        }
    }
}
