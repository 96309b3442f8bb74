using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Utilitiy methods for "sending" DataSourceModel or TabDefinitionModel objects to SavedViewLauncherWindow containter
    /// </summary>
    public interface ISendToHelper
    {
        /// <summary>
        /// From a list of <see cref="ISerTab" /> object, create a list of <see cref="TabDefinitionModel" />
        /// </summary>
        /// <param name="tabsList"></param>
        /// <returns>the list of <see cref="TabDefinitionModel"/></returns>
        IList<TabDefinitionModel> WrapSerTabsInTabDefinitionModels(IList<ISerTab> tabsList);

        /// <summary>
        /// Creates a generic tab-based view for a single data source based on its model type.
        /// </summary>
        /// <returns>The created or modified tab definition model.</returns>
        TabDefinitionModel CreateTabDefinitionModelForDataSource(ISerDataSource dataSource, ISerPlaybackState playbackState = null);
        
        /// <summary>
        /// A null playback state sends the source as live video.
        /// </summary>
        void SendDataSourceToSavedViewLauncher(ISerDataSource dataSource, SavedViewLauncherPosition savedViewLauncherPosition, ISerPlaybackState playbackState = null);

        /// <summary>
        /// Shows the tab in the launcher at the given position.
        /// </summary>
        void SendTabToSavedViewLauncher(ITabDefinitionModel tabDefinitionModel, SavedViewLauncherPosition savedViewLauncherPosition);
    }
}
