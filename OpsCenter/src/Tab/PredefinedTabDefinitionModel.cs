/*
 * A TabDefinitionModel subtype with no state or behaviour of its own; its constructor passes the
 * tab, its cell grid layout, the user, and the security, workspace, keyboard shortcut and login
 * services straight to the base.
 */
namespace Dranetia.Phoenix.UI.Tab
{
	using Dranetia.Phoenix.UI.Core.Commands;
    using Dranetia.Phoenix.UI.Tab.ViewModel;
	using Dranetia.Phoenix.Shared.Util;
	using Dranetia.Phoenix.UI.Login;
	using Dranetia.Phoenix.UI.Util;
	using Dranetia.Phoenix.UI.Util.Keyboard;
	using Dranetia.Serenity.Interfaces;
	using Serenity.Interfaces.Custom;

    public class PredefinedTabDefinitionModel : TabDefinitionModel
    {
        public PredefinedTabDefinitionModel(ISerTab tab, ISerCellGridDefinition layout, ISerUser serUser,
            ISecurityManager securityManager, IWorkspaceManager workspaceManager, IKeyboardShortcutManager keyboardShortcutManager, ILoginManager loginManager)
            : base(tab, layout, serUser, securityManager, workspaceManager, keyboardShortcutManager, loginManager)
        {

        }
    }
}
