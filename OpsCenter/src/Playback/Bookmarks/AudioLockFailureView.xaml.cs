using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// Warns that a bookmark's audio could not be locked. The dialog result is true when the bookmark is
    /// saved without the audio lock (OK with the box checked), false when it is not.
    /// </summary>
    public partial class AudioLockFailureView : HighVisibilityDialog
    {
        public AudioLockFailureView()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = (DataContext as AudioLockFailureViewModel)?.SaveIsChecked ?? true;
        }
    }
}
