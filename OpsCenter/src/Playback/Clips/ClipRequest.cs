using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Playback.Clips
{
    /// <summary>
    /// A request for the clips of one data source over a time range.
    /// </summary>
    public class ClipRequest
    {
        public ClipRequest(ISerDataSource dataSource, DateTimeRange range)
        {
            DataSource = dataSource;
            Range = range;
        }

        public ISerDataSource DataSource { get; }

        public DateTimeRange Range { get; }
    }
}
