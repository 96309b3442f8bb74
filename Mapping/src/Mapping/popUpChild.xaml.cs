/*
 * Runs a preview window that relays the events of its own elements to outside subscribers. Each
 * private handler passes its sender and arguments unchanged to a matching public event, and
 * nothing happens when no one has subscribed. The window sizes itself to contentPopup when built,
 * follows newSize_Changed to a new size, and hides itself when it loses activation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Mapping
{
    /// <summary>
    /// This is the popup preview when user hovers on child icons.
    /// </summary>
    public partial class popUpChild : Window
    {
        public popUpChild()
        {
            InitializeComponent();
            // Sized from contentPopup's declared size, which needs InitializeComponent to have
            // created that element first.
            this.Width = contentPopup.Width;
            this.Height = contentPopup.Height;
            this.Deactivated += PopUpChild_Deactivated;
        }

        private void PopUpChild_Deactivated(object sender, EventArgs e)
        {
            // Hidden rather than closed, so the same instance can be shown again after it loses
            // activation.
            if (this.Visibility == Visibility.Visible)
            {
                this.Visibility = Visibility.Hidden;
            }
        }

        private void ContentControl_Sizechanged(object sender, SizeChangedEventArgs e)
        {
            // Forwards without resizing the window, unlike newSize_Changed.
            popUp_ContentControl_Sizechanged?.Invoke(sender, e);
        }

        private void newSize_Changed(object sender, SizeChangedEventArgs e)
        {
            // The window is resized before subscribers are told, so they see the new window size.
            this.Height = e.NewSize.Height;
            this.Width = e.NewSize.Width;
            popUp_newSize_Changed?.Invoke(sender, e);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            popup_btnClose_Click?.Invoke(sender, e);
        }
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            popUp_Border_MouseDown?.Invoke(sender, e);
        }
        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            popUp_TextBlock_MouseDown?.Invoke(sender, e);
        }

        /// <summary>
        /// Most events get their own delegate type with the same signature as the handler that
        /// raises them.
        /// </summary>
        public delegate void PopUp_newSize_Changed(
            object sender, SizeChangedEventArgs e);

        public event PopUp_newSize_Changed popUp_newSize_Changed;

        public delegate void Popup_btnClose_Click(
            object sender, RoutedEventArgs e);

        public event Popup_btnClose_Click popup_btnClose_Click;

        public delegate void PopUp_Border_MouseDown(
            object sender, MouseButtonEventArgs e);

        public event PopUp_Border_MouseDown popUp_Border_MouseDown;

        public delegate void PopUp_TextBlock_MouseDown(
            object sender, MouseButtonEventArgs e);

        public event PopUp_TextBlock_MouseDown popUp_TextBlock_MouseDown;

        public delegate void PopUp_TextBox_PreviewMouseRightButtonUp(
            object sender, MouseButtonEventArgs e);

        public event PopUp_TextBox_PreviewMouseRightButtonUp
            popUp_TextBox_PreviewMouseRightButtonUp;

        /// <summary>
        /// Right-button-up and double-click on the text box are forwarded from the tunneling
        /// preview phase, before the text box itself handles them.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            popUp_TextBox_PreviewMouseRightButtonUp?.Invoke(sender, e);
        }

        public delegate void PopUp_TextBox_PreviewMouseDoubleClick(
            object sender, MouseButtonEventArgs e);

        public event PopUp_TextBox_PreviewMouseDoubleClick
            popUp_TextBox_PreviewMouseDoubleClick;

        private void TextBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            popUp_TextBox_PreviewMouseDoubleClick?.Invoke(sender, e);
        }

        public delegate void PopUp_SeExpander_Expanded(
            object sender, RoutedEventArgs e);

        public event PopUp_SeExpander_Expanded popUp_SeExpander_Expanded;
        private void SeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            popUp_SeExpander_Expanded?.Invoke(sender, e);
        }

        /// <summary>
        /// Declared with plain EventArgs while the handler passes SizeChangedEventArgs, so
        /// subscribers must cast to read the sizes.
        /// </summary>
        public delegate void PopUp_ContentControl_Sizechanged(
            object sender, EventArgs e);

        public event PopUp_ContentControl_Sizechanged
            popUp_ContentControl_Sizechanged;

        /// <summary>
        /// MouseEnter and MouseLeave forward MouseEventArgs through an EventArgs signature, so
        /// subscribers need a cast to read the mouse position.
        /// </summary>
        public delegate void PopUp_Window_MouseEnter(
                    object sender, EventArgs e);

        public event PopUp_Window_MouseEnter popUp_Window_MouseEnter;
        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            popUp_Window_MouseEnter?.Invoke(sender, e);
        }

        public delegate void PopUp_Window_MouseLeave(
                    object sender, EventArgs e);

        public event PopUp_Window_MouseLeave popUp_Window_MouseLeave;
        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            popUp_Window_MouseLeave?.Invoke(sender, e);
        }
    }
}
