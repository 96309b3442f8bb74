// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the pixel search of a data source.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDataSource
    {
        /// <summary>Searches the recordings from the start to the end for motion in the zones of a grid of rows by columns.</summary>
        public Task<ISerPixelSearch> CreateNewPixelSearch(int rows, int columns, DateTime startTime, DateTime endTime, IEnumerable<Int32Rect> zones) =>
            Task.FromResult<ISerPixelSearch>(new StorePixelSearch(this, rows, columns, startTime, endTime, zones));
    }
}
