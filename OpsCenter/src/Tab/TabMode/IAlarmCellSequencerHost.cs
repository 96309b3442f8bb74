using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// A host whose sources come from alarms, so that cells can be removed after a set time.
    /// </summary>
    public interface IAlarmCellSequencerHost : ICellSequencerHost
    {
        /// <summary>
        /// Adds a removal time for the given camera data source if the source that is the keying the removal time
        /// is an alarm source.
        /// </summary>
        /// <param name="dataSourceID"></param>
        void AddDataSourceRemovalTime(string dataSourceID);
    }
}
