using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using Dranetia.Phoenix.UI.Alerts;

namespace Dranetia.Phoenix.UI.Events
{
    /// <summary>
    /// The event viewer window that the user menu opens (DEBUG builds): the events the alerts manager holds, by caption.
    /// </summary>
    public class EventViewerWindow : Window
    {
        public EventViewerWindow()
        {
            Title = "Event viewer";
            Width = 600;
            Height = 400;
            Content = new ListBox
            {
                ItemsSource = ServiceLocator.Current.GetInstance<IAlertsManager>().Alerts,
                DisplayMemberPath = nameof(IAlert.Caption)
            };
        }
    }
}
