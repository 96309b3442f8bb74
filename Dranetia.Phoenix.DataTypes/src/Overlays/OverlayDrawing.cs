using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.DataTypes.Overlays
{
    /// <summary>
    /// A shape drawn over a cell's video, in points normalized to the video (0..1). Two drawings
    /// with the same <see cref="ID"/> are the same overlay, so a later one updates the earlier.
    /// </summary>
    public abstract class OverlayDrawing
    {
        protected OverlayDrawing(string id)
        {
            ID = id;
        }

        public string ID { get; }

        public override bool Equals(object obj)
        {
            return obj is OverlayDrawing other && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID?.GetHashCode() ?? 0;
        }
    }

    public class LineOverlay : OverlayDrawing
    {
        public LineOverlay(string id, Point startPoint, Point endPoint, Color lineColor) : base(id)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            LineColor = lineColor;
        }

        public Point StartPoint { get; }

        public Point EndPoint { get; }

        public Color LineColor { get; }
    }

    /// <summary>A rectangle or ellipse: its bounds, with an optional fill and border.</summary>
    public abstract class BoxOverlay : OverlayDrawing
    {
        protected BoxOverlay(string id, Point upperLeft, Point bottomRight, Color? fillColor, Color? borderColor) : base(id)
        {
            UpperLeft = upperLeft;
            BottomRight = bottomRight;
            FillColor = fillColor;
            BorderColor = borderColor;
        }

        public Point UpperLeft { get; }

        public Point BottomRight { get; }

        public Color? FillColor { get; }

        public Color? BorderColor { get; }
    }

    public class RectangleOverlay : BoxOverlay
    {
        public RectangleOverlay(string id, Point upperLeft, Point bottomRight, Color? fillColor, Color? borderColor)
            : base(id, upperLeft, bottomRight, fillColor, borderColor)
        {
        }
    }

    public class EllipseOverlay : BoxOverlay
    {
        public EllipseOverlay(string id, Point upperLeft, Point bottomRight, Color? fillColor, Color? borderColor)
            : base(id, upperLeft, bottomRight, fillColor, borderColor)
        {
        }
    }

    public class PolygonOverlay : OverlayDrawing
    {
        public PolygonOverlay(string id, Point[] normalizedPoints, Color? fillColor, Color? borderColor) : base(id)
        {
            NormalizedPoints = normalizedPoints;
            FillColor = fillColor;
            BorderColor = borderColor;
        }

        public Point[] NormalizedPoints { get; }

        public Color? FillColor { get; }

        public Color? BorderColor { get; }
    }
}
