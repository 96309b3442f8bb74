/*
 * One entry in the situation-category selector. A real entry wraps a situation and takes the
 * friendly category name of its type as SelectName. The entry built by DefaultCategory wraps null,
 * so its SituationType is null. MainModel uses that null to recognize and fall back to the default
 * entry. SelectionText returns its own value when one is set and otherwise falls back to
 * SelectName. ToString also returns SelectName.
 */
using System;

using Dranetia.Phoenix.EventViewer.Controls.SelectBoxControl;
using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;
using Dranetia.Phoenix.Common.Components.ComboBoxes;

namespace Dranetia.Phoenix.EventViewer.Models.Types
{
    class MainSituationCategory : BindableBase, ISelectBox, IFilterSelectorBoxItem
    {
        public const string SelectACategory = "Select A Category";
        public const string AllCategories = "All Categories";

        private readonly ISerSituation _serSituation = null;
        private String _selectionText;
        private String _selectName;

        public MainSituationCategory(ISerSituation serSituation)
        {
            _serSituation = serSituation;

            // With a null situation, SelectName stays unset until the caller assigns it, as
            // DefaultCategory does.
            if (_serSituation != null)
            {
                SelectName = Utils.GetSituationCategoryFriendlyName(_serSituation.SituationType);
            }
        }

        public String SelectionText
        {
            get
            {
                // A null, empty or whitespace-only selection text falls back to SelectName. So
                // only the default entry reads differently here: it returns SelectACategory while
                // its SelectName is AllCategories.
                if (!String.IsNullOrWhiteSpace(_selectionText))
                {
                    return _selectionText;
                }

                return SelectName;
            }
            set { Set(ref _selectionText, value); }
        }

        public String SelectName
        {
            get { return _selectName; }
            set { Set(ref _selectName, value); }
        }

        /// <summary>
        /// Null when no situation is wrapped. MainModel uses this to find the default entry.
        /// </summary>
        public String SituationType
        {
            get { return _serSituation?.SituationType; }
        }

        public static MainSituationCategory DefaultCategory()
        {
            return new MainSituationCategory(null)
            {
                SelectName = AllCategories,
                SelectionText = SelectACategory
            };
        }

        public override String ToString()
        {
            return SelectName;
        }
    }
}
