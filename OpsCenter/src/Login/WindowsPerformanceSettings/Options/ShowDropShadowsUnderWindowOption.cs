/*
 * Drop shadows under windows as a Win32 system-parameter option: it provides the SPI_GETDROPSHADOW
 * and SPI_SETDROPSHADOW codes to the base class and treats false as optimal.
 */
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class ShowDropShadowsUnderWindowOption : Win32PerformanceOption
    {
        private const bool OPTIMAL_SHOWDROPSHADOWS = false;

        protected override SPI GetOption
        {
            get { return SPI.SPI_GETDROPSHADOW; }
        }

        protected override SPI SetOption
        {
            get { return SPI.SPI_SETDROPSHADOW; }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_SHOWDROPSHADOWS; }
        }
    }
}
