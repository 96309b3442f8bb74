namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    using System;
    using System.Windows;

    /// <summary>
    /// Interface that defines a control can be initiate a DragDrop action
    /// </summary>
    public interface IDragSource
    {
        /// <summary>
        /// Determines if the control can start a drag. Called by DropDropManager when it detects the user has
        /// dragged the mouse or finger over a threshold distance.
        /// </summary>
        /// <param name="source">The FrameworkElement used as a drag source</param>
        /// <returns>True if the control can initiate a drag action, false otherwise</returns>
        /// <remarks>Some controls may include other UI elements that can originate a drag, but the control may not want
        /// to use this element as a source for dragdrop (for example a close button on a window). This method allows
        /// the control in question to determine if the supplied FrameworkElement is a valid source.</remarks>
        bool CanStartDrag(FrameworkElement source);

        /// <summary>
        /// Called if CanStartDrag returns true. The control is required to create the object that will be 
        /// used as the dragged object.
        /// </summary>
        /// <param name="source">The FrameworkElement used as a drag source</param>
        /// <returns>The object to be dragged.</returns>
        object GetDragObject(FrameworkElement source);

        /// <summary>
        /// Get the type of of the drag object  
        /// </summary>
        /// <returns></returns>
        Type GetDragObjectType();

        /// <summary>
        /// Called once the drag operation has terminated.
        /// </summary>
        /// <param name="result">The result of the drag operation.</param>
        /// <param name="dragObject">The object that was dragged</param>
        /// <param name="newDropWindowCoords">Only set if the drop result initiated a new window.  Contains the sceen coords of the new window.
        /// If the result is something other than a new window, this is set to an empty rect</param>
        void DragCompleted(DragDropEffects result, IDataObject dragObject, Rect newDropWindowCoords);
    }
}
