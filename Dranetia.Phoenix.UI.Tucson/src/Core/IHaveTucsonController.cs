/*
 * Exposes the TucsonController associated with the implementing object.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public interface IHaveTucsonController
    {
        ITucsonController TucsonController { get; }
    }
}
