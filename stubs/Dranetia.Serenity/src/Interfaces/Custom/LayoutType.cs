// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public enum LayoutType
    {
        OneUp,
        FullScreen,
        WindowManager,
        PIP,
        C1,
        C2,
        C3,
        Grid20x20,
        Grid40x40,
        Grid50x50,
        ONE,
        FOUR,
        NINE,
        SIXTEEN,
    }
}
