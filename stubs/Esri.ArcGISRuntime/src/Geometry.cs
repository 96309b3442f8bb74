// Plain stand-in for the ArcGIS Runtime's Esri.ArcGISRuntime.Geometry: points, polylines, polygons and envelopes in a
// spatial reference, with the extent, combine, buffer and containment arithmetic that map queries and zooming use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Esri.ArcGISRuntime.Geometry
{
    public enum GeometryType
    {
        Point,
        Envelope,
        Polyline,
        Polygon,
        Multipoint,
        Unknown
    }

    public class SpatialReference : IEquatable<SpatialReference>
    {
        public SpatialReference(int wkid)
        {
            Wkid = wkid;
        }

        public int Wkid { get; }

        public bool IsGeographic => Wkid == 4326;

        public bool Equals(SpatialReference other) => other != null && other.Wkid == Wkid;

        public override bool Equals(object obj) => Equals(obj as SpatialReference);

        public override int GetHashCode() => Wkid;
    }

    public static class SpatialReferences
    {
        public static SpatialReference Wgs84 { get; } = new SpatialReference(4326);

        public static SpatialReference WebMercator { get; } = new SpatialReference(3857);
    }

    public abstract class Geometry
    {
        protected Geometry(SpatialReference spatialReference)
        {
            SpatialReference = spatialReference;
        }

        public SpatialReference SpatialReference { get; }

        public abstract GeometryType GeometryType { get; }

        /// <summary>The smallest envelope that holds the geometry.</summary>
        public abstract Envelope Extent { get; }

        public bool IsEmpty => !Points.Any();

        /// <summary>Every vertex of the geometry.</summary>
        internal abstract IEnumerable<MapPoint> Points { get; }
    }

    public class MapPoint : Geometry
    {
        public MapPoint(double x, double y, SpatialReference spatialReference = null) : base(spatialReference)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public override GeometryType GeometryType => GeometryType.Point;

        public override Envelope Extent => new Envelope(X, Y, X, Y, SpatialReference);

        internal override IEnumerable<MapPoint> Points => new[] { this };
    }

    public class Envelope : Geometry
    {
        public Envelope(double x1, double y1, double x2, double y2, SpatialReference spatialReference = null) : base(spatialReference)
        {
            XMin = Math.Min(x1, x2);
            XMax = Math.Max(x1, x2);
            YMin = Math.Min(y1, y2);
            YMax = Math.Max(y1, y2);
        }

        public double XMin { get; }

        public double YMin { get; }

        public double XMax { get; }

        public double YMax { get; }

        public double Width => XMax - XMin;

        public double Height => YMax - YMin;

        public MapPoint GetCenter() => new MapPoint((XMin + XMax) / 2, (YMin + YMax) / 2, SpatialReference);

        public override GeometryType GeometryType => GeometryType.Envelope;

        public override Envelope Extent => this;

        internal override IEnumerable<MapPoint> Points => new[]
        {
            new MapPoint(XMin, YMin, SpatialReference), new MapPoint(XMax, YMin, SpatialReference),
            new MapPoint(XMax, YMax, SpatialReference), new MapPoint(XMin, YMax, SpatialReference)
        };

        internal bool Contains(MapPoint p) => p.X >= XMin && p.X <= XMax && p.Y >= YMin && p.Y <= YMax;
    }

    /// <summary>A geometry of one or more paths (polyline) or rings (polygon) of points.</summary>
    public abstract class Multipart : Geometry
    {
        protected Multipart(IEnumerable<IEnumerable<MapPoint>> parts, SpatialReference spatialReference) : base(spatialReference)
        {
            Parts = parts.Select(p => (IReadOnlyList<MapPoint>)p.ToList()).ToList();
        }

        public IReadOnlyList<IReadOnlyList<MapPoint>> Parts { get; }

        public override Envelope Extent => GeometryEngine.CombineExtents(Points);

        internal override IEnumerable<MapPoint> Points => Parts.SelectMany(p => p);
    }

    public class Polyline : Multipart
    {
        public Polyline(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
            : base(new[] { points }, spatialReference ?? points.FirstOrDefault()?.SpatialReference)
        {
        }

        public override GeometryType GeometryType => GeometryType.Polyline;
    }

    public class Polygon : Multipart
    {
        public Polygon(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
            : base(new[] { points }, spatialReference ?? points.FirstOrDefault()?.SpatialReference)
        {
        }

        internal Polygon(IEnumerable<IEnumerable<MapPoint>> rings, SpatialReference spatialReference) : base(rings, spatialReference)
        {
        }

        public override GeometryType GeometryType => GeometryType.Polygon;

        /// <summary>Even-odd test of the point against every ring.</summary>
        internal bool Contains(MapPoint p)
        {
            var inside = false;
            foreach (var ring in Parts)
                for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                    if ((ring[i].Y > p.Y) != (ring[j].Y > p.Y) &&
                        p.X < (ring[j].X - ring[i].X) * (p.Y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
                        inside = !inside;
            return inside;
        }
    }

    public static class GeometryEngine
    {
        /// <summary>The envelope that holds all the geometries; null when there are none.</summary>
        public static Envelope CombineExtents(IEnumerable<Geometry> geometries)
        {
            var extents = geometries.Where(g => g != null && !g.IsEmpty).Select(g => g.Extent).ToList();
            if (extents.Count == 0)
                return null;
            return new Envelope(extents.Min(e => e.XMin), extents.Min(e => e.YMin), extents.Max(e => e.XMax),
                extents.Max(e => e.YMax), extents[0].SpatialReference);
        }

        /// <summary>
        /// The area within <paramref name="distance"/> of the geometry, as a polygon: a point becomes a 64-sided circle,
        /// a polygon or envelope grows by the distance around its outline (its own outline at distance 0), a polyline
        /// becomes the outline of its extent grown by the distance.
        /// </summary>
        public static Polygon Buffer(Geometry geometry, double distance)
        {
            var sr = geometry.SpatialReference;
            if (geometry is MapPoint p)
            {
                const int sides = 64;
                var r = Math.Max(distance, 0);
                return new Polygon(Enumerable.Range(0, sides).Select(i => new MapPoint(
                    p.X + r * Math.Cos(2 * Math.PI * i / sides), p.Y + r * Math.Sin(2 * Math.PI * i / sides), sr)), sr);
            }
            if (geometry is Polygon polygon && distance == 0)
                return polygon;
            if (geometry is Polygon grown)
                return new Polygon(grown.Parts.Select(ring => Grow(ring, distance)), sr);
            var e = geometry.Extent;
            return new Polygon(new Envelope(e.XMin - distance, e.YMin - distance, e.XMax + distance, e.YMax + distance, sr).Points, sr);
        }

        /// <summary>Moves each vertex of a ring away from the ring's centre by the distance.</summary>
        private static IEnumerable<MapPoint> Grow(IReadOnlyList<MapPoint> ring, double distance)
        {
            double cx = ring.Average(v => v.X), cy = ring.Average(v => v.Y);
            foreach (var v in ring)
            {
                var length = Math.Sqrt((v.X - cx) * (v.X - cx) + (v.Y - cy) * (v.Y - cy));
                var f = length == 0 ? 0 : distance / length;
                yield return new MapPoint(v.X + (v.X - cx) * f, v.Y + (v.Y - cy) * f, v.SpatialReference);
            }
        }

        /// <summary>True when every vertex of <paramref name="inner"/> lies inside <paramref name="outer"/>.</summary>
        public static bool Contains(Geometry outer, Geometry inner) => inner.Points.All(p => Covers(outer, p));

        /// <summary>True when the geometries share a point: a vertex of one lies in the other, or an edge crosses.</summary>
        public static bool Intersects(Geometry a, Geometry b) =>
            a.Points.Any(p => Covers(b, p)) || b.Points.Any(p => Covers(a, p)) || Edges(a).Any(e => Edges(b).Any(f => Cross(e, f)));

        private static bool Covers(Geometry area, MapPoint p)
        {
            switch (area)
            {
                case Polygon polygon:
                    return polygon.Contains(p) || Edges(polygon).Any(e => OnSegment(e.Item1, e.Item2, p));
                case Envelope envelope:
                    return envelope.Contains(p);
                case MapPoint q:
                    return q.X == p.X && q.Y == p.Y;
                default:
                    return Edges(area).Any(e => OnSegment(e.Item1, e.Item2, p));
            }
        }

        private static IEnumerable<Tuple<MapPoint, MapPoint>> Edges(Geometry g)
        {
            var parts = g is Multipart m ? m.Parts : g is Envelope e ? new[] { (IReadOnlyList<MapPoint>)e.Points.ToList() } : new IReadOnlyList<MapPoint>[0];
            var closed = g is Polygon || g is Envelope;
            foreach (var part in parts)
                for (var i = 0; i + (closed ? 0 : 1) < part.Count; i++)
                    yield return Tuple.Create(part[i], part[(i + 1) % part.Count]);
        }

        private static double Side(MapPoint a, MapPoint b, MapPoint c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

        private static bool OnSegment(MapPoint a, MapPoint b, MapPoint p) =>
            Side(a, b, p) == 0 && p.X >= Math.Min(a.X, b.X) && p.X <= Math.Max(a.X, b.X) && p.Y >= Math.Min(a.Y, b.Y) && p.Y <= Math.Max(a.Y, b.Y);

        private static bool Cross(Tuple<MapPoint, MapPoint> e, Tuple<MapPoint, MapPoint> f) =>
            Side(e.Item1, e.Item2, f.Item1) * Side(e.Item1, e.Item2, f.Item2) < 0 &&
            Side(f.Item1, f.Item2, e.Item1) * Side(f.Item1, f.Item2, e.Item2) < 0;
    }
}
