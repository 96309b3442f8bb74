using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.Common.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tab.TabMode;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Queues cell swap requests and runs them on a cell.
    /// </summary>
    public interface ICellSwapManager
    {
        void RegisterSwapRequest(SyncPlayback.SwapCellRequest request);
        /// <summary>
        /// Runs the swap requested for that cell.
        /// </summary>
        void RunSwapRequest(Cell.CellViewModelBase cell);
    }

    /// <summary>
    /// Represents an definition of a tab.
    /// </summary>
    public interface ITabDefinitionModel : ICloneable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the type of the tab. This type is used to identity the type of tab and should be balanced with the tab persistence
        /// retrieval. The tab is created with this definition with this tab type.
        /// Concrete node type definitions will override and set this type on this definition's machinery.
        /// </summary>
        /// <value>The type of the tab.</value>
        Serenity.Interfaces.Custom.TabType TabType { get; set; }
        /// <summary>
        /// Gets or sets the layout.
        /// </summary>
        /// <value>The layout.</value>
        Serenity.Interfaces.Custom.ISerCellGridDefinition Layout { get; set; }
        /// <summary>
        /// Gets or sets the video quality.
        /// </summary>
        /// <value>The video quality.</value>
        VideoQuality VideoQuality { get; set; }

        /// <summary>
        /// Gets or sets the tab.
        /// </summary>
        /// <value>The tab.</value>
        Serenity.Interfaces.Custom.ISerTab Tab { get; set; }

        /// <summary>
        /// Sync playback state stored with the tab.
        /// </summary>
        Serenity.Interfaces.Custom.ISerPlaybackState CurrentSyncPlaybackState { get; set; }

        /// <summary>
        /// Gets or sets whether or not this tab is collaborative
        /// Tab is collaborative if tab has tag "collaborative"
        /// </summary>
        bool IsCollaborative { get; set; }

        /// <summary>
        /// <see cref="IsCollaborative"/>
        /// </summary>
        event EventHandler<EventArgs<bool>> IsCollaborativeChanged;

        /// <summary>
        /// Gets or sets the selected cell index that should be active when the tab gets created from this definition.
        /// </summary>
        /// <value>The selected cell index.</value>
        uint SelectedCellIndex { get; set;
        }
        /// <summary>
        /// Gets or sets the ID for the tab. 
        /// </summary>
        /// <value>Unique ID.</value>
        Guid TabID { get; set; }
        /// <summary>
        /// Gets or sets the tab mode model.
        /// </summary>
        /// <value>The type of the mode.</value>
        TabModeModel TabMode { get; set; }
        /// <summary>
        /// Gets or sets the name of the tab.
        /// </summary>
        /// <value>The name of the tab.</value>
        string Name { get; set; }

        /// <summary>
        /// Determines whether this instance is equivalent to the specified tab definition.
        /// </summary>
        /// <param name="tabDefinition">The tab definition.</param>
        /// <returns><c>true</c> if the specified tab definition is equivalent; otherwise, <c>false</c>.</returns>
        bool IsEquivalentTo(ITabDefinitionModel tabDefinition);
        /// <summary>
        /// Gets or sets the export playlist.
        /// </summary>
        /// <value>The export playlist.</value>
        ExportPlaylistModel ExportPlaylist { get; set; }
        /// <summary>
        /// Gets the type of the tab scope.
        /// </summary>
        /// <value>The type of the tab scope.</value>
        TabScope TabScope { get; }
        /// <summary>
        /// Sets the mode of the tab.
        /// </summary>
        /// <param name="forceUpdateModeType">Type of the force update mode.</param>
        Task SetTabModeAsync(Type forceUpdateModeType = null);
        /// <summary>
        /// Synchronizes the tab mode model to view.
        /// </summary>
        void SyncTabModeToView();
        /// <summary>
        /// Sets the export playlist.
        /// </summary>
        /// <param name="reload">if set to <c>true</c> [reload].</param>
        Task SetExportPlaylistAsync(bool reload = false);
        /// <summary>
        /// Gets the tab instance identifier.
        /// </summary>
        /// <value>The tab instance identifier.</value>
        Guid TabInstanceId { get; }
        /// <summary>
        /// Gets the layout identifier.
        /// </summary>
        /// <value>The layout identifier.</value>
        string LayoutID { get; }
        /// <summary>
        /// Gets or sets a value indicating whether [save as global tab].
        /// </summary>
        /// <value><c>true</c> if [save as global tab]; otherwise, <c>false</c>.</value>
        bool SaveAsGlobalTab { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; set; }
        /// <summary>
        /// Gets the content summary.
        /// </summary>
        /// <value>The content summary.</value>
        string ContentSummary { get; }
        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>The owner.</value>
        string Owner { get; set; }
        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        string ToolTip { get; }
        /// <summary>
        /// Gets the name of the tab type group header.
        /// </summary>
        /// <value>The name of the tab type group header.</value>
        string TabTypeGroupHeaderName { get; }
        /// <summary>
        /// Prepares for serialization.
        /// </summary>
        /// <param name="tabViewModel">The tab view model.</param>
        void PrepareForSerialization(TabViewModelBase tabViewModel);
        /// <summary>
        /// Gets or sets the keyboard shortcut.
        /// </summary>
        /// <value>The keyboard shortcut.</value>
        string KeyboardShortcut { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is sequence.
        /// </summary>
        /// <value><c>true</c> if this instance is sequence; otherwise, <c>false</c>.</value>
        bool IsSequence { get; }
        /// <summary>
        /// Gets or sets the investigation timeline zoom.
        /// </summary>
        /// <value>The investigation timeline zoom.</value>
        double? InvestigationTimelineZoom { get; set; }
        /// <summary>
        /// Gets or sets the trimmed clips.
        /// </summary>
        /// <value>The trimmed clips.</value>
        IList<ISerExportClip> TrimmedClips { get; set; }
        /// <summary>
        /// Gets or sets the investigation start time.
        /// </summary>
        /// <value>The investigation start time.</value>
        DateTime? InvestigationStartTime { get; set; }
        /// <summary>
        /// Gets or sets the investigation end time.
        /// </summary>
        /// <value>The investigation end time.</value>
        DateTime? InvestigationEndTime { get; set; }
        /// <summary>
        /// Gets or sets the investigation current time.
        /// </summary>
        /// <value>The investigation current time.</value>
        DateTime? InvestigationCurrentTime { get; set; }
        /// <summary>
        /// Convert TrimmedClipModel to SerExportClip.
        /// </summary>
        /// <param name="clipModel">The clip model.</param>
        /// <returns>SerExportClip</returns>
        ISerExportClip ToSerExportClip(TrimmedClipModel clipModel);
        /// <summary>
        /// Gets a value indicating whether this instance has save tab permission.
        /// </summary>
        /// <value><c>true</c> if this instance has save tab permission; otherwise, <c>false</c>.</value>
        bool HasSaveTabPermission { get; }
        /// <summary>
        /// Gets or sets video aspect ratio mode for this tab.
        /// </summary>
        /// <value>
        /// The aspect ratio mode for this tab.
        /// </value>
        VideoAspectRatioMode? VideoAspectRatio { get; set; }

        /// <summary>
        /// Gets or sets CollapseSpaceBetweenCells
        /// </summary>
        /// <value>
        ///  The value representing whether the space between cells is collapsed.
        /// </value>
        bool? CollapseSpaceBetweenCells { get; set; }
    }
}
