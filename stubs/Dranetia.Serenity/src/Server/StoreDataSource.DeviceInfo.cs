// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the device facts a data source reports.
namespace Dranetia.Serenity.Server
{
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDataSource
    {
        public ISerDeviceInfo DeviceInfo => new StoreDeviceInfo(_device?.DeviceType == Dranetia.Serenity.Interfaces.DeviceType.Panoramic);

        private sealed class StoreDeviceInfo : ISerDeviceInfo
        {
            public StoreDeviceInfo(bool isImmersive)
            {
                IsImmersive = isImmersive;
            }

            public bool IsImmersive { get; }
        }
    }
}
