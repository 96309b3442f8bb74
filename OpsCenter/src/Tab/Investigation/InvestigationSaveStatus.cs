/*
 * Investigation save state: none, saved, saving in progress, or dirty.
 */
namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    public enum InvestigationSaveStatus
    {
        None,
        Saved,
        Saving,
        IsDirty
    }
}
