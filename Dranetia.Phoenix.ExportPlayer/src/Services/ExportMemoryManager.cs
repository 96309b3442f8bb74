using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Util;

namespace Dranetia.Phoenix.ExportPlayer.Services
{
    /// <summary>
    /// The player's memory manager: it tracks the video controllers it is handed without keeping them alive, and
    /// on clean-up disposes those still alive.
    /// </summary>
    internal class ExportMemoryManager : IMemoryManager
    {
        private readonly ConcurrentDictionary<string, WeakReference> _registered = new ConcurrentDictionary<string, WeakReference>();

        public string Register(object obj)
        {
            var key = Guid.NewGuid().ToString();
            _registered[key] = new WeakReference(obj);
            return key;
        }

        public bool Unregister(string registrationKey) => registrationKey != null && _registered.TryRemove(registrationKey, out _);

        public Task CleanupAsync()
        {
            var alive = _registered.Values.Select(reference => reference.Target).OfType<IDisposable>().ToList();
            _registered.Clear();
            alive.ForEach(obj => obj.Dispose());
            return Task.CompletedTask;
        }
    }
}
