/*
 * Code-behind for a large high-visibility dialog that only loads its XAML.
 */
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    /// <summary>
    /// Interaction logic for NotificationConfigWindow.xaml
    /// </summary>
    public partial class NotificationConfigWindow : LargeHighVisibilityDialog
    {
        public NotificationConfigWindow()
        {
            InitializeComponent();
        }
    }
}
