/*
 * Turns bitmaps into ArcGIS picture marker symbols by encoding them as PNG into an in-memory
 * stream and building the symbol from that stream. Subclasses such as CameraSymbolModel use this
 * to build their symbol sets.
 */
using Esri.ArcGISRuntime.Symbology;
using EsriImpl.Resources;
using System.Drawing;
using System.IO;
using DrawingColor = System.Drawing.Color;

namespace EsriImpl.Models
{
    public class FeatureSymbolModel
    {
        public PictureMarkerSymbol InitializeSymbol(Bitmap bitmap, byte opacityPercent = 100)
        {
            // A null bitmap returns null, so callers must cope with missing symbols.
            if (bitmap is null)
                return null;

            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);

            PictureMarkerSymbol pictureMarker = new PictureMarkerSymbol(stream); // Do not dispose stream, that is a memory leak on the native resource

            return pictureMarker;
        }


        /// <summary>
        /// Does the same conversion without the null check, so a null bitmap throws at Save.
        /// </summary>
        protected PictureMarkerSymbol BitmapToSymbol(System.Drawing.Bitmap bitmap)
        {
            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);

            PictureMarkerSymbol pictureMarker = new PictureMarkerSymbol(stream);
            return pictureMarker;
        }
    }
}
