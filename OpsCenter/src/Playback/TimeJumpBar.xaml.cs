using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Core.Components.PopupButtons;

namespace Dranetia.Phoenix.UI.Playback
{
    /// <summary>
    /// Interaction logic for TimeJumpBar.xaml
    /// The goal of this control is to remain as lightweight as possible.
    /// The Popup (JumpToPopupView) window is a separate view to improve app performance
    /// and memory consumption. 
    /// </summary>
    public partial class TimeJumpBar
    {
        /// <summary>
        /// Bound to JumpToPopupView.Range in XAML, so the popup gets its bounds through this
        /// property.
        /// </summary>
        public static readonly DependencyProperty RangeProperty =
            DependencyProperty.Register("Range", typeof(DateTimeRange), typeof(TimeJumpBar), new FrameworkPropertyMetadata(null));

        public DateTimeRange? Range
        {
            get { return (DateTimeRange?)GetValue(RangeProperty); }
            set { SetValue(RangeProperty, value); }
        }
        public TimeJumpBar()
        {
            InitializeComponent();
        }

#region Event Handlers
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only ClosePopupMessage sent with the popup's DataContext as token unchecks the
            // button; messages for other popups are ignored.
            Messenger.Default.Register<ClosePopupMessage>(this, jumpToPopupView.DataContext, OnCloseJumpToPopupReceived);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Drops every registration of this control so the messenger does not keep it alive
            // after unload.
            Messenger.Default.Unregister(this);
        }
#endregion

#region Function
        private void OnCloseJumpToPopupReceived(ClosePopupMessage msg)
        {
            jumpToPopupButton.IsChecked = false;
        }
#endregion
    }
}
