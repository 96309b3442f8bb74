namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>A queued task that a newer equal task may take the place of (see the task queues that hold them).</summary>
    public interface ISwappable<in T>
    {
        bool CanSwap { get; }

        void OnSwapped();
    }
}
