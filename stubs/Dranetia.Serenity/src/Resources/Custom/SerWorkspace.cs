// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Interfaces;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    public class SerWorkspace : ISerWorkspace, ICloneable
    {
        public Guid ActiveWindowId { get; set; }

        public void ApplyStoredSettingsToTabs() => Tabs().ForEach(t => t.ApplyVideoQualitySettingsToTab());

        /// <summary>A copy with its own copied windows, so a session's edits leave the stored workspace as it is.</summary>
        public object Clone()
        {
            var clone = (SerWorkspace)MemberwiseClone();
            clone.Windows = Windows?.Select(w => (ISerWindow)((ICloneable)w).Clone()).ToList();
            clone.PrimeWindow = (ISerWindow)((ICloneable)PrimeWindow)?.Clone();
            return clone;
        }

        public Guid Id { get; set; }

        public bool IsDirty { get; set; }

        public bool IsExplicitlySaved { get; set; }

        public string KeyboardShortcut { get; set; }

        public bool LastLoaded { get; set; }

        public System.DateTime ModifiedDate { get; set; }

        public string Name { get; set; }

        public string Owner { get; set; }

        public string OwnerFriendlyName { get; set; }

        public ISerWindow PrimeWindow { get; set; }

        public void RemoveWorkspaceTabSettings()
        {
            TabSettingsUser = null;
            Tabs().ForEach(t => t.RemoveTabSettings());
        }

        public Guid SavedFromId { get; set; }

        public ISerDataObject SerDataObject { get; set; }

        /// <summary>Stores each tab's settings, under the user's name (none when it is null).</summary>
        public void StoreWorkspaceTabSettings(string name)
        {
            TabSettingsUser = name;
            Tabs().ForEach(t => t.StoreTabSettings());
        }

        /// <summary>The user whose name the tab settings were last stored under.</summary>
        public string TabSettingsUser { get; set; }

        private List<ISerTab> Tabs() =>
            (Windows ?? new List<ISerWindow>()).Concat(new[] { PrimeWindow }).Where(w => w?.Tabs != null).SelectMany(w => w.Tabs).Distinct().ToList();

        public List<ISerWindow> Windows { get; set; }

        public byte WorkspacePresetIndex { get; set; }

        /// <summary>The client type under which workspaces are kept as data objects.</summary>
        public const string CLIENT_TYPE = "phx_workspace";

        /// <summary>Reads a workspace from the JSON of its data object, keeping the data object with it.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public ISerUserInfo User { get; set; }

        public static ISerWorkspace ParseDataObject(ISerDataObject serDataObject)
        {
            var workspace = serDataObject?.Data.DeserializeSerDataObject<SerWorkspace>();
            if (workspace != null)
            {
                workspace.SerDataObject = serDataObject;
            }

            return workspace;
        }
    }
}
