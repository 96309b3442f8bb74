using GalaSoft.MvvmLight.Messaging;
using WpfUsbHidLibrary.Devices.GSeriesKeyboard;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Message to indicate some key activity on KBD.
    /// </summary>
    public class KeyboardSpecialKeyMessage : MessageBase
    {
        /// <summary>
        /// Carries both the G and M key values from the keyboard device.
        /// </summary>
        public KeyboardSpecialKeyMessage(GKeys gKey, MKeys mKey)
        {            
            GKey = gKey;
            MKey = mKey;
        }

        public GKeys GKey { get; set; }

        public MKeys MKey { get; set; }
    }
}
