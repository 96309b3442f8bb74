// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the PTZ controller and PTZ configuration of
// a data source.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreDataSource
    {
        private StorePtzController _ptzController;

        /// <summary>The control protocol of a camera the server steers through its encoder; null where it has no such setting.</summary>
        public PtzControlProtocol? PtzProtocol { get; set; }

        /// <summary>A PTZ camera has a controller, so has an immersive one (its presets) and one with linked PTZ cameras (it steers them).</summary>
        public bool HasPtzController => IsPTZ || DeviceInfo?.IsImmersive == true || LinkedPtzInfo?.Count > 0;

        /// <summary>The data source's PTZ controller, made once and kept with its position, presets and lock (a copy's is the store's own data source's); null without one.</summary>
        public ISerPtzController EmbeddedPtzController =>
            Origin is StoreDataSource own ? own.EmbeddedPtzController : HasPtzController ? _ptzController ?? (_ptzController = new StorePtzController(this)) : null;

        public Task<ISerPtzController> GetPtzControllerFromCache() => Task.FromResult(EmbeddedPtzController);

        public Task<ISerPtzController> GetPtzControllerFromServer() => Task.FromResult(EmbeddedPtzController);

        /// <summary>The store holds the camera itself, so what it says of PTZ is always current.</summary>
        public Task EnsurePtzCapabilitiesAreAccurate() => Task.CompletedTask;

        public Task<ISerConfigPtz> GetConfigPtzAsync() =>
            Task.FromResult<ISerConfigPtz>(PtzProtocol.HasValue ? new StoreConfigPtz(this) { Protocol = PtzProtocol.Value }.HandedTo(Holder) : null);
    }
}
