namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// set of operations that affect the behavior of other TC objects
    /// </summary>
    public interface ILinkedPtzOperations
    {
        /// <summary>
        /// When true, a centering request affects all cameras and not only the ones bound to this
        /// object.
        /// </summary>
        bool IsInLinkedPtzMode { get; }

        /// <summary>
        /// Centers cameras bound to this TC on the provided x / y / z coordinates. If we're in
        /// linked PTZ mode, all cameras will be centered on the specified point
        /// </summary>
        void CenterLinkedCamerasOnPoint(double x, double y, double z);
    }
}
