using System;
using System.Windows;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
	/// <summary>
	/// The cell object that determines ptz functionality. There are 3 ways to turn ptz on:
	/// <see cref="Dranetia.Phoenix.UI.Cell.Mouse.CellDragPtzController"/> - a user initiated drag motion on the cell (e.g. dragging from right to left will pan to the right)
	/// <see cref="Dranetia.Phoenix.UI.Cell.Mouse.CellClickPtzController"/> - a user initiated click or larger drag (e.g. clicking on a point or larger drag like a click and drag with a defined draw like a box) to pan, tilt, and/or zoom
    /// <see cref="Dranetia.Phoenix.UI.Cell.Mouse.CellMousePtzController.PtzController"/> - programmatically initiated (e.g. TurnPtzOn called directly)
	/// </summary>
	public interface ICanPtz
	{
        /// <summary>
        /// The controller that sends pan, tilt and zoom commands for this cell.
        /// </summary>
        IPtzController PtzController { get; }
        //if ptz mode is set to auto (mouse dragging the video will turn on ptz) or joystick/keyboard are the source, return true
        bool IsInPtzMode { get; }
        bool IsPtzStatus { get; }
        Guid Id { get; }
        /// <summary>
        /// Tells whether this cell's controller is the primary one in use.
        /// </summary>
        bool IsPrimaryControllerActive { get; }
        void OnException(Exception exception);
        VideoRotation VideoRotation { get; }
        void TurnPtzOn();
        bool IsPtzAvailable { get; }
        bool IsInLinkedPtzMode { get; }
        /// <summary>
        /// Centers every linked camera on the point.
        /// </summary>
        void CenterLinkedPtzCameras(Point point);
        ILinkedPtzOperations LinkedPtzOperations { get; }
    }
}
