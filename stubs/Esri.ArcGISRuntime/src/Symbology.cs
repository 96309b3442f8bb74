// Plain stand-in for the ArcGIS Runtime's Esri.ArcGISRuntime.Symbology: symbols and renderers that hold how features
// are to be drawn; a renderer hands out the symbol for a feature. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.UI;

namespace Esri.ArcGISRuntime.Symbology
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }

    public enum VerticalAlignment
    {
        Top,
        Middle,
        Baseline,
        Bottom
    }

    public abstract class Symbol
    {
    }

    public abstract class MarkerSymbol : Symbol
    {
        public double Angle { get; set; }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }
    }

    public class PictureMarkerSymbol : MarkerSymbol
    {
        public PictureMarkerSymbol(RuntimeImage image)
        {
            Image = image;
        }

        public PictureMarkerSymbol(Uri uri)
        {
            Uri = uri;
        }

        /// <summary>The picture read from the stream, which stays the caller's.</summary>
        public PictureMarkerSymbol(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            Image = new RuntimeImage(buffer.ToArray());
        }

        public RuntimeImage Image { get; }

        public Uri Uri { get; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Opacity { get; set; } = 1;
    }

    public enum SimpleMarkerSymbolStyle
    {
        Circle,
        Cross,
        Diamond,
        Square,
        Triangle,
        X
    }

    public class SimpleMarkerSymbol : MarkerSymbol
    {
        public SimpleMarkerSymbol()
        {
        }

        public SimpleMarkerSymbol(SimpleMarkerSymbolStyle style, Color color, double size)
        {
            Style = style;
            Color = color;
            Size = size;
        }

        public SimpleMarkerSymbolStyle Style { get; set; }

        public Color Color { get; set; }

        public double Size { get; set; }

        public SimpleLineSymbol Outline { get; set; }
    }

    public abstract class LineSymbol : Symbol
    {
        public Color Color { get; set; }

        public double Width { get; set; }
    }

    public enum SimpleLineSymbolStyle
    {
        Dash,
        DashDot,
        DashDotDot,
        Dot,
        Null,
        Solid
    }

    public class SimpleLineSymbol : LineSymbol
    {
        public SimpleLineSymbol()
        {
        }

        public SimpleLineSymbol(SimpleLineSymbolStyle style, Color color, double width)
        {
            Style = style;
            Color = color;
            Width = width;
        }

        public SimpleLineSymbolStyle Style { get; set; }
    }

    public abstract class FillSymbol : Symbol
    {
        public Color Color { get; set; }

        public LineSymbol Outline { get; set; }
    }

    public enum SimpleFillSymbolStyle
    {
        BackwardDiagonal,
        Cross,
        DiagonalCross,
        ForwardDiagonal,
        Horizontal,
        Null,
        Solid,
        Vertical
    }

    public class SimpleFillSymbol : FillSymbol
    {
        public SimpleFillSymbol()
        {
        }

        public SimpleFillSymbol(SimpleFillSymbolStyle style, Color color, SimpleLineSymbol outline)
        {
            Style = style;
            Color = color;
            Outline = outline;
        }

        public SimpleFillSymbolStyle Style { get; set; }
    }

    public enum RotationType
    {
        Arithmetic,
        Geographic
    }

    public abstract class Renderer
    {
        /// <summary>An expression such as <c>[angle]</c> naming the field that turns each feature's symbol.</summary>
        public string RotationExpression { get; set; }

        public RotationType RotationType { get; set; } = RotationType.Geographic;

        /// <summary>The symbol the renderer gives this feature, or null when it gives none.</summary>
        public abstract Symbol GetSymbol(GeoElement geoElement);
    }

    public class SimpleRenderer : Renderer
    {
        public SimpleRenderer()
        {
        }

        public SimpleRenderer(Symbol symbol)
        {
            Symbol = symbol;
        }

        public Symbol Symbol { get; set; }

        public override Symbol GetSymbol(GeoElement geoElement) => Symbol;
    }

    public class UniqueValue
    {
        public UniqueValue(string description, string label, Symbol symbol, object value)
            : this(description, label, symbol, new[] { value })
        {
        }

        public UniqueValue(string description, string label, Symbol symbol, IEnumerable<object> values)
        {
            Description = description;
            Label = label;
            Symbol = symbol;
            Values = values.ToList();
        }

        public string Description { get; set; }

        public string Label { get; set; }

        public Symbol Symbol { get; set; }

        public IList<object> Values { get; }
    }

    /// <summary>Gives each feature the symbol of the unique value that its field values match, else the default symbol.</summary>
    public class UniqueValueRenderer : Renderer
    {
        public UniqueValueRenderer()
        {
        }

        public UniqueValueRenderer(IEnumerable<string> fieldNames, IEnumerable<UniqueValue> uniqueValues, string defaultLabel, Symbol defaultSymbol)
        {
            foreach (var name in fieldNames ?? Enumerable.Empty<string>())
                FieldNames.Add(name);
            foreach (var value in uniqueValues ?? Enumerable.Empty<UniqueValue>())
                UniqueValues.Add(value);
            DefaultLabel = defaultLabel;
            DefaultSymbol = defaultSymbol;
        }

        public IList<string> FieldNames { get; } = new List<string>();

        public IList<UniqueValue> UniqueValues { get; } = new List<UniqueValue>();

        public Symbol DefaultSymbol { get; set; }

        public string DefaultLabel { get; set; }

        public override Symbol GetSymbol(GeoElement geoElement)
        {
            var values = FieldNames.Select(name => geoElement.Attributes.TryGetValue(name, out var v) ? v : null).ToList();
            var match = UniqueValues.FirstOrDefault(u => u.Values.Count == values.Count &&
                u.Values.Zip(values, (a, b) => string.Equals(Convert.ToString(a), Convert.ToString(b))).All(same => same));
            return match?.Symbol ?? DefaultSymbol;
        }
    }
}
