/*
 * View model that exposes one time table model, handed in by its creator, as a bindable property
 * for a view.
 */
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    public class RecordingScheduleInfoViewModel : CommonViewModelBase
    {
        #region private fields
        /// <summary>
        /// The constructor replaces this default instance, so passing null leaves TimeTable null.
        /// </summary>
        DrareDorTimeTableModel _timeTable = new DrareDorTimeTableModel();
        #endregion
        public RecordingScheduleInfoViewModel(DrareDorTimeTableModel timeTable)
        {
            TimeTable = timeTable;
        }

        #region bound properties
        public DrareDorTimeTableModel TimeTable
        {
            get => _timeTable;
            private set => Set(ref _timeTable, value);
        }
        #endregion
    }
}
