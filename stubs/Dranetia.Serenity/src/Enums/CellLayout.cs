// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Enums
{
    public enum CellLayout
    {
        Single,
        Layout2x2,
        PANORAMIC_AND_IMMERSIVE,
        Quad3X3,
        OneByOne,
        MonitorCell,
        WindowManager,
        Quad,
        FocusRegionOfInterest,
        Dynamic,
        Quadruple,

        // The grid layouts by the IDs of the client's layout definitions (LayoutType), as a monitor names its layout.
        ONE,
        FOUR,
        NINE,
        SIXTEEN,
    }
}
