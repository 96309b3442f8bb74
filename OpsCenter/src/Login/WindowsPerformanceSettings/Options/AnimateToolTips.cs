/*
 * Tooltip animation as a Win32 system-parameter option, giving the base class the SPI
 * tooltip-animation get and set codes and false as the optimal value, so animation counts as off.
 */
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class AnimateToolTips : Win32PerformanceOption
    {
        private const bool OPTIMAL_ANIMATETOOLTIPS = false;

        protected override SPI GetOption
        {
            get { return SPI.SPI_GETTOOLTIPANIMATION; }
        }

        protected override SPI SetOption
        {
            get { return SPI.SPI_SETTOOLTIPANIMATION; }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_ANIMATETOOLTIPS; }
        }
    }
}
