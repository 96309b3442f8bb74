using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// The clips an investigation will export together, kept with the tab until they are sent.
    /// </summary>
    public class ExportPlaylistModel : SeObservableObject
    {
        public ExportClipsObservableCollection Clips { get; } = new ExportClipsObservableCollection();

        /// <summary>Empties the playlist.</summary>
        public void Clear()
        {
            Clips.Clear();
        }
    }
}
