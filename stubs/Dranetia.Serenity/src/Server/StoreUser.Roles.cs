// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the roles a user holds.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreUser
    {
        /// <summary>The roles set on <see cref="Roles"/>; none when none were set.</summary>
        public Task<IList<ISerRole>> GetRolesAsync() => Task.FromResult<IList<ISerRole>>(Roles ?? new List<ISerRole>());
    }
}
