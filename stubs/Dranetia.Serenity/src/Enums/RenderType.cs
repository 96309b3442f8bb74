// Stand-in for the video server's client SDK (Dranetia.Serenity): how a data interface's video is rendered.
namespace Dranetia.Serenity.Enums
{
    public enum RenderType
    {
        Normal,
        FullScreen,
        FullScreen360,
        Panoramic,
        Panoramic360,
    }
}
