#region Namespaces
using System;
using System.Linq;
using System.Xml.Serialization;
using Dranetia.Serenity.Interfaces;
using SelectBoxControl;
using Dranetia.Phoenix.Common.Components.ComboBoxes;
using Dranetia.Phoenix.Common.Extensions;
#endregion

namespace Dranetia.Phoenix.EventViewer.Utilities
{
    /// <summary>
    /// Class to encapsulate the ISerSituation Interface - used by the ISelectBoxControl
    /// </summary>
    public class SerSituation : ISelectBox, IFilterSelectorBoxItem
    {
        #region PublicMembers
        /// <summary>
        /// Constant for default situation type selection
        /// </summary>
        public const string SELECT_A_SITUATION_TYPE = "Select an event type";
        /// <summary>
        /// Shown as the filter entry that applies no event type restriction.
        /// </summary>
        public const string NONE_SELECTED = "All Events";
        #endregion

        #region Properties
        /// <summary>
        /// The internal encapsulated ISerSituation object
        /// </summary>
        [XmlIgnore]
        public ISerSituation SituationObj { get; set; }
        /// <summary>
        /// Replacement for the Name property which is part of the ISerSituation
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Display text for the drop-down. It is the same as Name, so it is null until Name is set.
        /// </summary>
        public string SelectName
        {
            get { return Name; }
        }

        private string _selectionText;
        /// <summary>
        /// Falls back to SelectName while no explicit text has been set. HasValue is the shared
        /// string extension, so whatever it rejects also triggers the fallback.
        /// </summary>
        public string SelectionText
        {
            get
            {
                return _selectionText.HasValue() ? _selectionText : SelectName;
            }
            set
            {
                _selectionText = value;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// The constructor for the class used for the SituationType pulldown
        /// </summary>
        public SerSituation()
        {
        }

        /// <summary>
        /// The constructor for a ISerSituation encapsulated by this class
        /// </summary>
        /// <param name="situationObj">The ISerSituation interface object</param>
        public SerSituation(ISerSituation situationObj)
        {
            // SituationObj must not be null; its SituationType is read on the next line.
            SituationObj = situationObj;
            // Name is derived once here. Later changes to SituationObj do not update it.
            Name = GetSitName(SituationObj.SituationType);
        }

        /// <summary>
        /// A function to parse the situation type into the short version UI wants to display
        /// </summary>
        /// <param name="sitType">The original Situation type</param>
        /// <returns>The short version string for the UI to display</returns>
        public static string GetSitName(string sitType)
        {
            //Split into domain and name, then convert the name from lowercase_underscores
            //to space separated words

            char[] seperator = new char[]{'/'};
            // Throws if sitType is null. Empty segments are dropped, so "/motion" yields a single
            // entry and is treated as having no domain.
            string[] splitName = sitType.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            
            //If they did not have a domain, then the situation type is not valid
            if (splitName == null || splitName.Count() <= 1)
            {
                // Covers input with no '/' at all, such as "motion", and input whose only
                // non-empty part is one segment.
                return "Unknown";
            }
            // Only the second segment is used, so "a/b/c" yields a name built from "b" and "c" is
            // dropped.
            string retName = splitName[1];
            seperator = new char[] { '_' };
            //Then replace the underscores with spaces, capitalizing each word
            string[] splitNames = retName.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            // Example: "admin/device_added" becomes "Device Added ". Every word, including the
            // last, is followed by a space, so the result always ends with one unless it is empty.
            // "admin/__" gives "".
            retName = "";
            foreach (string sname in splitNames)
            {
                // One-letter words are appended as they are and are not capitalised. Only the
                // first letter of longer words is changed; the rest keep their original case.
                if (sname.Length > 1)
                {
                    // ToUpper uses the current culture, so the capital letter can differ between
                    // UI languages.
                    retName = retName + sname[0].ToString().ToUpper() + sname.Substring(1) + " ";
                }
                else
                {
                    retName = retName + sname + " ";
                }
            }
            return retName;
        }
        #endregion

        /// <summary>
        /// Lets the drop-down and any other string conversion show the same text as SelectName.
        /// </summary>
        public override string ToString()
        {
            return SelectName;
        }
    }

    /// <summary>
    /// Class for maintaining sort direction struct
    /// </summary>
    public class SerSortDirection
    {
        /// <summary>
        /// These exact strings are the only names the string constructor keeps.
        /// </summary>
        public const string SORT_ASCENDING = "Ascending";
        public const string SORT_DESCENDING = "Descending";
        public SerSortDirection()
        {
        }

        /// <summary>
        /// The match is case-sensitive and culture-aware, so "ascending" becomes "Unknown". A null
        /// name also becomes "Unknown".
        /// </summary>
        public SerSortDirection(string name)
        {
            if (string.Compare(SORT_ASCENDING, name) == 0 || string.Compare(SORT_DESCENDING, name) == 0)
            {
                Name = name;
            }
            else
            {
                Name = "Unknown";
            }
        }
        /// <summary>
        /// The public setter and the parameterless constructor skip the validation above, so Name
        /// can hold any value, including null.
        /// </summary>
        public string Name { get; set; }
    }
    /// <summary>
    /// Class for specifying the sort type
    /// </summary>
    public class SerSortType
    {
        public const string SORT_BY_TIME = "Time";
        public const string SORT_BY_SEVERITY = "Severity";
        public const string SORT_BY_NEEDS_ATTENTION = "Needs Attention";
        public SerSortType()
        {
        }

        /// <summary>
        /// The match is exact and case-sensitive. Any other value, including null, is stored as
        /// "Unknown".
        /// </summary>
        public SerSortType(string name)
        {
            if (string.Compare(SORT_BY_TIME, name) == 0 || string.Compare(SORT_BY_SEVERITY, name) == 0 ||
                string.Compare(SORT_BY_NEEDS_ATTENTION, name) == 0)
            {
                Name = name;
            }
            else
            {
                Name = "Unknown";
            }
        }
        /// <summary>
        /// The public setter and the parameterless constructor bypass the check in the constructor
        /// above.
        /// </summary>
        public string Name { get; set; }
    }
}
