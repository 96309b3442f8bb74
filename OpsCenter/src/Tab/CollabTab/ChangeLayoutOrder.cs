using System.Threading.Tasks;
using Dranetia.Phoenix.UI.ControlOrder;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaborative tab's change of layout, made on the local tab.
    /// </summary>
    public class ChangeLayoutOrder : TabControlOrder
    {
        private readonly LayoutType _layoutType;

        public ChangeLayoutOrder(LayoutType layoutType)
        {
            _layoutType = layoutType;
        }

        public override Task Execute(TabViewModel tabViewModel)
        {
            tabViewModel.ChangeLayout(_layoutType);
            return Task.CompletedTask;
        }
    }
}
