/*
 * Base class for tags that stand for users in rule-recipient tag pickers. Subclasses supply
 * selectability, validity and a warning tooltip, while this class holds the user's names and
 * builds display strings from them. NameWithSuffix is also what ToString returns, so list controls
 * that show the object as text get that form. Compare orders two objects by the Name of EmailModel
 * instances using natural string comparison.
 */
using System.Collections;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public abstract class RuleRecipientTagModel : SeObservableObject, IComparer, ITagModel
    {
        public abstract bool IsSelectable { get; }
        public abstract bool IsValid { get; }
        public abstract string WarningToolTip { get; }

        public bool IsFolderTag { get; }
        public bool IsNotFolderTag { get; }
        public bool IsOwnedByAnotherUser { get; }
        public bool IsOwner { get; }
        public bool IsPrivate { get; }
        public bool IsPublic { get; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        private const string FILTER_NAME_FORMAT = "{0} {1} ({2})";

        /// <summary>
        /// Example: FirstName "Ann", LastName "Lee", Username "alee" gives "Ann Lee (alee)". If
        /// both names are empty, the result is the bare Username. If only one is set, string.Format
        /// writes the missing one as empty text.
        /// </summary>
        public string NameWithSuffix
        {
            get
            {
                if (!string.IsNullOrEmpty(FirstName) || !string.IsNullOrEmpty(LastName))
                {
                    return string.Format(FILTER_NAME_FORMAT, FirstName, LastName, Username);
                }

                return Username;
            }
        }

        /// <summary>
        /// Arguments that are not EmailModel give a null name, which is passed on to NaturalCompare
        /// unchanged.
        /// </summary>
        public int Compare(object x, object y)
        {
            var xModel = x as EmailModel;
            var xModelName = xModel?.Name;

            var yModel = y as EmailModel;
            var yModelName = yModel?.Name;

            return StringExtensions.NaturalCompare(xModelName, yModelName);
        }

        public override string ToString()
        {
            return NameWithSuffix;
        }

        /// <summary>
        /// Precedence: "First Last" when both are set, then whichever single name is set, and
        /// Username as the last fallback.
        /// </summary>
        public string GetNameFromUserData()
        {
            if (!string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName))
            {
                return FirstName + " " + LastName;
            }
            if (!string.IsNullOrEmpty(FirstName))
            {
                return FirstName;
            }
            if (!string.IsNullOrEmpty(LastName))
            {
                return LastName;
            }
            return Username;
        }
    }
}
