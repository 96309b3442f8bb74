/*
 * Holds the event viewer's data collections and the current filter selections. The intended order
 * is to fill Situations first, then call GetSituationCategories to rebuild the category list.
 * After a category is selected, GetSituationNames rebuilds the name list for it. Each rebuilt list
 * starts with a default entry whose SituationType is null. The selection setters use that null as
 * a marker: when given null, they fall back to the default entry, so clearing a selection lands on
 * the "all" choice instead of leaving nothing selected.
 */
using System;
using System.Linq;

using GalaSoft.MvvmLight;

using Dranetia.Phoenix.EventViewer.Collections;
using Dranetia.Phoenix.EventViewer.Models.Types;

namespace Dranetia.Phoenix.EventViewer.Models
{
    class MainModel : BindableBase
    {
        public MainSituationCollection Situations { get; private set; }
        public MainSituationNameCollection SituationNames { get; private set; }
        public MainSituationCategoryCollection SituationCategories { get; private set; }
        public MainUserCollection Users { get; private set; }
        public MainEventCollection Events{ get; private set; }
        /// <summary>
        /// Unlike the first five collections, these three have public setters, so outside code can
        /// replace them as whole objects.
        /// </summary>
        public MainEventDetailsCollection EventDetails { get; set; }
        public MainSortTypeCollection SortTypes { get; set; }
        public MainSortDirectionCollection SortDirections { get; set; }

        private MainSituationCategory _selectedCategory;
        private MainSituationName _selectedName;
        private MainUser _selectedUser;

        public MainModel()
        {
            Situations = new MainSituationCollection();
            SituationNames = new MainSituationNameCollection();
            SituationCategories = new MainSituationCategoryCollection();
            Users = new MainUserCollection();
            Events = new MainEventCollection();
            EventDetails = new MainEventDetailsCollection();
            SortTypes = new MainSortTypeCollection();
            SortDirections = new MainSortDirectionCollection();
        }

        /// <summary>
        /// A null value is replaced by the first category whose SituationType is null, which is the
        /// entry added by DefaultCategory. If the list holds no such entry, the selection stays
        /// null.
        /// </summary>
        public MainSituationCategory SelectedSituationCategory
        {
            get { return _selectedCategory; }
            set
            {
                if (value == null)
                {
                    value = SituationCategories.FirstOrDefault(situation => situation.SituationType == null);
                }

                Set(ref _selectedCategory, value);
            }
        }

        /// <summary>
        /// This setter uses the same fallback on null, here to the DefaultName entry.
        /// </summary>
        public MainSituationName SelectedSituationName
        {
            get { return _selectedName; }
            set 
            {
                if (value == null)
                {
                    value = SituationNames.FirstOrDefault(situation => situation.SituationType == null);
                }

                Set(ref _selectedName, value); 
            }
        }

        public MainUser SelectedUser
        {
            get { return _selectedUser; }
            set { Set(ref _selectedUser, value); }
        }
        
        /// <summary>
        /// Rebuilds the category list: it is cleared, then the default entry is added, then one
        /// entry per distinct category key. Situations are grouped by Utils.GetSituationCategory of
        /// their type, and the first situation of each group supplies that entry. So two situations
        /// that give the same key add only one category, taken from whichever appears first.
        /// </summary>
        public void GetSituationCategories()
        {
            SituationCategories.Clear();

            // Add the default situation always
            SituationCategories.Add(MainSituationCategory.DefaultCategory());

            // Distinct by situation category
            var distinct = Situations.GroupBy(
                    situation => { return Utils.GetSituationCategory(situation.SerSituation.SituationType); }
                ).Select(situation => { return situation.First(); });

            foreach (var situation in distinct)
            {
                SituationCategories.Add(new MainSituationCategory(situation.SerSituation));
            }
        }

        public void GetSituationNames()
        {
            SituationNames.Clear();

            // Add the default situation name always
            SituationNames.Add(MainSituationName.DefaultName());

            // When no category is selected, or the selected one is the default (whose
            // SituationType is null), the list stays at just the default name.
            if (String.IsNullOrWhiteSpace(SelectedSituationCategory?.SituationType))
            {
                return;
            }

            // This keeps the situations whose type starts with the selected category's key
            // followed by "/". The results are not deduplicated, so each matching situation adds
            // its own name entry.
            var distinct = Situations.Where(situation => {
                return situation.SerSituation.SituationType.StartsWith(Utils.GetSituationCategory(SelectedSituationCategory.SituationType) + "/");
            });

            foreach (var situation in distinct)
            {
                SituationNames.Add(new MainSituationName(situation.SerSituation));
            }
        }
    }
}
