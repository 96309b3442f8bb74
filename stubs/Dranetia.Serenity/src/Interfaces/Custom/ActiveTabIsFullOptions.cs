// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum of the user preferences.
namespace Dranetia.Serenity.Interfaces.Custom
{
    /// <summary>Where a source goes when the active tab has no empty cell.</summary>
    public enum ActiveTabIsFullOptions
    {
        OpenNewGrid,
        AssignToNextOverlappingCell,
    }
}
