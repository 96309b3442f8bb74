// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a tag or folder tag a system holds.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    /// <summary>A tag; a private one has an owner and only its owner sees it.</summary>
    public class StoreTag : ModifiableResource, ISerTag
    {
        internal StoreTag(SerenityStore store, string name, string owner, bool folder, string parentId)
        {
            Store = store;
            ID = Guid.NewGuid().ToString();
            Name = name;
            Owner = owner;
            Folder = folder;
            ParentId = parentId;
        }

        public string ID { get; }

        public string Name { get; set; }

        public string Owner { get; }

        public string OwnerUPN => Owner;

        public bool Folder { get; }

        public string ParentId { get; set; }

        /// <summary>The ids of the resources the tag is linked to.</summary>
        internal HashSet<string> ResourceIds { get; } = new HashSet<string>();

        public ICollection<string> LinkedResourceIds => ResourceIds;

        internal bool VisibleTo(string userName) => Owner == null || string.Equals(Owner, userName, StringComparison.OrdinalIgnoreCase);

        internal override bool SaveToStore() => Store.Save(this, Store.TagList, null, ID, null) && Store.Publish("system/tag_modified", ID, null) != null;

        internal override bool DeleteFromStore()
        {
            var removed = Store.Delete(this, Store.TagList, null, ID);
            if (removed)
            {
                Store.Publish("system/tag_removed", ID, null);
            }

            return removed;
        }
    }
}
