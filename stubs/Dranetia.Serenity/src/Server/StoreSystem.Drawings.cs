// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the drawings of a system, as one page.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Utils;

    public partial class StoreSystem
    {
        public Task<ISerDrawings> GetDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback = null, IDictionary<string, string> queryParams = null)
        {
            var drawings = _store.Drawings().Cast<ISerDrawing>().ToList();
            pageCallback?.Invoke(new PageData<ISerDrawing>(drawings, drawings.Count, null));
            return Task.FromResult<ISerDrawings>(new DrawingList(_store, drawings));
        }

        public Task<ISerDrawings> GetEmptyDrawingsCollection() =>
            Task.FromResult<ISerDrawings>(new DrawingList(_store, new List<ISerDrawing>()));

        private class DrawingList : ISerDrawings
        {
            private readonly SerenityStore _store;

            public DrawingList(SerenityStore store, IList<ISerDrawing> drawings)
            {
                _store = store;
                DrawingItems = drawings;
            }

            public IList<ISerDrawing> DrawingItems { get; }

            public IEnumerator<ISerDrawing> GetEnumerator() => DrawingItems.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            public Task<ISerDrawing> AddDrawing(Dranetia.Serenity.Resources.SerNewDrawing newDrawing)
            {
                var drawing = _store.AddDrawing(newDrawing.Name, newDrawing.Provider, default(Dranetia.Serenity.Enums.DrawingImageType));
                DrawingItems.Add(drawing);
                return Task.FromResult(drawing);
            }
        }
    }
}
