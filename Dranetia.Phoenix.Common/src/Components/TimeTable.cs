using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Dranetia.Phoenix.Common.Components.TimeTableControl;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A weekly time table: one row per day, one toggle per increment (<see cref="IncrementUnit"/>). The selection is
    /// kept in <see cref="SelectedCells"/> as quarter-hour cells, so a selection survives a change of increment.
    /// </summary>
    public class TimeTable : Grid
    {
        public static readonly DependencyProperty SelectedCellsProperty =
            DependencyProperty.Register(nameof(SelectedCells), typeof(ObservableCollection<TimeTableCellModel>), typeof(TimeTable),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((TimeTable)d).OnSelectedCellsChanged(e)));

        public static readonly DependencyProperty IncrementUnitProperty =
            DependencyProperty.Register(nameof(IncrementUnit), typeof(TimeTableUnit), typeof(TimeTable),
                new PropertyMetadata(TimeTableUnit.Hours, (d, e) => ((TimeTable)d).Build()));

        public static readonly DependencyProperty TimeFormatProperty =
            DependencyProperty.Register(nameof(TimeFormat), typeof(TimeTableFormat), typeof(TimeTable),
                new PropertyMetadata(TimeTableFormat.TwentyFourHours, (d, e) => ((TimeTable)d).Build()));

        private const int QuarterMinutes = 15;
        private const int MinutesPerDay = 24 * 60;
        private bool _updating;

        public TimeTable()
        {
            SetCurrentValue(SelectedCellsProperty, new ObservableCollection<TimeTableCellModel>());
            Build();
        }

        public ObservableCollection<TimeTableCellModel> SelectedCells
        {
            get { return (ObservableCollection<TimeTableCellModel>)GetValue(SelectedCellsProperty); }
            set { SetValue(SelectedCellsProperty, value); }
        }

        public TimeTableUnit IncrementUnit
        {
            get { return (TimeTableUnit)GetValue(IncrementUnitProperty); }
            set { SetValue(IncrementUnitProperty, value); }
        }

        public TimeTableFormat TimeFormat
        {
            get { return (TimeTableFormat)GetValue(TimeFormatProperty); }
            set { SetValue(TimeFormatProperty, value); }
        }

        private int IncrementMinutes
        {
            get
            {
                switch (IncrementUnit)
                {
                    case TimeTableUnit.HalfAnHour: return 30;
                    case TimeTableUnit.Quarter: return QuarterMinutes;
                    default: return 60;
                }
            }
        }

        private void OnSelectedCellsChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is INotifyCollectionChanged oldCells)
            {
                oldCells.CollectionChanged -= OnCellsCollectionChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newCells)
            {
                newCells.CollectionChanged += OnCellsCollectionChanged;
            }
            Refresh();
        }

        private void OnCellsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_updating)
            {
                Refresh();
            }
        }

        private void Build()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            var slots = MinutesPerDay / IncrementMinutes;

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            for (var slot = 0; slot < slots; slot++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var hourFormat = TimeFormat == TimeTableFormat.TwelveHours ? "h tt" : "HH";
            for (var slot = 0; slot < slots; slot += 60 / IncrementMinutes)
            {
                var label = new TextBlock { Text = DateTime.Today.AddMinutes(slot * IncrementMinutes).ToString(hourFormat, CultureInfo.CurrentCulture) };
                SetColumn(label, slot + 1);
                SetColumnSpan(label, 60 / IncrementMinutes);
                Children.Add(label);
            }

            var days = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToList();
            for (var row = 0; row < days.Count; row++)
            {
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var dayLabel = new TextBlock { Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(days[row]), Margin = new Thickness(0, 0, 4, 0) };
                SetRow(dayLabel, row + 1);
                Children.Add(dayLabel);
                for (var slot = 0; slot < slots; slot++)
                {
                    var cell = new ToggleButton { Tag = new CellKey(days[row].ToString(), slot * IncrementMinutes), MinHeight = 16, MinWidth = 6 };
                    cell.Click += OnCellClick;
                    SetRow(cell, row + 1);
                    SetColumn(cell, slot + 1);
                    Children.Add(cell);
                }
            }
            Refresh();
        }

        private void OnCellClick(object sender, RoutedEventArgs e)
        {
            var toggle = (ToggleButton)sender;
            var key = (CellKey)toggle.Tag;
            var cells = SelectedCells;
            if (cells == null)
            {
                cells = new ObservableCollection<TimeTableCellModel>();
                SetCurrentValue(SelectedCellsProperty, cells);
            }

            _updating = true;
            try
            {
                for (var minutes = key.Minutes; minutes < key.Minutes + IncrementMinutes; minutes += QuarterMinutes)
                {
                    var existing = cells.Where(c => c.DayOfWeek == key.Day && c.TotalMinutes == minutes).ToList();
                    foreach (var cell in existing)
                    {
                        cells.Remove(cell);
                    }
                    if (toggle.IsChecked == true)
                    {
                        cells.Add(new TimeTableCellModel(key.Day, minutes, TimeTableUnit.Quarter));
                    }
                }
            }
            finally
            {
                _updating = false;
            }
        }

        private void Refresh()
        {
            var cells = SelectedCells;
            foreach (var toggle in Children.OfType<ToggleButton>())
            {
                var key = (CellKey)toggle.Tag;
                var selectedQuarters = cells == null ? 0 : cells.Count(c => c.DayOfWeek == key.Day && c.TotalMinutes >= key.Minutes && c.TotalMinutes < key.Minutes + IncrementMinutes);
                toggle.IsChecked = selectedQuarters >= IncrementMinutes / QuarterMinutes;
            }
        }

        private sealed class CellKey
        {
            public CellKey(string day, int minutes)
            {
                Day = day;
                Minutes = minutes;
            }

            public string Day { get; }

            public int Minutes { get; }
        }
    }
}
