/*
 * One entry in the user selector, wrapping an ISerUser. SelectName shows an assigned name when
 * there is one. Otherwise it builds a display name from the user's login name and the first and
 * last names that are present. The entry built by DefaultUser wraps null and has its names
 * assigned up front. SelectionText returns its own value when one is set and otherwise falls back
 * to SelectName.
 */
using System;
using Dranetia.Phoenix.EventViewer.Controls.SelectBoxControl;
using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;
using Dranetia.Phoenix.Common.Components.ComboBoxes;

namespace Dranetia.Phoenix.EventViewer.Models.Types
{
    class MainUser : BindableBase, ISelectBox, IFilterSelectorBoxItem
    {
        public const string SelectAUser = "Select A User";
        public const string AllUsers = "All Users";

        private String _selectionText;
        private String _selectName;

        public ISerUser SerUser { get; private set; }

        public MainUser(ISerUser serUser)
        {
            SerUser = serUser;
        }

        public String SelectionText
        {
            get
            {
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
            // An assigned, non-blank name wins. Otherwise the name is built from whichever of
            // FirstName and LastName are non-empty. For example, Name "ops" with FirstName "Ana"
            // and no LastName gives "ops (Ana)". SerUser must not be null on this path.
            get
            {
                var name = String.Empty;

                if (!String.IsNullOrWhiteSpace(_selectName))
                {
                    name = _selectName;
                }
                else if (!String.IsNullOrEmpty(SerUser.FirstName) && !String.IsNullOrEmpty(SerUser.LastName))
                {
                    name = String.Format("{0} ({1} {2})", SerUser.Name, SerUser.FirstName, SerUser.LastName);
                }
                else if (!String.IsNullOrEmpty(SerUser.FirstName))
                {
                    name = String.Format("{0} ({1})", SerUser.Name, SerUser.FirstName);
                }
                else if (!String.IsNullOrEmpty(SerUser.LastName))
                {
                    name = String.Format("{0} ({1})", SerUser.Name, SerUser.LastName);
                }
                else
                {
                    name = SerUser.Name;
                }

                // Writing the computed name back through SelectName stores it, so later reads
                // return it at once. Later changes to the wrapped user's names are therefore not
                // shown.
                SelectName = name;
                return name;
            }
            set { Set(ref _selectName, value); }
        }

        /// <summary>
        /// The default entry wraps null. That is safe to read only because SelectName is assigned,
        /// so the getter never reaches SerUser.
        /// </summary>
        public static MainUser DefaultUser()
        {
            return new MainUser(null)
            {
                SelectName = AllUsers,
                SelectionText = SelectAUser
            };
        }

        public override String ToString()
        {
            return SelectName;
        }
    }
}
