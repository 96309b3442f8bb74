using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces.Custom;
using System.Collections.Generic;
using System.Windows;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    /// <summary>
    /// Request to open a new tab window; every member is optional and settable, so receivers must
    /// tolerate any of them being null.
    /// </summary>
    public class NewTabWindowMessage : MessageBase
    {
        /// <summary>
        /// Where to place the new window; null leaves placement to the receiver.
        /// </summary>
        public Rect? Placement { get; set; }

        public ISerTab Tab { get; set; }

        //this message passes data sources to the new tab
        public IList<IDataSourceStartInfo> DataSources { get; set; }

        //this message passes data sources to the new window to play
        public IList<IDataSourceStartInfo> LaunchContents { get; set; }

        /// <summary>
        /// Records what triggered LaunchContents.
        /// </summary>
        public LaunchContentSourceTriggerType SourceTrigger { get; set; }

        //this message passes a plugin that will be opened when the new tab window is opened
        public IPluginStartInfo Plugin { get; set; }

        public BookmarkModel Bookmark { get; set; }

        /// <summary>
        /// Lets the request refer to a tab view model that already exists instead of describing a
        /// new one.
        /// </summary>
        public TabViewModelBase ExistingTab { get; set; }

        public CellViewModelBase ExistingCell { get; set; }
    }

    /// <summary>
    /// Sent after a workspace has been saved, carrying the saved workspace.
    /// </summary>
    public class NewWorkspaceSavedMessage : MessageBase
    {
        public NewWorkspaceSavedMessage(ISerWorkspace workspace)
        {
            this.Workspace = workspace;
        }

        public ISerWorkspace Workspace { get; private set; }
    }
    /// <summary>
    /// Sent before a workspace is saved, carrying the values chosen for it.
    /// </summary>
    public class NewWorkspaceSavingMessage : MessageBase
    {
        public NewWorkspaceSavingMessage(string name, string owner, string keyboardShortcutDisplayString = null, bool isGlobal = false)
        {
            this.Name = name;
            this.Owner = owner;
            this.KeyboardShortcutDisplayString = keyboardShortcutDisplayString;
            this.IsGlobal = isGlobal;
        }

        public string Name { get; private set; }

        public string Owner { get; private set; }

        public string KeyboardShortcutDisplayString { get; private set; }

        /// <summary>
        /// Unlike the other members, this one has a public setter, so a receiver can change it
        /// after construction.
        /// </summary>
        public bool IsGlobal { get; set; }
    }

    /// <summary>
    /// Asks for the cell with the given id to become the selected cell.
    /// </summary>
    public class RequestCellSelectedMessage:MessageBase
    {
        public System.Guid CellId { get; set; }

        public RequestCellSelectedMessage(System.Guid cellId)
        {
            CellId = cellId;
        }
    }

    public class SelectedTabChangedMessage : MessageBase
    {
        public TabViewModelBase TabViewModel { get; set; }

        public SelectedTabChangedMessage(TabViewModelBase tabViewModel)
        {
            TabViewModel = tabViewModel;
        }
    }

    /// <summary>
    /// Request to change the type of cell within a tab.
    /// </summary>
    /// <typeparam name="T">The type of cell to change to.</typeparam>
    public class SwapCellTypeMessage<T> : MessageBase where T : CellViewModelBase
    {
        /// <summary>
        /// The cell that will be changed.
        /// </summary>
        public CellViewModelBase Cell;

        /// <summary>
        /// The new cell type to change to
        /// </summary>
        public System.Type NewCellType;

        /// <summary>
        /// Instantiates the message with the cell that will be changed.
        /// </summary>
        /// <param name="cell">The cell that will be changed.</param>
        public SwapCellTypeMessage(CellViewModelBase cell)
        {
            Cell = cell;
            // The target type comes from the generic argument, so one message type exists per
            // target cell type.
            NewCellType = typeof(T);
        }
    }

    /// <summary>
    /// Request to swap/change cell type between normal to sync and vice versa.
    /// </summary>
    public class SyncPlaybackCellSwapMessage : MessageBase
    {
    }

    /// <summary>
    /// Sent after a tab has been saved.
    /// </summary>
    public class TabSavedMessage : MessageBase
    {
        public TabSavedMessage(TabViewModelBase tab)
        {
            Tab = tab;
        }

        public TabViewModelBase Tab {get; private set;}
    }

    /// <summary>
    /// Sent before a tab is saved; the shorter constructor leaves the shortcut null and both flags
    /// false.
    /// </summary>
    public class TabSavingMessage : MessageBase
    {
        public TabSavingMessage(TabViewModel tab, string saveAsName, string saveAsDescription)
        {
            Tab = tab;
            SaveAsName = saveAsName;
            SaveAsDescription = saveAsDescription;
        }

        public TabSavingMessage(TabViewModel tab, string saveAsName, string saveAsDescription, string keyboardShortcut, bool isGlobal, bool isCollaborative)
        {
            Tab = tab;
            SaveAsName = saveAsName;
            SaveAsDescription = saveAsDescription;
            KeyboardShortcutDisplayString = keyboardShortcut;
            IsGlobal = isGlobal;
            IsCollaborative = isCollaborative;
        }

        public TabViewModel Tab { get; private set; }

        public string SaveAsName { get; private set; }

        public string SaveAsDescription { get; private set; }

        public string KeyboardShortcutDisplayString { get; private set; }

        public bool IsGlobal { get; set; }

        public bool IsCollaborative { get; set; }
    }

    /// <summary>
    /// Sent with the window once a tab window has loaded.
    /// </summary>
    public class TabWindowLoaded : MessageBase
    {
        public TabWindow Window { get; set; }

        public TabWindowLoaded(TabWindow window)
        {
            Window = window;
        }
    }
}
