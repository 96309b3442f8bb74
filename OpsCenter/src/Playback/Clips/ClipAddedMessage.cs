/*
 * Carries the ID of a data source, announcing that a clip was added for it.
 */
namespace Dranetia.Phoenix.UI.Playback.Clips
{
    public class ClipAddedMessage
    {
        public ClipAddedMessage(string dataSourceID)
        {
            DataSourceID = dataSourceID;
        }

        public string DataSourceID { get; set; }
    }
}
