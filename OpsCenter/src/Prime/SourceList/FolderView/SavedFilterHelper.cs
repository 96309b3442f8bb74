using System.Collections.Generic;
using System.Linq;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// Builds the saved-filter combo list: the fixed entries (the current filter), then MAX_FILTER_COUNT slots of
    /// saved filters (empty slots are placeholders), then the "new" and "clear" actions; and turns it back into the
    /// server's list.
    /// </summary>
    public static class SavedFilterHelper
    {
        public const int DEFAULT_FILTER_COUNT = 1;

        public const int MAX_FILTER_COUNT = 5;

        public static IEnumerable<SavedFilterModel> LoadFilters(IList<ISerSavedFilter> savedFilters, bool addNewFilterItem, bool addClearSavedFiltersItem)
        {
            var items = new List<SavedFilterModel> { new SavedFilterModel(SavedFilterModelType.CurrentFilter) };
            var saved = (savedFilters ?? new List<ISerSavedFilter>()).Where(f => f != null).Take(MAX_FILTER_COUNT).ToList();
            items.AddRange(saved.Select(f => new SavedFilterModel(f)));
            for (int i = saved.Count; i < MAX_FILTER_COUNT; i++)
            {
                items.Add(new SavedFilterModel(SavedFilterModelType.None));
            }

            if (addNewFilterItem)
            {
                items.Add(new SavedFilterModel(SavedFilterModelType.NewFilter));
            }

            if (addClearSavedFiltersItem)
            {
                items.Add(new SavedFilterModel(SavedFilterModelType.ClearSavedFilters));
            }

            return items;
        }

        public static List<ISerSavedFilter> ConvertToSerSavedFilterList(this IEnumerable<SavedFilterModel> items, bool savedFiltersOnly)
        {
            return items.Where(i => i.SerSavedFilter != null && (!savedFiltersOnly || i.Type == SavedFilterModelType.SavedFilter))
                .Select(i => i.SerSavedFilter).ToList();
        }
    }
}
