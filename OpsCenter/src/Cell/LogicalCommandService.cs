using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// A logical command (from a key, a device or a plug-in) that runs every handler registered for it.
    /// </summary>
    public class LogicalCommandService
    {
        private readonly List<Action> _handlers = new List<Action>();

        public void Register(Action handler) => _handlers.Add(handler);

        public void Unregister(Action handler) => _handlers.Remove(handler);

        public void Clear() => _handlers.Clear();

        public void Execute()
        {
            foreach (var handler in _handlers.ToArray())
            {
                handler();
            }
        }
    }
}
