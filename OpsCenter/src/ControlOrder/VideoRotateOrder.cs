using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.ControlOrder
{
    /// <summary>
    /// Control order to rotate a video cell
    /// </summary>
    public class VideoRotateOrder : TabControlOrder
    {
        /// <summary>
        /// Zero-based position of the target cell in the tab's layout, looked up when the order
        /// executes.
        /// </summary>
        private readonly int _cellIndex;
        private readonly VideoRotation _rotation;

        /// <summary>
        /// Create a VideoRotateOrder
        /// </summary>
        /// <param name="cellIndex">Index of the video cell to rotate</param>
        /// <param name="videoRotation">Rotation to set </param>
        public VideoRotateOrder(int cellIndex, int videoRotation)
        {
            _cellIndex = cellIndex;

            if (!Enum.IsDefined(typeof(VideoRotation), (VideoRotation)videoRotation))
            {
                throw new ArgumentException(string.Format("{0} is not a valid rotation value.", videoRotation));
            }

            _rotation = (VideoRotation)videoRotation;
        }

        /// <summary>
        /// Rotate a video cell
        /// </summary>
        /// <param name="tabViewModel">The tab with the video cell</param>
        /// <returns>
        /// A task that completes after the order has been executed.
        /// </returns>
        public override Task Execute(Tab.TabViewModel tabViewModel)
        {
            if (tabViewModel == null)
            {
                throw new ArgumentNullException(string.Format("{0}", "tabViewModel"));
            }

            // Looks the cell up by index at execution time, so the order follows whatever view
            // model currently fills that layout position.
            var videoCell = GetViewModelByIndex<VideoCellViewModelBase>(_cellIndex, tabViewModel);

            // Attempt to set the rotation using a command already present for this scenario
            videoCell.CellContextMenuViewModel.RotateCommand.Execute(_rotation);

            // The rotation is applied synchronously, so the returned task has already completed.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Get information about the control order.
        /// </summary>
        /// <returns>
        /// String containing information about the control order.
        /// </returns>
        public override string ToString()
        {
            // Reports the order as "VideoControlOrder", so log lines for rotation orders carry
            // that name.
            return string.Format("{0} - Cell: {1}, Rotation: {2}.", "VideoControlOrder", _cellIndex, _rotation);
        }
    }
}
