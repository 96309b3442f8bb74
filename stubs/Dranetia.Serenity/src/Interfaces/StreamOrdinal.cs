// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    /// <summary>Which of a data source's streams a data interface carries.</summary>
    public enum StreamOrdinal
    {
        Primary,
        Secondary,
        Tertiary,
        Quaternary
    }
}
