/*
 * Describes an asynchronous load of a T that can be cancelled and queried for cancellation.
 */
using System.Threading.Tasks;

namespace VxMap.Business.Models
{
    public interface ILoadMapRequest<T>
    {
        Task Cancel();
        bool IsCancelled { get; }
        Task<T> Load();
    }
}
