// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Enums;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System;
    public class SerClientDataObject : ISerClientDataObject
    {
        public ISerAddNewTabListFilter AddNewTabListFilter { get; set; }

        public ISerSavedFilter CurrentFilter { get; set; }

        public IList<object> EnabledQuickLaunchButtons { get; set; }

        public bool IsFolderViewSelected { get; set; }

        public ISerCell NewCell() => throw new NotSupportedException(nameof(NewCell) + " is not held by the stand-in.");

        public ISerTab NewTab(LayoutType layoutType) => throw new NotSupportedException(nameof(NewTab) + " is not held by the stand-in.");

        public ISerWindow NewWindow() => throw new NotSupportedException(nameof(NewWindow) + " is not held by the stand-in.");

        public Task<bool> SaveAsync() => throw new NotSupportedException(nameof(SaveAsync) + " is not held by the stand-in.");

        public IList<ISerSavedFilter> SavedFilters { get; set; }

        public IDictionary<string, string> SavedPluginPasswords { get; set; }

        public IDictionary<string, FolderTagState> SourceTreeState { get; set; }

        public ISerTabListFilter TabListFilter { get; set; }

        public ISerPhxUserPreferences UserPreferences { get; set; }

        public ISerWorkspaceListFilter WorkspaceListFilter { get; set; }
    }
}
