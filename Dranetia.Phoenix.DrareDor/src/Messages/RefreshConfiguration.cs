/*
 * Carries a device list through the MvvmLight messenger, exposing the constructor's list reference
 * through a read-only property.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;

namespace Dranetia.Phoenix.DrareDor.Messages
{
    public class RefreshConfiguration : MessageBase
    {
        public RefreshConfiguration(IList<ICanConfig> devices)
        {
            Devices = devices;
        }

        public IList<ICanConfig> Devices { get; }
    }
}
