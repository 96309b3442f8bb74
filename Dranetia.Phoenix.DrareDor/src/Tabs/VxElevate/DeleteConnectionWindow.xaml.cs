namespace Dranetia.Phoenix.DrareDor.Tabs.VxElevate
{
    using Dranetia.Phoenix.Common.Dialogs;

    /// <summary>
    ///     Interaction logic for DeleteConnectionWindow.xaml
    /// </summary>
    public partial class DeleteConnectionWindow : HighVisibilityDialog
    {
    }
}
