// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces.Custom;

    public interface ISerClientDataObject
    {
        ISerAddNewTabListFilter AddNewTabListFilter { get; set; }

        ISerSavedFilter CurrentFilter { get; set; }

        IList<QuickLaunchGroupType> EnabledQuickLaunchButtons { get; set; }

        bool IsFolderViewSelected { get; set; }

        ISerCell NewCell();

        ISerTab NewTab(LayoutType layoutType);

        /// <summary>A new tab on the cell grid definition's layout.</summary>
        ISerTab NewTab(ISerCellGridDefinition layout);

        ISerWindow NewWindow();

        Task<bool> SaveAsync();

        IList<ISerSavedFilter> SavedFilters { get; set; }

        IDictionary<string, string> SavedPluginPasswords { get; set; }

        IDictionary<string, FolderTagState> SourceTreeState { get; set; }

        ISerTabListFilter TabListFilter { get; set; }

        ISerPhxUserPreferences UserPreferences { get; set; }

        ISerWorkspaceListFilter WorkspaceListFilter { get; set; }
    }
}
