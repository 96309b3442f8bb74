/*
 * Declares what a cell sequencer needs from its host tab: playing state, the last data source
 * streamed, the read-only list to sequence, the cell count and mode, and operations that load,
 * close and query cells by layout index or by data source.
 */
using Dranetia.Phoenix.Common.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using DataSourceModel = Dranetia.Phoenix.Common.Model.DataSourceModel;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    public interface ICellSequencerHost
    {
        bool IsPlaying { get; set; }
        DataSourceModel LastDataSourceStreamed { get; set; }
        IReadOnlyList<DataSourceModel> DataSourcesToSequence { get; }
        int CellCount { get; }

        void OnSequenceStarting();
        Task CloseCell(DataSourceModel dataSource);
        Task<bool> LoadCellAsync(int layoutCellIndex, DataSourceModel dataSource, bool selectCell = false);
        ICellSequencer CellSequencer { get; }
        int? GetNextEmptyCellIndex(int startIndex);
        int? IsDataSourceStreaming(DataSourceModel dataSource);
        SequenceTabModeModel SequenceTabMode { get; }
        string GetDataSourceIdByCellIndex(int cellIndex);
        /// <summary>
        /// This CloseCell overload picks the cell by its layout index instead of by the data source
        /// it holds.
        /// </summary>
        Task CloseCell(int cellIndex);
        void RemoveDataSourceFromSequence(DataSourceModel dataSource);
    }
}
