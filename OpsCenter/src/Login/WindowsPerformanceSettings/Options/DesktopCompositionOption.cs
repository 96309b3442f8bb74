/*
 * Desktop composition state, handled directly through Win32 rather than SPI codes: the getter
 * reads IsDwmCompositionEnabled, the setter calls DwmEnableComposition, and false is optimal.
 */
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class DesktopCompositionOption : PerformanceOption<bool>
    {
        private const bool OPTIMAL_DWNCOMPOSITION = false;

        public override bool CurrentValue
        {
            get { return Win32.IsDwmCompositionEnabled; }
            set { Win32.DwmEnableComposition(value); }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_DWNCOMPOSITION; }
        }
    }
}
