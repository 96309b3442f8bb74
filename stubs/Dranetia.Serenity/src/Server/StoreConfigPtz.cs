// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the PTZ setting of a data source's
// encoder; saving it sets the protocol, and a camera with a protocol other than Disabled is a PTZ camera.
namespace Dranetia.Serenity.Server
{
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public class StoreConfigPtz : ModifiableResource, ISerConfigPtz
    {
        private readonly StoreDataSource _dataSource;

        internal StoreConfigPtz(StoreDataSource dataSource)
        {
            _dataSource = dataSource;
            Store = dataSource.Store;
        }

        public PtzControlProtocol Protocol { get; set; }

        internal override PermissionId? EditPermission => PermissionId.ManageDevices;

        internal override bool SaveToStore()
        {
            _dataSource.PtzProtocol = Protocol;
            _dataSource.IsPTZ = Protocol != PtzControlProtocol.Disabled;
            return _dataSource.SaveOwn();
        }
    }
}
