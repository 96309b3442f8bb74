/*
 * Bindable base for time tables, holding the id, name, optional start and end dates and the weekly
 * time ranges; DrareDorTimeTableModel fills it from the server and copies between instances.
 */
using Dranetia.Phoenix.Common.ViewModel;
using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class TimeTableModel : SeObservableObject
    {
        private string _name = string.Empty;
        private string _id = string.Empty;

        private DateTime? _endDate;
        private DateTime? _startDate;
        private List<TimeRange> _weeklyTimeRanges = new();

        public TimeTableModel()
        {
        }

        public string Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set => Set(ref _startDate, value);
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set => Set(ref _endDate, value);
        }

        /// <summary>
        /// Set runs only when the whole list is replaced; Add and Clear on the list, as
        /// DrareDorTimeTableModel uses them, do not pass through it.
        /// </summary>
        public List<TimeRange> WeeklyTimeRanges
        {
            get => _weeklyTimeRanges;
            set => Set(ref _weeklyTimeRanges, value);
        }
    }
}
