/*
 * Generic contract that asynchronously updates from a source of type T.
 */
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.UpdateManagers
{
    public interface IUpdateManager<T>
    {
        Task Update(T source);
    }
}
