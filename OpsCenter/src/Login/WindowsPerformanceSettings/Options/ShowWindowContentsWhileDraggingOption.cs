using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class ShowWindowContentsWhileDraggingOption : Win32PerformanceOption
    {
        /// <summary>
        /// Like the other visual effects, the optimal value here is off (only the outline is dragged).
        /// </summary>
        private const bool OPTIMAL_SHOWWINDOWCONTENTSWHILEDRAGGING = false;

        protected override SPI GetOption
        {
            get { return SPI.SPI_GETDRAGFULLWINDOWS; }
        }

        protected override SPI SetOption
        {
            get { return SPI.SPI_SETDRAGFULLWINDOWS; }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_SHOWWINDOWCONTENTSWHILEDRAGGING; }
        }

        public override bool CurrentValue
        {
            get
            {
                var retval = false;
                // Flags are None, so reading never writes anything.
                Win32.SystemParametersInfo(GetOption, 0, out retval, SPIF.None);
                Win32.GetLastError();
                return retval;
            }
            set
            {
                // The new value is passed as the uint parameter, 1 or 0; UpdateINIFile keeps
                // it in the user profile.
                Win32.SystemParametersInfo(SetOption, (uint) (value ? 1 : 0), value, SPIF.UpdateINIFile);
                Win32.GetLastError();
            }
        }
    }
}
