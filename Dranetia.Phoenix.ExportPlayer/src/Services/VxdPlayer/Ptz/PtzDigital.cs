using System;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz
{
    /// <summary>
    /// Digital PTZ of a plain camera's clip: zooming and panning move the crop of the cell's zoom map (the
    /// overlay panel shows that crop). The wheel zooms a step, a left-button drag pans, a double click returns
    /// to the whole frame.
    /// </summary>
    internal class PtzDigital : PtzBase
    {
        private const double ZOOM_STEP = 1.25;
        private const double MAX_ZOOM = 16;
        /// <summary>A pan or tilt moves the centre by this part of the visible width or height.</summary>
        private const double PAN_STEP = 0.1;

        private readonly IViewPort _viewPort;
        private Point? _dragStart;

        public PtzDigital(IHaveTucsonController haveTucsonController, IViewPort viewPort)
            : base(haveTucsonController)
        {
            _viewPort = viewPort;
        }

        public override void OnMouseLeftButtonDown(Size size, MouseButtonEventArgs e) =>
            _dragStart = e.MouseDevice.GetPosition(e.MouseDevice.Target);

        public override void OnMouseLeftButtonUp(Size size, MouseButtonEventArgs e) => _dragStart = null;

        public override void OnMouseMove(Size size, MouseEventArgs e)
        {
            if (_dragStart == null || e.LeftButton != MouseButtonState.Pressed || size.Width <= 0 || size.Height <= 0)
            {
                return;
            }

            // Dragging the picture right shows what lies to its left, so the centre moves against the mouse.
            var cursor = e.MouseDevice.GetPosition(e.MouseDevice.Target);
            var bounds = _viewPort.CropBounds;
            Move(-(cursor.X - _dragStart.Value.X) / size.Width * bounds.Width,
                 -(cursor.Y - _dragStart.Value.Y) / size.Height * bounds.Height);
            _dragStart = cursor;
        }

        public override void OnMouseWheel(Size size, MouseWheelEventArgs e) => Zoom(e.Delta > 0 ? ZOOM_STEP : 1 / ZOOM_STEP);

        public override void OnMouseDoubleClick(Size size, MouseButtonEventArgs e)
        {
            _viewPort.ZoomLevel = 1;
            Update(new Point(0.5, 0.5));
        }

        public override void PanLeft() => Move(-PAN_STEP * _viewPort.CropBounds.Width, 0);
        public override void PanRight() => Move(PAN_STEP * _viewPort.CropBounds.Width, 0);
        public override void TiltUp() => Move(0, -PAN_STEP * _viewPort.CropBounds.Height);
        public override void TiltDown() => Move(0, PAN_STEP * _viewPort.CropBounds.Height);
        public override void ZoomIn(bool continuous = true) => Zoom(ZOOM_STEP);
        public override void ZoomOut(bool continuous = true) => Zoom(1 / ZOOM_STEP);

        private void Zoom(double factor)
        {
            _viewPort.ZoomLevel = Math.Max(1, Math.Min(MAX_ZOOM, _viewPort.ZoomLevel * factor));
            Update(_viewPort.CropBounds.GetCenter());
        }

        private void Move(double dx, double dy)
        {
            var center = _viewPort.CropBounds.GetCenter();
            Update(new Point(center.X + dx, center.Y + dy));
        }

        private void Update(Point center)
        {
            // The zoom map refuses a crop until it knows the video's resolution.
            try
            {
                _viewPort.UpdateCropBounds(center);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }
    }
}
