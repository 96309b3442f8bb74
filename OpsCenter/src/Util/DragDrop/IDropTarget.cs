namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    using System.Windows;

    /// <summary>
    /// Interface that defines how a control can respond to a drop event
    /// </summary>
    public interface IDropTarget
    {
        /// <summary>
        /// Determines if the idnetified control can handle the dragged object. The control must return true
        /// if it can handle the object or false if it cannot.
        /// </summary>
        /// <param name="dragObject">The object being dragged</param>
        /// <returns>True if the control can handle the dragged object, false otherwise</returns>
        bool CanDrop(IDataObject dragObject);

        /// <summary>
        /// Performs the default actions for handling the dragged object.
        /// </summary>
        /// <param name="dragObject">The object being dragged</param>
        /// <returns>True if handled, false otherwise</returns>
        bool Drop(IDataObject dragObject);
    }
}
