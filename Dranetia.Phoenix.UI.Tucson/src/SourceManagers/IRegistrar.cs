/*
 * Registers an element under an integer id asynchronously; unregistering needs only the element.
 */
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.SourceManagers
{
    public interface IRegistrar
    {
        Task RegisterAsync(Controls.IElement source, int id);

        void UnRegister(Controls.IElement source);
    }
}
