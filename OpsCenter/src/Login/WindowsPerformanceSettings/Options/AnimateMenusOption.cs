/*
 * Menu animation as a Win32 system-parameter option: the SPI_GETMENUANIMATION and
 * SPI_SETMENUANIMATION codes go to the base class, and the optimal value is false, meaning no
 * animation.
 */
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class AnimateMenusOption : Win32PerformanceOption
    {
        private const bool OPTIMAL_ANIMATEMENUS = false;

        protected override SPI GetOption
        {
            get { return SPI.SPI_GETMENUANIMATION; }
        }

        protected override SPI SetOption
        {
            get { return SPI.SPI_SETMENUANIMATION; }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_ANIMATEMENUS; }
        }
    }
}
