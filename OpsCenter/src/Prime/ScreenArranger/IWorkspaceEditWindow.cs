/*
 * A closeable workspace edit window that can move focus to its name field.
 */
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    public interface IWorkspaceEditWindow : ICloseable
    {
        void FocusNameField();
    }
}
