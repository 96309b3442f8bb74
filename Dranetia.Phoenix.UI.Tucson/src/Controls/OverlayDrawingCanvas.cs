using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Controls.Overlays;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// The canvas that a tile's overlay drawings (lines, rectangles, ellipses, polygons) are drawn on.
    /// Drawings give their points as fractions of the picture; the canvas places them for its size and
    /// the video's rotation, and keeps one shape per drawing ID.
    /// </summary>
    public class OverlayDrawingCanvas : Canvas
    {
        public static readonly DependencyProperty VideoRotationProperty = DependencyProperty.Register(
            nameof(VideoRotation), typeof(VideoRotation), typeof(OverlayDrawingCanvas),
            new PropertyMetadata(VideoRotation.None, (d, e) => ((OverlayDrawingCanvas)d).OnRotationChanged((VideoRotation)e.NewValue)));

        private readonly Dictionary<string, OverlayDrawing> _drawings = new Dictionary<string, OverlayDrawing>();
        private readonly Dictionary<string, Shape> _shapes = new Dictionary<string, Shape>();
        private readonly DrawingCanvasPointTranslator _translator = new DrawingCanvasPointTranslator(VideoRotation.None);

        public VideoRotation VideoRotation
        {
            get => (VideoRotation)GetValue(VideoRotationProperty);
            set => SetValue(VideoRotationProperty, value);
        }

        public void Draw(OverlayDrawing drawing)
        {
            Remove(drawing.ID);
            var shape = CreateShape(drawing);
            if (shape == null)
            {
                return;
            }
            _drawings[drawing.ID] = drawing;
            _shapes[drawing.ID] = shape;
            Children.Add(shape);
        }

        public void Remove(string overlayId)
        {
            if (overlayId != null && _shapes.TryGetValue(overlayId, out var shape))
            {
                Children.Remove(shape);
                _shapes.Remove(overlayId);
                _drawings.Remove(overlayId);
            }
        }

        public void RemoveAllOverlays()
        {
            foreach (var shape in _shapes.Values)
            {
                Children.Remove(shape);
            }
            _shapes.Clear();
            _drawings.Clear();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            _translator.Update(new System.Drawing.Size((int)sizeInfo.NewSize.Width, (int)sizeInfo.NewSize.Height));
            Redraw();
        }

        private void OnRotationChanged(VideoRotation rotation)
        {
            if (_translator.ApplyRotation(rotation))
            {
                _translator.Update(new System.Drawing.Size((int)ActualWidth, (int)ActualHeight));
            }
            Redraw();
        }

        private void Redraw()
        {
            foreach (var drawing in _drawings.Values.ToList())
            {
                Draw(drawing);
            }
        }

        private Shape CreateShape(OverlayDrawing drawing)
        {
            switch (drawing)
            {
                case LineOverlay line:
                    var start = _translator.Translate(line.StartPoint);
                    var end = _translator.Translate(line.EndPoint);
                    return new Line { X1 = start.X, Y1 = start.Y, X2 = end.X, Y2 = end.Y, Stroke = new SolidColorBrush(line.LineColor) };
                case BoxOverlay box:
                    var upperLeft = _translator.TranslateUpperLeft(box.UpperLeft, box.BottomRight);
                    var bottomRight = _translator.TranslateBottomRight(box.UpperLeft, box.BottomRight);
                    Shape boxShape = box is EllipseOverlay ? (Shape)new Ellipse() : new Rectangle();
                    boxShape.Width = Math.Abs(bottomRight.X - upperLeft.X);
                    boxShape.Height = Math.Abs(bottomRight.Y - upperLeft.Y);
                    SetLeft(boxShape, Math.Min(upperLeft.X, bottomRight.X));
                    SetTop(boxShape, Math.Min(upperLeft.Y, bottomRight.Y));
                    Paint(boxShape, box.FillColor, box.BorderColor);
                    return boxShape;
                case PolygonOverlay polygon:
                    var shape = new Polygon
                    {
                        Points = new PointCollection(polygon.NormalizedPoints.Select(p =>
                        {
                            var translated = _translator.Translate(p);
                            return new Point(translated.X, translated.Y);
                        }))
                    };
                    Paint(shape, polygon.FillColor, polygon.BorderColor);
                    return shape;
                default:
                    return null;
            }
        }

        private static void Paint(Shape shape, Color? fill, Color? border)
        {
            if (fill.HasValue) shape.Fill = new SolidColorBrush(fill.Value);
            if (border.HasValue) shape.Stroke = new SolidColorBrush(border.Value);
        }
    }
}
