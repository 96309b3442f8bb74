// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Enums
{
    public enum DrawingImageType
    {
        Drawing,
        Invalid,
        DWG,
        PNG,
        JPEG,
        PDF,
        SVG,
        Raster,
        Png,
        Jpg,
        Dwg,
        ARCGmap,
        JPG,
        Jpeg,
        Tiff,
        Geodatabase,
        RasterNightVision,
    }
}
