/*
 * Handles batch-tagged messages, can clear every batch except one, and has an async Delete.
 */
using System.Threading.Tasks;

using Dranetia.Phoenix.UI.Tucson.Core.Messages;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public interface IHandler
    {
        Task Handle(Message message, System.Guid batchId);

        Task Delete();

        Task ClearOtherBatches(System.Guid batchId);
    }
}
