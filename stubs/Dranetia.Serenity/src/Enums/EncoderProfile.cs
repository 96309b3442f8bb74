// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code names.
namespace Dranetia.Serenity.Enums
{
    /// <summary>The profile of a video encoder.</summary>
    public enum EncoderProfile
    {
        Baseline,
        Main,
        Extended,
        High
    }
}
