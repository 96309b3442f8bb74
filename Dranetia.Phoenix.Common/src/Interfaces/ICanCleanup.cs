namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>An object that its owner cleans up when done with it, and that tells whether that has happened.</summary>
    public interface ICanCleanup
    {
        bool IsCleanedUp { get; }
    }
}
