using Functional.Option;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    /// <summary>
    /// Every coordinate taking a percent uses 0 to 100, not 0 to 1; the Option results are empty
    /// when no immersive video is available.
    /// </summary>
    public interface IImmersivePtzOperationsCore
    {
        /// <summary>
        /// Gets the absolute coordinates for a sub cell.  If the immersive video is only displayed
        /// on the Top sub cell, Top and None are the same and this function will return the abs
        /// coords for Top sub cell. No coords are returned for Bottom.
        /// </summary>
        /// <param name="subCell">The sub cell</param>
        /// <returns>The coordinates if available</returns>
        Task<Option<Coordinates>> GetAbsoluteCoordinates(SubCell subCell);

        /// <summary>
        /// Given specified sub cell, get the absolute coords for the video(s) under location 
        /// of the cell coords.
        /// </summary>
        Task<Option<Coordinates>> GetAbsoluteCoordsFromCellCoords(double xPercent, double yPercent, SubCell subCell);

        /// <summary>
        /// Given specified sub cell, get the cell coords for the location 
        /// of the absolute coords.
        /// </summary>
        Task<Option<Coordinates>> GetCellCoordsFromAbsoluteCoords(double x, double y, SubCell subCell);

        /// <summary>
        /// Gets the divider values. If no divider, you'll get 0.
        /// </summary>
        /// <returns>The values for the divider or zeroes if no immersive video.</returns>
        Task<Option<DividerValues>> GetDividerValues();

        /// <summary>
        /// Sets the divider position of the immersive video.  If the divider is currently off, it
        /// will be turned on.  If the immersive video has changed since the updater last updated,
        /// this will fail.  The divider is horizontal only.
        /// </summary>
        /// <param name="yPercent">The percent (0...100) from the top of the immersive video square</param>
        /// <returns>True if success, false otherwise.</returns>
        Task<bool> SetDividerPosition(double yPercent);

        /// <summary>
        /// Gets the current cell layout
        /// </summary>
        Task<Option<CellLayout>> GetCellLayout();

        /// <summary>
        /// Sets the cell layout
        /// </summary>
        Task<bool> SetCellLayout(CellLayout layout);

        /// <summary>
        /// Called when the cell layout has been changed
        /// </summary>
        event EventHandler<CellLayoutChangedEventArgs> CellLayoutChanged;

        /// <summary>
        /// Sets the absolute coordinates and zoom level in the control
        /// </summary>
        /// <param name="x">The x coordinate</param>
        /// <param name="y">The y coordinate</param>
        /// <param name="z">The zoom level</param>
        /// <param name="subCell">The subcell representing top or bottom.</param>
        /// <returns>True if success, false otherwise.</returns>
        Task<bool> SetAbsoluteCoords(double x, double y, double z, SubCell subCell);

        /// <summary>
        /// Sets the velocity in the control
        /// </summary>
        /// <param name="vx">X velocity</param>
        /// <param name="vy">Y velocity</param>
        /// <param name="vz">z velocity</param>
        /// <returns>The task to complete.</returns>
        Task SetVelocities(double vx, double vy, double vz);

        /// <summary>
        /// Zoom in or out based on the cell coordinates. For example, if the viewpoint is zoomed out and
        /// spanning 1x2 video in the middle of the immersive video, and the user clicks directly in the middle of
        /// the immersive video, this function will zoom in on both of the videos spanned.
        /// </summary>
        /// <param name="xPercent">The x coordinate percent (0-100)</param>
        /// <param name="yPercent">The y coordinate percent (0-100)</param>
        /// <param name="zoomIncrement">
        /// A positive number indicates zoom in while a negative number indicates zoom out.  Must
        /// be greater than the zoom boundary and less than the full immersive view (square).
        /// </param>
        /// <returns>Task to represent the async chain of events</returns>
        Task SetZoomUnderCellCoords(double xPercent, double yPercent, double zoomIncrement);

        /// <summary>
        /// Drags the immersive view from on place to the next.
        /// </summary>
        /// <param name="from">From point in immersive view coordinates (0-100, both x and y)</param>
        /// <param name="to">To point in immersive view coordinates (0-100, both x and y)</param>
        /// <param name="slide">False if you want the old slow behavior. True if you want the new fast behavior.</param>
        /// <returns>Task with result information</returns>
        Task Drag(Point from, Point to, bool slide);

        /// <summary>
        /// Sets an indicator showingh the linked PTZ position relative to the viewport
        /// </summary>
        /// <param name="isEnabled">True to enable the indicator</param>
        /// <param name="color">Nullable.  If null or not included, will use existing color in HighlightBorderColor.</param>
        Task SetShowLinkedPtzIndicator(bool isEnabled, Color? color = null);

        /// <summary>
        /// Sets the visibility of an indicator showing the immersive view's relative position inside
        /// the entire immersive video.
        /// </summary>
        /// <param name="show">True to show, false to hide.</param>
        /// <returns>Task with result information</returns>
        Task SetImmersivePositionIndicator(bool show);
    }
}
