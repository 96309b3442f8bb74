/*
 * Combo box open animation as a Win32 system-parameter option: it supplies the get and set SPI
 * codes to the Win32PerformanceOption base and names turned-off as the optimal value.
 */
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class AnimateComboBoxes : Win32PerformanceOption
    {
        private const bool OPTIMAL_ANIMATECOMBOBOX = false;

        protected override SPI GetOption
        {
            get { return SPI.SPI_GETCOMBOBOXANIMATION; }
        }

        protected override SPI SetOption
        {
            get { return SPI.SPI_SETCOMBOBOXANIMATION; }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_ANIMATECOMBOBOX; }
        }
    }
}
