// Plain stand-in for Teigha's graphics system and export module (the DWG renderer, which can't be had): devices
// keep their properties and size; a bitmap export writes a blank image of the device's size in its background
// colour, an SVG export a blank SVG of that size. Nothing of the drawing is rendered.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Dictionary = Teigha.Runtime.Dictionary;

namespace Teigha.GraphicsSystem
{
    public class GsModule : RxObject
    {
        public Device CreateBitmapDevice() => new Device();
        public Device CreateDevice() => new Device();
    }

    public class View : RxObject { }

    public class Device : RxObject
    {
        public static readonly Color[] DarkPalette = { Color.Black, Color.White };
        public Dictionary Properties { get; } = new Dictionary();
        public Color[] LogicalPalette { get; private set; }
        public void SetLogicalPalette(Color[] palette) { LogicalPalette = palette; }
    }

    public class ContextForDbDatabase : RxObject
    {
        public Database Database { get; }
        public bool UseGsModel { get; set; }
        public bool PlotGeneration { get; private set; }
        public Color PaletteBackground { get; set; }
        public ContextForDbDatabase(Database database) { Database = database; }
        public void SetPlotGeneration(bool value) { PlotGeneration = value; }
    }

    public class LayoutHelperDevice : Device
    {
        public Device Underlying { get; private set; }
        public ContextForDbDatabase Context { get; private set; }
        public View ActiveView { get; } = new View();
        public Color BackgroundColor { get; set; }
        public Rectangle Size { get; private set; }

        public static LayoutHelperDevice SetupActiveLayoutViews(Device device, ContextForDbDatabase context) =>
            new LayoutHelperDevice { Underlying = device, Context = context };

        public void OnSize(Rectangle rect) { Size = rect; }

        /// <summary>Writes the SVG that the device's "Output" names, if any.</summary>
        public void Update()
        {
            if (Underlying?.Properties["Output"] is FileStreamBuf output)
                File.WriteAllText(output.FileName, $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{Size.Width}\" height=\"{Size.Height}\"/>");
        }
    }

    public class AbstractViewPE : RxObject
    {
        public View View { get; }
        public AbstractViewPE(View view) { View = view; }
        public void GetPlotExtents(BoundBlock3d extents) { }
        public bool GetViewExtents(BoundBlock3d extents) => true;
        public void ZoomExtents(BoundBlock3d extents) { }
    }
}

namespace Teigha.Export_Import
{
    public static class Export_Import
    {
        public static void ExportBitmap(GraphicsSystem.LayoutHelperDevice device, string fileName)
        {
            using (var bitmap = new Bitmap(Math.Max(1, device.Size.Width), Math.Max(1, device.Size.Height)))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(device.BackgroundColor);
                bitmap.Save(fileName, ImageFormat.Png);
            }
        }
    }
}
