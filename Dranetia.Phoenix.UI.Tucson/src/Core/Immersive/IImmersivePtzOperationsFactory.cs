/*
 * Creates the immersive PTZ operations for a given controller source.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    public interface IImmersivePtzOperationsFactory
    {
        IImmersivePtzOperations Get(IHaveTucsonController tucsonControllerSource);
    }
}
