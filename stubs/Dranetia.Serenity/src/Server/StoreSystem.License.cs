// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the system's licence.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        public Task<ISerLicense> GetLicenseAsync() => Task.FromResult<ISerLicense>(StoreLicense.Of(_store));
    }
}
