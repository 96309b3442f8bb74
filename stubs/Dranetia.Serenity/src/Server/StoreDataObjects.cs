// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the data objects a user sees.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Resources.Requests;

    internal class StoreDataObjects : SerCollectionBase<SerDataObject>, ISerDataObjects
    {
        private readonly SerenityStore _store;
        private readonly string _owner;
        private readonly StoreUser _user;

        public StoreDataObjects(SerenityStore store, string owner, StoreUser user, List<SerDataObject> items)
        {
            _store = store;
            _owner = owner;
            _user = user;
            Items = items;
        }

        public bool HasManageViewsPermission => _user?.Holds(Dranetia.Serenity.Interfaces.PermissionId.ManageViews) == true;

        public Task<bool> AddDataObjectAsync(SerNewDataObjectRequest request)
        {
            var dataObject = new SerDataObject
            {
                Id = Guid.NewGuid().ToString(),
                ClientType = request.ClientType,
                Data = request.Data,
                Owner = request.Global ? null : _owner,
                Store = _store,
            };
            dataObject.SaveAsync();
            Items.Add(dataObject.HandedTo(_user));
            return Task.FromResult(true);
        }
    }
}
