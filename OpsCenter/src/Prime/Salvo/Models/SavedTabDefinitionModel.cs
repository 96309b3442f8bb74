using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Prime.Salvo.Models
{
    /// <summary>
    /// A saved tab as the saved view launcher lists it.
    /// </summary>
    public class SavedTabDefinitionModel : SavedViewDefinitionModel
    {
        public SavedTabDefinitionModel(ITabDefinitionModel tabDefinition)
        {
            TabDefinition = tabDefinition;
            Id = tabDefinition.TabID;
            Name = tabDefinition.Name;
            Owner = (tabDefinition as TabDefinitionModel)?.Owner;
            IsGlobalView = tabDefinition.SaveAsGlobalTab;
            IsSequence = (tabDefinition as TabDefinitionModel)?.IsSequence ?? false;
        }

        public ITabDefinitionModel TabDefinition { get; }

        /// <summary>The server's tab, which a launch sends.</summary>
        public ISerTab Tab => TabDefinition.Tab;

        public override bool IsCollaborativeView => TabDefinition.IsCollaborative;

        public override string Tooltip => Name;

        public override string ViewTypeGroupHeaderName => TabDefinition.TabType.ToString();
    }
}
