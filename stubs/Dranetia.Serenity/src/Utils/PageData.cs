// Stand-in for the video server's client SDK (Dranetia.Serenity): one page of a paged list.
namespace Dranetia.Serenity.Utils
{
    using System.Collections.Generic;

    /// <summary>The items of one page, with the count retrieved so far and the total the server holds.</summary>
    public class PageData<T>
    {
        public PageData(IList<T> data, int itemsRetrieved, int? totalItems)
        {
            Data = data;
            ItemsRetrieved = itemsRetrieved;
            TotalItems = totalItems;
        }

        public IList<T> Data { get; }

        public int ItemsRetrieved { get; }

        public int? TotalItems { get; }
    }
}
