/*
 * One entry in the situation-name selector. A real entry wraps a situation and takes the friendly
 * name of its full type as SelectName. The entry built by DefaultName wraps null, so its
 * SituationType is null. MainModel uses that null to recognize and fall back to the default entry.
 * SelectionText returns its own value when one is set and otherwise falls back to SelectName.
 * ToString also returns SelectName.
 */
using System;

using Dranetia.Phoenix.EventViewer.Controls.SelectBoxControl;
using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;
using Dranetia.Phoenix.Common.Components.ComboBoxes;

namespace Dranetia.Phoenix.EventViewer.Models.Types
{
    class MainSituationName : BindableBase, ISelectBox, IFilterSelectorBoxItem
    {
        public const string SelectAnEventType = "Select An Event Type";
        public const string AllEvents = "All Events";

        private readonly ISerSituation _serSituation = null;
        private String _selectionText;
        private String _selectName;

        public MainSituationName(ISerSituation serSituation)
        {
            _serSituation = serSituation;

            // With a null situation, SelectName stays unset until the caller assigns it, as
            // DefaultName does.
            if (_serSituation != null)
            {
                SelectName = Utils.GetSituationFriendlyName(_serSituation.SituationType);
            }
        }

        public String SelectionText
        {
            get
            {
                // A null, empty or whitespace-only selection text falls back to SelectName. So
                // only the default entry reads differently here: it returns SelectAnEventType
                // while its SelectName is AllEvents.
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

        public String SituationType
        {
            // Null when no situation is wrapped. This marks the default entry that MainModel falls
            // back to.
            get { return _serSituation?.SituationType; }
        }

        public static MainSituationName DefaultName()
        {
            return new MainSituationName(null)
            {
                SelectName = AllEvents,
                SelectionText = SelectAnEventType
            };
        }

        
        public override String ToString()
        {
            return SelectName;
        }
    }
}
