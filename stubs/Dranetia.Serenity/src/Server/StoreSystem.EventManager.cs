// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a system's event service, which hands out
// the same notifiers as the system itself.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        public ISerEventManager EventManager => new SystemEventManager(this);

        private class SystemEventManager : ISerEventManager
        {
            private readonly StoreSystem _system;

            public SystemEventManager(StoreSystem system)
            {
                _system = system;
            }

            public Task<ISerEventNotifier> GetSerEventNotifierAsync(bool includeClientEvents) => _system.GetSerEventNotifierAsync(includeClientEvents);
        }
    }
}
