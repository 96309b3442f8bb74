namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// A window that wants to know when <see cref="MoveWindowHelper"/> has finished placing it.
    /// </summary>
    public interface IMoveWindowHelperCallback
    {
        void MoveWindowHelperCompleted();
    }
}
