using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.UI.Cell;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DataSourceModel = Dranetia.Phoenix.Common.Model.DataSourceModel;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Dispose the sequencer to stop sequencing when its tab goes away.
    /// </summary>
    public interface ICellSequencer : IDisposable
    {
        /// <summary>
        /// Set this before StartSequence, because the sequencer loads cells through the host.
        /// </summary>
        ICellSequencerHost Host { get; set; }

        /// <summary>
        /// Starts or resumes the component that manages the sequencing of the data sources and loads the initial slate
        /// of sequenced cells.
        /// </summary>
        void StartSequence();

        /// <summary>
        /// Pauses the component that manages the sequencing of the data sources.
        /// </summary>
        void PauseSequence();

        /// <summary>
        /// Notified when: For an immersion tab:
        /// - When a new data source needs to be added to the <see cref="ICellSequencerHost.DataSourcesToSequence"/>
        /// </summary>
        void OnDataSourceAddedToSequence(DataSourceModel datasource);

        /// <summary>
        /// Notified when a data source needs to be removed from the <see cref="ICellSequencerHost.DataSourcesToSequence"/>.
        /// uses a retry mechanism to attempt the removal after a delay if the data
        /// source can't be removed immediately via this <see cref="ICellSequencerHost.CloseCell(DataSourceModel)"/> 
        /// and <see cref="ICellSequencerHost.RemoveDataSourceFromSequence"/> methods.  This should really never need
        /// to occur and is a "soft" retry mechanism to prevent an infinite loop waiting for a data source or for a cell
        /// that is has the given data source streaming to become available for use.  Currently this can occur because
        /// when the cell sequencer gets a data source removed event, there can be a delay between that event reaching 
        /// the sequencer and the sequencer telling it's host to remove the data source since the cell is still "loading"
        /// because the TabMode <c>BusyOverlayTemplate</c> is indicating that's the case.
        /// </summary>
        /// <param name="dataSource">The data source that needs to be removed from the <see cref="ICellSequencerHost.DataSourcesToSequence"/>.</param>
        /// <param name="closeHostCell">When asked to remove the given data source from the collection should the cell
        /// that has this data source active be closed.</param>
        /// <param name="checkCounts">Indicated whether we should check the host's counts to ensure that the host needs
        /// it's cells refilled or not.  This should be set to true whenever the TabMode's mode of sequencing could've
        /// changed such as changing the replacement method or the events to include mode.  This is to ensure that the
        /// tab mode is accurately accounting cells filled</param>
        /// <param name="removalIndex">If specified this cell will ready to accept  the newDataSourc immediately</param>
        Task OnDataSourceRemovedFromSequence(DataSourceModel datasource, bool closeHostCell = true, bool checkCounts = false, int? removalIndex = null);

        /// <summary>
        /// Returns a read-only collection of data sources that are actively being sequenced.
        /// </summary>
        IList<DataSourceModel> ActiveDataSources { get; }

        /// <summary>
        /// The tab mode model that describes how the sequence should be managed.
        /// </summary>
        /// <value></value>
        SequenceTabModeModel TabMode { get; set; }

        /// <summary>
        /// Called by the parent tab when our tab's cell count has changed
        /// </summary>
        void OnCellCountChanged();

        /// <summary>
        /// Notified when a sequenceable data source has been added, but it's already part of the sequenced
        /// list.  The CellSequencer can handle this however it would like, but generally it should just ignore this
        /// </summary>
        void OnDataSourceAlreadyExistsInSequence(DataSourceModel dataSource);

        /// <summary>
        /// Notifies the Cell Sequencer that the positions of the cells have changed.
        /// </summary>
        /// <param name="newPositions">The new positions that the </param>
        void OnCellPositionsChanged(List<CellViewModelBase> newPositions);
    }
}
