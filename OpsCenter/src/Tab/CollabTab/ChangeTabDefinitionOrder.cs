using System.Threading.Tasks;
using Dranetia.Phoenix.UI.ControlOrder;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>A collaborative tab that was renamed or made (non-)collaborative: the local tab follows.</summary>
    public class ChangeTabDefinitionOrder : TabControlOrder
    {
        private readonly ITabDefinitionModel _newTab;

        public ChangeTabDefinitionOrder(ITabDefinitionModel newTab)
        {
            _newTab = newTab;
        }

        public override Task Execute(TabViewModel tabViewModel)
        {
            tabViewModel.TabDefinition.Name = _newTab.Name;
            tabViewModel.TabDefinition.IsCollaborative = _newTab.IsCollaborative;
            return Task.CompletedTask;
        }
    }
}
