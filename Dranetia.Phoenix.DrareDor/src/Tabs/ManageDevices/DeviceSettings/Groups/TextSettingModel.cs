using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
    /// <summary>
    /// A read-only text setting. The optional flag is passed at construction to italicize it.
    /// </summary>
    public class TextSettingModel : DeviceSettingModel
    {
        public TextSettingModel(bool italicize = false)
        {
            Italicize = italicize;
        }

        /// <summary>
        /// Indicates whether this <see cref="DeviceSettingModel"/> label and raw data should be italicized
        /// </summary>
        public bool Italicize { get; set; }
    }
}
