// Stand-in for the video server's client SDK (Dranetia.Serenity): base of the collections a server returns.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;

    public abstract class SerCollectionBase<T>
    {
        public virtual List<T> Items { get; set; } = new List<T>();
    }
}
