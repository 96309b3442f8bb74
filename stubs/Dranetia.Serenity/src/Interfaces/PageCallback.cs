// Stand-in for the video server's client SDK (Dranetia.Serenity): the callback a paged list calls for each page.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Utils;

    /// <summary>Called with each page of a paged list; returning false stops the paging.</summary>
    public delegate bool PageCallback<T>(PageData<T> page);
}
