/*
 * Fading of a menu item after it is chosen, as a Win32 system-parameter option using the
 * selection-fade SPI codes for reading and writing, with false as the optimal value.
 */
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class FadeOutMenuAfterSelectionOption : Win32PerformanceOption
    {
        private const bool OPTIMAL_FADEOUTMENUAFTERSELECTION = false;

        protected override SPI GetOption
        {
            get { return SPI.SPI_GETSELECTIONFADE; }
        }

        protected override SPI SetOption
        {
            get { return SPI.SPI_SETSELECTIONFADE; }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_FADEOUTMENUAFTERSELECTION; }
        }
    }
}
