namespace Dranetia.Phoenix.Common.Components.CustomTabControl
{
    /// <summary>
    /// The view model of one tab of a <see cref="CustomTabControl"/>; its name is the tab's header.
    /// </summary>
    public interface ICustomTabControlViewModel
    {
        string DisplayName { get; }
    }
}
