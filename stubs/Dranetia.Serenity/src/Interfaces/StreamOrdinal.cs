// Stand-in for the video server's client SDK (Dranetia.Serenity): which of a data source's streams a data interface is.
namespace Dranetia.Serenity.Interfaces
{
    public enum StreamOrdinal
    {
        Primary,
        Secondary,
        Tertiary,
        Quaternary,
    }
}
