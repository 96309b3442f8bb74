/*
 * Exposes a view's DataContext and Content as settable untyped objects.
 */
namespace Dranetia.Phoenix.UI.View
{
    public interface ISeViewBase
    {
        object DataContext { get; set; }

        object Content { get; set; }
    }
}
