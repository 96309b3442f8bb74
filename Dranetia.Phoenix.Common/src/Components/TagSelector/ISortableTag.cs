namespace Dranetia.Phoenix.Common.Components.TagSelector
{
    /// <summary>A tag the selector sorts by name.</summary>
    public interface ISortableTag
    {
        string Name { get; }
    }
}
