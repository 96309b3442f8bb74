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
        public SerClientDataObject()
        {
        }

        /// <summary>The settings a client keeps in a data object, for the client with that id.</summary>
        public SerClientDataObject(ISerDataObject dataObject, Guid clientId)
        {
            DataObject = dataObject;
            ClientId = clientId;
        }

        [Newtonsoft.Json.JsonIgnore]
        public ISerDataObject DataObject { get; set; }

        public Guid ClientId { get; set; }

        public ISerAddNewTabListFilter AddNewTabListFilter { get; set; }

        public ISerSavedFilter CurrentFilter { get; set; }

        public IList<QuickLaunchGroupType> EnabledQuickLaunchButtons { get; set; }

        public bool IsFolderViewSelected { get; set; }

        public ISerCell NewCell() => new SerCell();

        public ISerMapSettings NewMapSettings() => new SerMapSettings();

        public ISerTab NewTab(LayoutType layoutType) =>
            new SerTab { Id = Guid.NewGuid(), CurrentLayoutId = layoutType, Cells = new List<ISerCell>(), ModifiedDate = DateTime.UtcNow };

        public ISerTab NewTab(ISerCellGridDefinition layout) => NewTab(layout.ID.ToLayoutType());

        public ISerWindow NewWindow() => new SerWindow();

        /// <summary>Writes these settings as the JSON of their data object and saves that to the system.</summary>
        public Task<bool> SaveAsync()
        {
            if (DataObject == null)
            {
                return Task.FromResult(false);
            }

            DataObject.Data = SerDataObjectHelper.SerializeSerDataObject(this);
            return DataObject.SaveAsync();
        }

        public IList<ISerSavedFilter> SavedFilters { get; set; }

        public IDictionary<string, string> SavedPluginPasswords { get; set; }

        public IDictionary<string, FolderTagState> SourceTreeState { get; set; }

        public ISerTabListFilter TabListFilter { get; set; }

        public ISerPhxUserPreferences UserPreferences { get; set; } = new SerPhxUserPreferences();

        public ISerWorkspaceListFilter WorkspaceListFilter { get; set; }
    }
}
