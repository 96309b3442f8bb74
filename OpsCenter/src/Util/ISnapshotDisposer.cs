namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Methods to initialize the snapshot disposer client
    /// </summary>
    public interface ISnapshotDisposer
    {
        /// <summary>
        /// Subscribes to snapshot messages.
        /// </summary>
        void Initialize();
    }
}
