using GongSolutions.Wpf.DragDrop;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    /// <summary>
    /// All tab lists should implement this interface, even if its implementation is empty
    /// </summary>
    public interface IDragDropListControl
    {
        /// <summary>
        /// Runs before a drop is applied, so the list can inspect or change the drop through
        /// BeforeDropArgs.
        /// </summary>
        void OnBeforeDrop(IDropInfo dropInfo, BeforeDropArgs bda);

        /// <summary>
        /// Runs after the drop has been applied to the list.
        /// </summary>
        void OnDropOccurred(IDropInfo dropInfo);
    }
}
