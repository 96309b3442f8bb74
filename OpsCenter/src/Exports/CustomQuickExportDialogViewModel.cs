/*
 * Backs a dialog that collects a clip time range and records whether it was confirmed or
 * cancelled. TimeRange holds the range in UTC, while Start and End show it in local time. Each
 * write through Start or End replaces the whole range, which re-checks whether the add command is
 * enabled. Both commands receive the closeable view, set IsCanceled and then close it.
 */
using System;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Exports
{
    public class CustomQuickExportDialogViewModel : SeViewModelBase
    {
        #region Fields

        private DateTimeRangeNullable _timeRange;

        #endregion

        #region Constructors

        public CustomQuickExportDialogViewModel()
        {
            this.AddClipTimeRangeCommand = new RelayCommand<ICloseable>(this.ExecuteAddClipTimeRangeCommand,
                this.CanExecuteAddClipTimeRangeCommand);
            this.CancelCommand = new RelayCommand<ICloseable>(this.ExecuteCancelCommand);
        }

        #endregion

        #region Commands

        public RelayCommand<ICloseable> AddClipTimeRangeCommand { get; private set; }

        public RelayCommand<ICloseable> CancelCommand { get; private set; }

        #endregion

        public bool IsCanceled { get; private set; }
       
        public DateTimeRangeNullable TimeRange
        {
            get { return this._timeRange; }
            set
            {
                // Set returns true only when the value really changed, so the add button's enabled
                // state is re-checked only then.
                if (Set(ref this._timeRange, value))
                {
                    this.AddClipTimeRangeCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>The start of the range as the dialog's range picker sets it (local there, UTC in TimeRange).</summary>
        public DateTime Start
        {
            // When there is no range or no start, this returns default(DateTime) rather than null.
            get => TimeRange?.Start?.ToLocalTime() ?? default(DateTime);
            // Builds a new range and keeps the existing end instead of changing the old range.
            // ToUniversalTime treats a value of unspecified kind as local.
            set => TimeRange = new DateTimeRangeNullable(value.ToUniversalTime(), TimeRange?.End);
        }

        /// <summary>The end of the range as the dialog's range picker sets it (local there, UTC in TimeRange).</summary>
        public DateTime End
        {
            get => TimeRange?.End?.ToLocalTime() ?? default(DateTime);
            set => TimeRange = new DateTimeRangeNullable(TimeRange?.Start, value.ToUniversalTime());
        }
        
        private bool CanExecuteAddClipTimeRangeCommand(ICloseable closeable)
        {
            // Both ends must be set and strictly ordered, so a start of 10:00 with an end of 10:00
            // leaves the command disabled.
            return this.TimeRange?.Start != null && this.TimeRange?.End != null && this.TimeRange.Start < this.TimeRange.End;          
        }

        private void ExecuteAddClipTimeRangeCommand(ICloseable closeable)
        {
            this.IsCanceled = false;
            closeable.Close();
        }

        private void ExecuteCancelCommand(ICloseable closeable)
        {
            this.IsCanceled = true;
            closeable.Close();
        }
    }
}
