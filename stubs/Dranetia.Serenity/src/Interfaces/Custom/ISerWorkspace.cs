// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using System;
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public interface ISerWorkspace
    {
        Guid ActiveWindowId { get; set; }

        void ApplyStoredSettingsToTabs();

        object Clone();

        Guid Id { get; set; }

        bool IsDirty { get; set; }

        bool IsExplicitlySaved { get; set; }

        string KeyboardShortcut { get; set; }

        bool LastLoaded { get; set; }

        System.DateTime ModifiedDate { get; set; }

        string Name { get; set; }

        string Owner { get; set; }

        string OwnerFriendlyName { get; }

        ISerWindow PrimeWindow { get; set; }

        void RemoveWorkspaceTabSettings();

        Guid SavedFromId { get; set; }

        ISerDataObject SerDataObject { get; set; }

        void StoreWorkspaceTabSettings(string name);

        List<ISerWindow> Windows { get; set; }

        byte WorkspacePresetIndex { get; set; }

        /// <summary>The owner's user record, when the client has looked it up (null otherwise).</summary>
        ISerUserInfo User { get; set; }
    }
}
