using System.Windows;
using System.Windows.Controls.Primitives;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.ViewModels;

namespace Dranetia.Phoenix.ExportPlayer.Views
{
    /// <summary>
    /// The player's main window: the cells, the VCR bar with its scrubber, and the playlist.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            playlist.ClipSelected += Playlist_ClipSelected;
        }

        private ExportPlayerViewModel ViewModel => (ExportPlayerViewModel)DataContext;

        private void Playlist_ClipSelected(object sender, ClipSelectedEventArgs e) => ViewModel.LoadIntoSelectedCell(e.Clip).RunAsync();

        private void Scrubber_DragStarted(object sender, DragStartedEventArgs e) => ViewModel.PlaybackManager.ScrubberViewModel.IsDragging = true;

        private void Scrubber_DragCompleted(object sender, DragCompletedEventArgs e) => ViewModel.PlaybackManager.ScrubberViewModel.IsDragging = false;
    }
}
