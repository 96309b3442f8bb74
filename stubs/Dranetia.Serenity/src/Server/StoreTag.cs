// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a tag or folder tag a system holds.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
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

        public string ID { get; internal set; }

        public string Name { get; set; }

        public string Owner { get; }

        public string OwnerUPN => Owner;

        public bool Folder { get; }

        public string ParentId { get; set; }

        /// <summary>The ids of the resources the tag is linked to.</summary>
        internal HashSet<string> ResourceIds { get; } = new HashSet<string>();

        public ICollection<string> LinkedResourceIds => ResourceIds;

        internal bool VisibleTo(string userName) => Owner == null || string.Equals(Owner, userName, StringComparison.OrdinalIgnoreCase);

        /// <summary>The links as last saved, to tell the linked and unlinked resources on the next save.</summary>
        private HashSet<string> _savedResourceIds = new HashSet<string>();

        internal override bool SaveToStore()
        {
            // The links are taken as saved with the tag: the next save tells what changed since.
            var linked = ResourceIds.Except(_savedResourceIds).ToList();
            var unlinked = _savedResourceIds.Except(ResourceIds).ToList();
            _savedResourceIds = new HashSet<string>(ResourceIds);
            if (!Store.Save(this, Store.TagList, null, ID, null))
            {
                return false;
            }

            Store.Publish("system/tag_modified", ID, null);
            PublishLinks(linked, "system/tag_linked");
            PublishLinks(unlinked, "system/tag_unlinked");
            return true;
        }

        /// <summary>Takes the current links as saved (a tag made with its links).</summary>
        internal void LinksSaved() => _savedResourceIds = new HashSet<string>(ResourceIds);

        /// <summary>One event a resource, naming the tag and the resource, as clients read them.</summary>
        private void PublishLinks(IEnumerable<string> resourceIds, string situationType)
        {
            foreach (var resourceId in resourceIds.ToList())
            {
                Store.Publish(situationType, resourceId, null, Owner, new Dictionary<string, object>
                {
                    ["tag_id"] = ID,
                    ["tag_name"] = Name,
                    ["resource_id"] = resourceId,
                });
            }
        }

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
