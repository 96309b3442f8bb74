// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the system's licence.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        /// <summary>The store's licence decides, whichever session asks: only a test's own call licenses a system.</summary>
        public bool IsLicensed => StoreLicense.Of(_host).System_Type != SystemType.Unlicensed;

        public Task<ISerLicense> GetLicenseAsync() => Task.FromResult<ISerLicense>(StoreLicense.Of(_store));
    }
}
