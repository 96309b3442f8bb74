/*
 * Code-behind for the cell hover controls that announces when the bookmark edit popup opens and
 * closes. Opening sends DialogEnterMessage(true), and closing ends bookmark editing and sends
 * DialogEnterMessage(false).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Messages;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Commands;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Interaction logic for CellHoverControlsView.xaml
    /// </summary>
    public partial class CellHoverControlsView
    {
        public CellHoverControlsView()
        {
            InitializeComponent();

        }

        private void EditBookmarkPopup_Opened(object sender, EventArgs e)
        {
            Messenger.Default.Send(new DialogEnterMessage(true));
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            var vm = ((VideoCellViewModelBase)this.DataContext);
            // Editing is ended and the closing message sent only when the data context has an
            // EditBookmark; otherwise a close sends no false message to pair with the true sent on
            // open.
            if (vm != null && vm.EditBookmark != null)
            {
                vm.EditBookmark.IsEditing = false;
                Messenger.Default.Send(new DialogEnterMessage(false));
            }
        }
    }
}
