/*
 * The source list takes only video sources that are live or recorded, and streaming needs a
 * non-null source that is not a NullDataSource.
 */
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util
{
    public static class SerDataSourceExtensions
    {
        public static bool ShouldAddDataSourceToSourceList(this ISerDataSource dataSource)
        {
            return dataSource.DataSourceType == DataSourceType.Video && (dataSource.Live || dataSource.Recorded);
        }

        public static bool IsStreamable(this ISerDataSource dataSource)
        {
            return dataSource != null && !(dataSource is NullDataSource);
        }
    }
}
