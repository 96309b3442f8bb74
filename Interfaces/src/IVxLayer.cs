namespace Interfaces
{
    /// <summary>
    /// A layer that the map holds: visibility, labels, and whether it shows tooltips.
    /// </summary>
    public interface IVxLayer
    {
        bool IsVisible { get; set; }

        bool IsLabelVisibilityEnabled { get; set; }

        bool HasToolTipDefinition { get; }
    }
}
