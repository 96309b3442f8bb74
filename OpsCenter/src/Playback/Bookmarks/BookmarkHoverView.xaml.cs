/*
 * Code-behind for the bookmark hover content: once the control is loaded, it asks its
 * BookmarkHoverViewModel data context to load the bookmark thumbnail through that view model's
 * async command.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// Interaction logic for BookmarkHoverView.xaml
    /// </summary>
    public partial class BookmarkHoverView : UserControl
    {
        public BookmarkHoverView()
        {
            InitializeComponent();
            Loaded += BookmarkHoverView_Loaded;
        }

        private async void BookmarkHoverView_Loaded( object sender, RoutedEventArgs e )
        {
            // Any exception from the load is logged at debug level, so it does not escape this
            // async void handler.
            try
            {
                await ( DataContext as BookmarkHoverViewModel )?.LoadThumbnailCommand.ExecuteAsync( null );
            }
            catch ( System.Exception ex )
            {
                Log.DebugException( ex );
            }
        }
    }
}
