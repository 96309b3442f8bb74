using System;
using System.Collections.Generic;
using System.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    /// <summary>
    /// Something that manages Monitor configurations <see cref="Monitor"/>
    /// </summary>
    public interface IMonitorManager
    {
        /// <summary>
        /// Enumerable collection of monitors known to the Monitor Manager
        /// </summary>
        IEnumerable<Monitor> Monitors { get; }

        /// <summary>
        /// Determine what monitors in a given region of the virtual desktop. The return value
        /// is a collection of tuples. The first item identifies the monitor, and the second
        /// gives a rectangle within the virtual desktop in which the intersection occurs.
        ///
        /// Probably don't have a use case for overlaps in virtual desktop space. Maybe it
        /// does make sense to have overlaps in a tile wall space. The primary reason it is
        /// returned here is to avoid another iteration of Monitors in a function that checks
        /// the return value to step through all monitors it intersects.
        /// </summary>
        /// <param name="region">the region of the virtual desktop we're considering</param>
        /// <returns>a tuple of (monitorConfigCollection.Monitor, intersection on virtual desktop)</returns>
        IEnumerable<Tuple<Monitor, Rect>> GetIntersections(Rect region);

        /// <summary>
        /// Verifies that the provided monitor list matches the monitors of this computer.
        /// </summary>
        /// <param name="monitorList">the monitor list to check</param>
        /// <returns>true if the monitor list provided is verified with this computer's monitors, false otherwise</returns>
        bool VerifyMonitors(IList<Monitor> monitorList);
    }
}
