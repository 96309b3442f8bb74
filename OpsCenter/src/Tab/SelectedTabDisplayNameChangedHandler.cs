/*
 * Parameterless callback signature for a change to the selected tab's display name.
 */
namespace Dranetia.Phoenix.UI.Tab
{
    public delegate void SelectedTabDisplayNameChangedHandler();
}
