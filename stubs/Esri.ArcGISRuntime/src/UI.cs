// Plain stand-in for the ArcGIS Runtime's Esri.ArcGISRuntime.UI: images for symbols, graphics and their overlays,
// and the sketch editor that 010 starts to draw a shape on the map (no one draws here, so a sketch ends empty).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.UI
{
    public class RuntimeImage : Loadable
    {
        public RuntimeImage(byte[] imageData)
        {
            ImageData = imageData ?? throw new ArgumentNullException(nameof(imageData));
        }

        public RuntimeImage(Uri uri)
        {
            Uri = uri;
        }

        public byte[] ImageData { get; }

        public Uri Uri { get; }
    }

    public class Graphic : GeoElement
    {
        public Graphic()
        {
        }

        public Graphic(Geometry.Geometry geometry, Symbol symbol = null)
        {
            Geometry = geometry;
            Symbol = symbol;
        }

        public Geometry.Geometry Geometry { get; set; }

        public Symbol Symbol { get; set; }

        public IDictionary<string, object> Attributes { get; } = new Dictionary<string, object>();

        public bool IsVisible { get; set; } = true;

        public bool IsSelected { get; set; }

        public int ZIndex { get; set; }
    }

    public class GraphicsOverlay
    {
        public string Id { get; set; }

        public ObservableCollection<Graphic> Graphics { get; } = new ObservableCollection<Graphic>();

        public Renderer Renderer { get; set; }

        public bool IsVisible { get; set; } = true;

        public double Opacity { get; set; } = 1;
    }

    public class GraphicsOverlayCollection : ObservableCollection<GraphicsOverlay>
    {
    }

    public enum SketchCreationMode
    {
        Point,
        Multipoint,
        Polyline,
        Polygon,
        FreehandLine,
        FreehandPolygon,
        Rectangle,
        Arrow,
        Ellipse,
        Triangle,
        Circle
    }

    public class SketchEditor
    {
        private TaskCompletionSource<Geometry.Geometry> _sketch;

        public bool IsEnabled { get; set; } = true;

        public SketchCreationMode? CreationMode { get; private set; }

        public Geometry.Geometry Geometry { get; private set; }

        /// <summary>Starts a sketch; it ends when Complete or Stop is called, with the geometry drawn so far.</summary>
        public Task<Geometry.Geometry> StartAsync(SketchCreationMode creationMode, bool drawAndEdit = true)
        {
            _sketch?.TrySetCanceled();
            CreationMode = creationMode;
            Geometry = null;
            _sketch = new TaskCompletionSource<Geometry.Geometry>();
            return _sketch.Task;
        }

        public void ReplaceGeometry(Geometry.Geometry geometry) => Geometry = geometry;

        public void Complete()
        {
            CreationMode = null;
            _sketch?.TrySetResult(Geometry);
        }

        public void Stop()
        {
            CreationMode = null;
            _sketch?.TrySetCanceled();
        }
    }
}
