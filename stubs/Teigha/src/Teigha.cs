// Plain stand-in for the Teigha .NET DWG engine (a CAD engine that can't be had): an in-memory drawing database
// with layers, linetypes, text styles and text entities, as 014's DWGWrapper.MainWindow calls it. It parses no DWG
// or DXF file: a read drawing starts with layer "0" and the extents the caller sets; a saved DWG is a text listing
// of the layers and entities; a bitmap export is a blank image of the requested size.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace Teigha.Runtime
{
    public class RxObject : IDisposable
    {
        public virtual void Dispose() { }
    }

    public class RxVariant : RxObject
    {
        public object Value { get; }
        public RxVariant(int value) { Value = value; }
        public RxVariant(double value) { Value = value; }
        public RxVariant(bool value) { Value = value; }
        public RxVariant(string value) { Value = value; }
    }

    public class Services : IDisposable
    {
        public void Dispose() { }
    }

    public class Dictionary : RxObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void AtPut(string key, object value) { values[key] = value; }
        public object this[string key] => values.TryGetValue(key, out var v) ? v : null;
    }

    public class DynamicLinker
    {
        /// <summary>Loads a graphics module by file name; only the bitmap and SVG export modules are known.</summary>
        public RxObject LoadModule(string fileName, bool silent, bool throwOnFailure)
        {
            var name = Path.GetFileName(fileName.Replace('\\', '/'));
            if (name.StartsWith("WinBitmap", StringComparison.OrdinalIgnoreCase) || name.StartsWith("TD_SvgExport", StringComparison.OrdinalIgnoreCase))
                return new GraphicsSystem.GsModule();
            if (throwOnFailure) throw new Exception("Module not found: " + fileName);
            return null;
        }
    }

    public static class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }
}

namespace Teigha.Geometry
{
    public struct Point3d
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
    }

    public class BoundBlock3d : IDisposable
    {
        public Point3d Min { get; set; }
        public Point3d Max { get; set; }
        public void Dispose() { }
    }
}

namespace Teigha.Colors
{
    public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195 }

    public class Color
    {
        public ColorMethod ColorMethod { get; private set; }
        public short ColorIndex { get; private set; }
        public byte Red { get; private set; }
        public byte Green { get; private set; }
        public byte Blue { get; private set; }
        public static Color FromColorIndex(ColorMethod method, short index) => new Color { ColorMethod = method, ColorIndex = index };
        public static Color FromRgb(byte red, byte green, byte blue) => new Color { ColorMethod = ColorMethod.ByColor, Red = red, Green = green, Blue = blue };
    }

    public struct Transparency
    {
        public byte Alpha { get; }
        public Transparency(byte alpha) { Alpha = alpha; }
    }
}

namespace Teigha.GraphicsInterface
{
    public class FontDescriptor
    {
        public string TypeFace { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        public int CharacterSet { get; }
        public int PitchAndFamily { get; }
        public FontDescriptor(string typeFace, bool bold, bool italic, int characterSet, int pitchAndFamily)
        {
            TypeFace = typeFace; Bold = bold; Italic = italic; CharacterSet = characterSet; PitchAndFamily = pitchAndFamily;
        }
    }
}
