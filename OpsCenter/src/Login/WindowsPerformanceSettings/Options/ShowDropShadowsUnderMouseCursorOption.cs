/*
 * Shadow drawn under the mouse cursor as a Win32 system-parameter option, read with
 * SPI_GETCURSORSHADOW and written with SPI_SETCURSORSHADOW through the base class, and optimal
 * when false.
 */
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class ShowDropShadowsUnderMouseCursorOption : Win32PerformanceOption
    {
        private const bool OPTIMAL_SHOWDROPSHADOWUNDERMOUSECURSOR = false;

        protected override SPI GetOption
        {
            get { return SPI.SPI_GETCURSORSHADOW; }
        }

        protected override SPI SetOption
        {
            get { return SPI.SPI_SETCURSORSHADOW; }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_SHOWDROPSHADOWUNDERMOUSECURSOR; }
        }
    }
}
