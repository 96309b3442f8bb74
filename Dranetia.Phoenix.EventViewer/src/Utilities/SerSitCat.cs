/*
 * A category entry for selection boxes. It holds a name and a list of SerSituation items, supplies
 * the display and selection text, and derives a category name from the first segment of a
 * slash-separated situation type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Dranetia.Phoenix.Common.Components.ComboBoxes;

using System.Xml.Serialization;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.EventViewer.Utilities
{
    public class SerSitCat : SelectBoxControl.ISelectBox, IFilterSelectorBoxItem
    {
        public const string SELECT_A_CATEGORY = "Select a category";
        public const string NONE_SELECTED = "All Categories";

        public SerSitCat() { }

        /// <summary>
        /// Excluded from XML serialization.
        /// </summary>
        [XmlIgnore]
        public List<SerSituation> Situations
        {
            get;
            set;
        }

        public string Name { get; set; }

        public string SelectName
        {
            get
            {
                return Name;
            }
        }

        private string _selectionText = null;

        public string SelectionText
        {
            get
            {
                // Falls back to SelectName when no text is set; the check is done by the HasValue
                // extension.
                return _selectionText.HasValue() ? _selectionText : SelectName;
            }
            set
            {
                _selectionText = value;
            }
        }

        /// <summary>
        /// Capitalizes the first segment: "client/logon" gives "Client". A one-character segment is
        /// returned unchanged, and an input that is empty or only slashes gives "Unknown".
        /// </summary>
        public static string GetSitCatName(string sitType)
        {
            string[] results = sitType.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            if (results == null || results.Count() == 0)
            {
                return "Unknown";
            }

            string catName = results[0];
            if (catName.Length > 1)
            {
                catName = results[0][0].ToString().ToUpper() + results[0].Substring(1);
            }

            return catName;
        }

        public override string ToString()
        {
            return SelectName;
        }
    }
}
