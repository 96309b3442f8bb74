// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the in-memory store of one system.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Resources;

    /// <summary>The resources one system holds; what clients save or delete changes it.</summary>
    public class SerenityStore
    {
        private readonly object _lock = new object();
        private readonly List<ModifiableResource> _resources = new List<ModifiableResource>();

        internal bool Save(ModifiableResource resource)
        {
            lock (_lock)
            {
                if (!_resources.Contains(resource))
                {
                    _resources.Add(resource);
                }
            }

            return true;
        }

        internal bool Delete(ModifiableResource resource)
        {
            lock (_lock)
            {
                return _resources.Remove(resource);
            }
        }
    }
}
