/*
 * Carries the ID of a data source, announcing that a clip failed for it.
 */
namespace Dranetia.Phoenix.UI.Playback.Clips
{
    public class ClipFailedMessage
    {
        public ClipFailedMessage(string dataSourceID)
        {
            DataSourceID = dataSourceID;
        }

        public string DataSourceID { get; set; }
    }
}
