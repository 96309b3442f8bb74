/*
 * A handler whose every operation finishes at once without doing anything. All members are
 * virtual, so subclasses replace only what they need.
 */
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public class NullHandler : IHandler
    {
        public virtual Task Handle(Message message, Guid batchId)
        {
            return Task.CompletedTask;
        }

        public virtual Task Delete()
        {
            return Task.CompletedTask;
        }

        public virtual Task ClearOtherBatches(Guid batchId)
        {
            return Task.CompletedTask;
        }
    }
}
