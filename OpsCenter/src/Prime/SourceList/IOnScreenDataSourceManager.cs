/*
 * Tracks which data sources are on screen: framework elements register and unregister, streaming
 * changes are reported per stream, and stream counts are queried by data source ID.
 */
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.PluginHost.Host;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public interface IOnScreenDataSourceManager : IOnscreenDataSourceContainer
    {
        bool IsDataSourceOnScreen(string dataSourceID);
        void RegisterForUpdates(IDataSourceFrameworkElement source);
        /// <summary>
        /// dataSourceID is optional and defaults to null.
        /// </summary>
        void UnregisterForUpdates(IDataSourceFrameworkElement source, string dataSourceID = null);
        void StreamingStateChanged(OnScreenDataSource onScreenDataSource, Cell.ICanDoPlayback stream,
            bool isStreaming);

        /// <summary>
        /// The count is looked up by data source ID.
        /// </summary>
        int GetStreamCount(string dataSourceID);
        void Clear();
        void QueryAllStreams();
        void ScheduleStreamCleanup();
    }
}
