using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    /// <summary>
    /// Holds the logic relating to the Cell's Active Data Source.
    /// </summary>
    public interface ICellDataSourceHelper
    {
        /// <summary>
        /// The cell's active data source, which SetUpDataSource establishes.
        /// </summary>
        ISerDataSource DataSource { get; }

        /// <summary>
        /// Gets the first data interface from the <see cref="DataSource"/>.
        /// </summary>
        ISerDataInterface PrimaryDataInterface { get; }

        /// <summary>
        /// Gets the second data interface from the <see cref="DataSource"/> or first interface if only one is available.
        /// </summary>
        ISerDataInterface SecondaryDataInterface { get; }

        /// <summary>
        /// The available interfaces come from the data source; the selected ones are those the cell
        /// uses.
        /// </summary>
        IReadOnlyList<ISerDataInterface> AvailableDataInterfaces { get; }
        IReadOnlyList<ISerDataInterface> SelectedDataInterfaces { get; }

        /// <summary>
        /// Establishes a data source for a video cell.
        /// </summary>
        /// <param name="dataSourceId">The data source id (<see cref="Dranetia.Phoenix.Common.Model.DataSourceModel.ID"/>).</param>
        /// <param name="requestedQuality">The quality with which to request the stream. High if web user, opscenter user
        /// and dataSource in list of Stream Configs controlled by SD otherwise low. </param>
        Task SetUpDataSource(
            string dataSourceId,
            VideoQuality requestedQuality, 
            StorageSource dataStorageSource = StorageSource.Both,
            bool forceRefresh = false);

        /// <summary>
        /// Returns a video configuration for this cell using various parameters.
        /// </summary>
        /// <param name="parentTabViewModel">View model for the tab that this cell belongs to.</param>
        /// <param name="rotation">The rotation of this cell's video container.</param>
        /// <param name="forceDowngrade">Whether to force the low resolution video to show.</param>
        /// <param name="userPreferences">Preferences specific to the owner of this cell.</param>
        /// <returns>A video configuration for this cell.</returns>
        VideoConfiguration GetVideoConfiguration(ICellParentTabViewModel parentTabViewModel, VideoRotation rotation, bool forceDowngrade,
            ISerPhxUserPreferences userPreferences, bool showSimpleMotionOverlay, bool showAnalyticsDrawingDataOverlay, bool showLatencyMeasurementTool);
    }
}
