/*
 * Code-behind for the notification panel view; the constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell.Notification
{
    /// <summary>
    /// Interaction logic for NotificationPanelView.xaml
    /// </summary>
    public partial class NotificationPanelView : UserControl
    {
        public NotificationPanelView()
        {
            InitializeComponent();
        }
    }
}
