/*
 * Code-behind for the saved workspaces list. While loaded, it listens for ScrollIntoViewMessage
 * and scrolls the list box to the message's item; unloading removes all of its registrations.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Components.Buttons;
using Dranetia.Phoenix.UI.Messages;
using UserControl = System.Windows.Controls.UserControl;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "We must follow the provided design")]
    public partial class WorkspaceListView
    {
        public WorkspaceListView()
        {
            InitializeComponent();
            Loaded += WorkspaceListView_Loaded;
            Unloaded += WorkspaceListView_Unloaded;
        }

        private void WorkspaceListView_Loaded(object sender, RoutedEventArgs e)
        {
            // Uses the DataContext present at load time as the token, so only messages sent with
            // that object reach this view.
            Messenger.Default.Register<ScrollIntoViewMessage>(this, DataContext, ScrollIntoViewMessageReceived);
        }

        private void WorkspaceListView_Unloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
        }

        private void ScrollIntoViewMessageReceived(ScrollIntoViewMessage msg)
        {
            // Runs synchronously on the UI dispatcher at Input priority.
            Dispatcher.Invoke(() => savedWorkspacesListBox.ScrollIntoView(msg.Item), DispatcherPriority.Input);
        }
    }
}
