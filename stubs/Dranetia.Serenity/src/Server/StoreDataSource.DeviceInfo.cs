// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the device facts a data source keeps.
namespace Dranetia.Serenity.Server
{
    using Dranetia.Serenity.Resources;

    public partial class StoreDataSource
    {
        public Dranetia.Phoenix.Interfaces.Devices.IStreamingDeviceInfo DeviceInfo { get; set; } = new SerDeviceInfo();
    }
}
