namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    using System.Windows;

    using Dranetia.Phoenix.UI.Prime;

    /// <summary>
    /// Creates the prime window and positions it from saved context.
    /// </summary>
    public interface IPrimeWindowComponent
    {
        /// <summary>
        /// Show a new PrimeWindow.
        /// </summary>
        /// <param name="windowPosition">The position to load the window.</param>
        /// <param name="height">The height of the prime window.</param>
        /// <returns>The prime window.</returns>
        PrimeWindow NewPrimeWindow(Point? windowPosition, double? height);

        /// <summary>
        /// Updates the given PrimeWindow position and helpful context information from a window context.
        /// </summary>
        /// <param name="windowContext">The window context from a saved physical window.</param>
        /// <returns>The prime window.</returns>
        PrimeWindow UpdatePrimeWindowLocation(WindowContext windowContext);
    }
}
