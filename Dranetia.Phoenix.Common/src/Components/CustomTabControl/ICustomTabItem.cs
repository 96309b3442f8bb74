namespace Dranetia.Phoenix.Common.Components.CustomTabControl
{
    /// <summary>
    /// One tab of a <see cref="ICustomTabControl"/>; its content is the tab's view model.
    /// </summary>
    public interface ICustomTabItem
    {
        object Content { get; }

        double ActualWidth { get; }
    }
}
