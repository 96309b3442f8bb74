using System;
using System.Windows;
using Unity;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Prime.PopupMenu;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.View;
using Dranetia.Phoenix.UI.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// Interaction logic for ScreenArrangerView.xaml
    /// </summary>
    public partial class ScreenArrangerView : SeViewBase
    {
        /// <summary>
        /// Remembers the last popup opened so that ShowScreenArrangerPopupMessage can reopen it.
        /// Before any popup opens it holds the enum's default value.
        /// </summary>
        private CloseScreenArrangerPopupMessage.ScreenArrangerPopups _lastOpenedPopup;
        private readonly IWorkspaceManager _workspaceManager;

        public ScreenArrangerView()
        {
            InitializeComponent();

            _workspaceManager = ViewModelLocator.Container.Resolve<IWorkspaceManager>();

            SavedTabPopupButton.PopupOpened += SavedTabPopupButton_PopupOpened;
            WorkspacePopupButton.PopupOpened += WorkspacePopupButton_PopupOpened;
            LayoutPopupButton.PopupOpened += LayoutPopupButton_PopupOpened;

            // Registered with this view as recipient. No unregister is shown, so the messenger
            // keeps delivering to this view.
            Messenger.Default.Register<CloseScreenArrangerPopupMessage>(this, ClosePopupMessageReceived);
            Messenger.Default.Register<ShowScreenArrangerPopupMessage>(this, ShowPopupMessageReceived);
        }

        /// <summary>
        /// Toggle the button back to being open if it was open when the view is navigated
        /// </summary>
        /// <param name="message"></param>
        private void ShowPopupMessageReceived(ShowScreenArrangerPopupMessage message)
        {
            // A value matching none of the cases leaves every button unchecked.
            switch (_lastOpenedPopup)
            {
                case CloseScreenArrangerPopupMessage.ScreenArrangerPopups.DESKTOP:
                    WorkspacePopupButton.IsChecked = true;
                    break;
                case CloseScreenArrangerPopupMessage.ScreenArrangerPopups.TAB:
                    SavedTabPopupButton.IsChecked = true;
                    break;
                case CloseScreenArrangerPopupMessage.ScreenArrangerPopups.LAYOUT:
                    LayoutPopupButton.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Closes the popups based on the passed in enumeration
        /// </summary>
        private void ClosePopupMessageReceived(CloseScreenArrangerPopupMessage message)
        {
            switch (message.PopupToClose)
            {
                case CloseScreenArrangerPopupMessage.ScreenArrangerPopups.DESKTOP:
                    WorkspacePopupButton.IsChecked = false;
                    break;
                case CloseScreenArrangerPopupMessage.ScreenArrangerPopups.TAB:
                    SavedTabPopupButton.IsChecked = false;
                    break;
                case CloseScreenArrangerPopupMessage.ScreenArrangerPopups.LAYOUT:
                    LayoutPopupButton.IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// Sent when the user clicks the Desktop button
        /// </summary>
        private void WorkspacePopupButton_PopupOpened(object sender, EventArgs e)
        {
            // Workspaces and saved tabs reload each time their popup opens. The layout popup does
            // not reload, because its list comes from predefined definitions.
            ReloadData();
            // Recorded before sizing, so the popup is remembered even when sizing returns early.
            _lastOpenedPopup = CloseScreenArrangerPopupMessage.ScreenArrangerPopups.DESKTOP;
            PopupButton_PopupOpened(sender, e);
        }

        /// <summary>
        /// Sent when the user clicks the Layout button
        /// </summary>
        private void LayoutPopupButton_PopupOpened(object sender, EventArgs e)
        {
            _lastOpenedPopup = CloseScreenArrangerPopupMessage.ScreenArrangerPopups.LAYOUT;
            PopupButton_PopupOpened(sender, e);
        }

        /// <summary>
        /// Sent when the user clicks the Saved Tab button
        /// </summary>
        private void SavedTabPopupButton_PopupOpened(object sender, EventArgs e)
        {
            ReloadData();
            _lastOpenedPopup = CloseScreenArrangerPopupMessage.ScreenArrangerPopups.TAB;
            PopupButton_PopupOpened(sender, e);
        }

        /// <summary>
        /// Limit the popup's height so that it fits inside the main window
        /// </summary>
        private void PopupButton_PopupOpened(object sender, EventArgs e)
        {
            // The sender is cast to a Popup, so these handlers must only be raised by a Popup.
            var popup = (System.Windows.Controls.Primitives.Popup)sender;
            var mainWindow = Window.GetWindow(this);
            // No window is found while the view is not attached to one, so sizing is skipped.
            if (popup == null || mainWindow == null)
            {
                return;
            }
            // Only the magnitude of Y is used because the offset from the window to the popup can
            // be negative.
            var popupTopLeftCornerScreenPos = mainWindow.TranslatePoint(new Point(0, 0), popup);
            // Window height minus the popup's vertical offset minus 70 pixels of margin. For
            // example, a 1000-pixel window with the popup 120 pixels down gives a maximum height
            // of 810.
            double maxHeight = mainWindow.ActualHeight - Convert.ToDouble(Math.Abs(popupTopLeftCornerScreenPos.Y)) - 70;
            popup.MaxHeight = maxHeight;
        }

        // This is wrapped in a task so the popup immediately opens and then shows the results as the load
        private void ReloadData()
        {
            // Started without awaiting, so the popup opens at once and fills in when the reload
            // finishes.
            _workspaceManager.ReloadWorkspacesAndTabsAsync().RunAsync();
        }
    }
}
