using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Prime.Salvo.Models
{
    /// <summary>
    /// A saved workspace as the saved view launcher lists it.
    /// </summary>
    public class SavedWorkspaceDefinitionModel : SavedViewDefinitionModel
    {
        public SavedWorkspaceDefinitionModel(WorkspaceDefinitionModel workspaceDefinition)
        {
            WorkspaceDefinition = workspaceDefinition;
            Id = workspaceDefinition.Id;
            Name = workspaceDefinition.Name;
            Owner = workspaceDefinition.SerWorkspace?.Owner;
            IsGlobalView = workspaceDefinition.SaveAsGlobalWorkspace;
        }

        public WorkspaceDefinitionModel WorkspaceDefinition { get; }

        /// <summary>The server's workspace, which a launch sends.</summary>
        public ISerWorkspace Workspace => WorkspaceDefinition.SerWorkspace;

        public override bool IsCollaborativeView => false;

        public override string Tooltip => Name;

        public override string ViewTypeGroupHeaderName => "Workspace";
    }
}
