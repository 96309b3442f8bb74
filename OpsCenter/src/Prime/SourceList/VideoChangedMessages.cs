/*
 * Two internal messenger messages: the load message carries the whole data source, while the
 * unload message carries only its string ID.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    internal class VideoLoadedMessage : MessageBase
    {
        public ISerDataSource DataSource { get; set; }

        /// <summary>
        /// The source is stored as given, with no null check.
        /// </summary>
        public VideoLoadedMessage(ISerDataSource dataSource)
        {
            DataSource = dataSource;
        }
    }

    internal class VideoUnloadedMessage : MessageBase
    {
        public string DataSourceID { get; set; }

        public VideoUnloadedMessage(string dataSourceID)
        {
            DataSourceID = dataSourceID;
        }
    }
}
