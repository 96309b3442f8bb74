/*
 * Smooth scrolling of list boxes as a Win32 system-parameter option: the base class reads and
 * writes it with the list box smooth-scrolling SPI codes, and the optimal value is false.
 */
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class ListBoxSmoothScrollingOption : Win32PerformanceOption
    {
        private const bool OPTIMAL_LISTBOXSMOOTHSCROLLING = false;

        protected override SPI GetOption
        {
            get { return SPI.SPI_GETLISTBOXSMOOTHSCROLLING; }
        }

        protected override SPI SetOption
        {
            get { return SPI.SPI_SETLISTBOXSMOOTHSCROLLING; }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_LISTBOXSMOOTHSCROLLING; }
        }
    }
}
