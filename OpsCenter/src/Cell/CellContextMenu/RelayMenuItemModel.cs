/*
 * Menu item for a relay output, always created visible and not checkable, with the relay as its
 * command parameter. It also carries sort criteria built from the given name, action and the
 * relay's Id for ordering entries.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using Dranetia.Serenity.Interfaces;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
	public class RelayMenuItemModel : MenuItemModel<ISerRelayOutput>, SortableRelayMenuItem
	{
		public RelayMenuItemSortCriteria SortCriteria { get; private set; }

		public RelayMenuItemModel(string header, MenuItemGroup menuItemGroup, ICommand command, ISerRelayOutput relay, string name, string action) :
				   base(header, true, menuItemGroup, command, relay, false)
		{
			SortCriteria = new RelayMenuItemSortCriteria(name, action, relay.Id);
		}
	}
}
