/*
 * Animation when windows are minimized and maximized, read and written with the SPI_GETANIMATION
 * and SPI_SETANIMATION codes; it derives from Win32AnimationPerformanceOption instead of
 * Win32PerformanceOption, and its optimal value is false.
 */
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class AnimateMinimizingAndMaximizingWindows : Win32AnimationPerformanceOption
    {
        private const bool OPTIMAL_ANIMATEMINIMIZINGMAXIMIZINGWINDOWS = false;

        protected override SPI GetOption
        {
            get { return SPI.SPI_GETANIMATION; }
        }

        protected override SPI SetOption
        {
            get { return SPI.SPI_SETANIMATION; }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_ANIMATEMINIMIZINGMAXIMIZINGWINDOWS; }
        }
    }
}
