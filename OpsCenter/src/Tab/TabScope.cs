namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Scope of a tab: none, another user's, global, or collaborative.
    /// </summary>
    public enum TabScope
    {
        None,
        OtherUser,
        Global,
        Collaborative
    }
}
