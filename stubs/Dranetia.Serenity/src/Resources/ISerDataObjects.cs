// Stand-in for the video server's client SDK (Dranetia.Serenity): the data objects (saved client state) of a user.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources.Requests;

    public interface ISerDataObjects
    {
        List<SerDataObject> Items { get; set; }

        bool HasManageViewsPermission { get; }

        Task<bool> AddDataObjectAsync(SerNewDataObjectRequest request);
    }
}
