// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the device (recorder) of a data storage.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDataStorage
    {
        /// <summary>The device the storage is on, as the run or the test set it (null when none is).</summary>
        public Task<ISerDevice> GetDeviceAsync() => Task.FromResult(EmbeddedDevice);
    }
}
