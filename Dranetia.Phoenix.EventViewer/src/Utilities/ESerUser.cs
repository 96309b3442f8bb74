/*
 * Wraps a user record as an item for a select box and filter selector, building one display label
 * from the user's name fields. The constructor sets Name once. SelectName, ToString and the
 * SelectionText fallback all read that stored Name, so later changes to the wrapped user do not
 * alter the label.
 */
namespace Dranetia.Phoenix.EventViewer.Utilities
{
    using Dranetia.Phoenix.Interfaces.User;
    using Dranetia.Phoenix.Common.Components.ComboBoxes;
    using Dranetia.Serenity.Interfaces;
    using SelectBoxControl;
    using Dranetia.Phoenix.Common.Extensions;

    public class ESerUser : ISelectBox, IFilterSelectorBoxItem
    {
        #region options
        public const string SELECT_A_USER = "Select a user";
        public const string NONE_SELECTED = "All Users";
        #endregion

        public ESerUser()
        {
        }

        public ESerUser(ISerUser userObj)
        {
            this.UserObj = userObj;

            //append the first and/or last name to the user name when they are present
            if (!string.IsNullOrEmpty(userObj.FirstName) && !string.IsNullOrEmpty(userObj.LastName))
            {
                // For example, a user name "admin" with FirstName "Site" and LastName "Ops" gives
                // "admin (Site Ops)", and with only FirstName set it gives "admin (Site)". userObj
                // must be non-null because its properties are read directly.
                Name = userObj.Name + " (" + userObj.FirstName + " " + userObj.LastName + ")";
            }
            else if (!string.IsNullOrEmpty(userObj.FirstName))
            {
                Name = userObj.Name + " (" + userObj.FirstName + ")";
            }
            else if (!string.IsNullOrEmpty(userObj.LastName))
            {
                Name = userObj.Name + " (" + userObj.LastName + ")";
            }
            else
            {
                Name = userObj.Name;
            }
            this.UPN = userObj.UPN;
        }

        private ISerUser UserObj { get; set; }

        public string Name { get; set; }
        public string UPN { get; set; }

        public string SelectName
        {
            get { return Name; }
        }

        private string _selectionText;
        public string SelectionText
        {
            get
            {
                // Returns the explicitly set text when HasValue accepts it, and otherwise returns
                // SelectName. After the parameterless constructor Name is never set, so both can
                // be null.
                return _selectionText.HasValue() ? _selectionText : SelectName;
            }
            set
            {
                _selectionText = value;
            }
        }

        public override string ToString()
        {
            return SelectName;
        }
    }
}
