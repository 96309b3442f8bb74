/*
 * Holds a relay menu item's name, action and id, set through the constructor and read-only outside
 * the class afterward.
 */
namespace Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces
{
	public class RelayMenuItemSortCriteria
	{
		public string Name { get; private set; }
		public string Id { get; private set; }
		public string Action { get; private set; }
		public RelayMenuItemSortCriteria(string name, string action, string id)
		{
			Name = name;
			Action = action;
			Id = id;
		}
	}
}
