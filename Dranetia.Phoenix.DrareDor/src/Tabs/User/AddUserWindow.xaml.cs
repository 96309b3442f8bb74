/*
 * Dialog code-behind that scrolls RoleScroller to its bottom whenever a ScrollIntoViewMessage
 * arrives on the default Messenger. The constructor registers the handler, and unloading removes
 * every registration this window holds.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Shared.Messages;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
	/// <summary>
	/// Interaction logic for AddUserWindow.xaml
	/// </summary>
	public partial class AddUserWindow : LargeHighVisibilityDialog
	{
		public AddUserWindow()
		{
			this.InitializeComponent();

			Unloaded += AddUserWindow_Unloaded;
			Messenger.Default.Register<ScrollIntoViewMessage>(this, ScrollIntoViewMessageReceived);
		}

		private void AddUserWindow_Unloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			Messenger.Default.Unregister(this);
		}

		private void ScrollIntoViewMessageReceived(ScrollIntoViewMessage msg)
		{
			// Invoke runs the scroll on the window's UI thread, because the message may be sent
			// from another thread.
			Dispatcher.Invoke(() =>
			{
				this.RoleScroller.ScrollToBottom();
			});
		}
	}
}
