/*
 * Code-behind that plays the selection-denied storyboard when a SyncPlaybackDeniedMessage arrives
 * for this view. Registration uses the DataContext at load time as the messenger token, so only
 * messages sent with that token reach this view. Unloading unregisters every registration of this
 * instance.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    public partial class SyncPlaybackCellView : UserControl
    {
        Storyboard _selectionDeniedStoryboard;

        public SyncPlaybackCellView()
        {
            InitializeComponent();
            Loaded += SyncPlaybackCellView_Loaded;
            Unloaded += SyncPlaybackCellView_Unloaded;
            _selectionDeniedStoryboard = (Storyboard) FindResource("SelectionDeniedStoryboard");
        }

        void SyncPlaybackCellView_Loaded(object sender, RoutedEventArgs e)
        {
            // If the DataContext changes after loading, the registration keeps the old token.
            Messenger.Default.Register<SyncPlaybackDeniedMessage>(this, DataContext, SyncPlaybackDeniedMessageReceived);
        }

        void SyncPlaybackCellView_Unloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
        }

        void SyncPlaybackDeniedMessageReceived(SyncPlaybackDeniedMessage msg)
        {
            _selectionDeniedStoryboard.Begin();
        }
    }
}
