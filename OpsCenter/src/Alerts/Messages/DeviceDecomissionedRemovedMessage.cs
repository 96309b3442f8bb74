/*
 * Message carrying a device ID; the ID is assigned once in the constructor and is read-only
 * afterwards.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class DeviceDecomissionedRemovedMessage : MessageBase
    {
        public string DeviceId { get; private set; }

        public DeviceDecomissionedRemovedMessage(string deviceId)
        {
            DeviceId = deviceId;
        }
    }
}
