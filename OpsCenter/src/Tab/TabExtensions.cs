namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>What a tab window holds.</summary>
    public static class TabExtensions
    {
        /// <summary>The container of the window's tabs (null before its view model is set).</summary>
        public static TabContainerViewModelBase GetTabContainerViewModel(this TabWindow tabWindow)
        {
            return (tabWindow?.DataContext as TabWindowViewModel)?.TabCVM;
        }
    }
}
