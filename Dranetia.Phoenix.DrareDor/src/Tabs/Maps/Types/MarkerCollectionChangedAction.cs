/*
 * Says how a marker collection changed; None means no change.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    public enum MarkerCollectionChangedAction
    {
        None, 
        Add,
        Delete,
        Update,
    }
}
