using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Constants;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Shows where a window docks: a band along the side of the adorned element that mission control would dock to.
    /// </summary>
    public class DockIndicatorAdorner : Adorner
    {
        private const double BandWidth = 40;
        private static readonly Brush BandBrush = CreateBandBrush();

        private readonly PrimeDockPosition _side = PrimeDockPosition.None;

        public DockIndicatorAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        public DockIndicatorAdorner(UIElement adornedElement, PrimeDockPosition side) : this(adornedElement)
        {
            _side = side;
        }

        /// <summary>A frozen brush, so that windows of any thread can draw with it.</summary>
        private static Brush CreateBandBrush()
        {
            var brush = new SolidColorBrush(Color.FromArgb(0x60, 0x33, 0x99, 0xFF));
            brush.Freeze();
            return brush;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var size = AdornedElement.RenderSize;
            var width = Math.Min(BandWidth, size.Width);
            if (_side == PrimeDockPosition.Left)
            {
                drawingContext.DrawRectangle(BandBrush, null, new Rect(0, 0, width, size.Height));
            }
            else if (_side == PrimeDockPosition.Right)
            {
                drawingContext.DrawRectangle(BandBrush, null, new Rect(size.Width - width, 0, width, size.Height));
            }
        }
    }
}
