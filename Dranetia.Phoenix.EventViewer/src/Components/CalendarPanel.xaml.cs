/*
 * Edits one UTC date-time through a model that splits it into a date part and a time part, keeping
 * the Value dependency property and the model in step in both directions. Date or time changes in
 * the model are recombined into Value. A new Value, clamped to MinValue and MaxValue, is written
 * back into both parts, with a flag suppressing the model's change events so the write does not
 * loop. A second flag keeps a date change from also moving the model's DisplayDate. The model is
 * listened to only between Loaded and Unloaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions;
using Xceed.Wpf.Toolkit.Primitives;

namespace Dranetia.Phoenix.EventViewer.Components
{
    /// <summary>
    /// Interaction logic for CalendarPanel.xaml
    /// </summary>
    public partial class CalendarPanel : UserControl
    {
        private readonly CalendarPanelModel _model = new CalendarPanelModel();
        /// <summary>
        /// True while this control writes into the model, so the model's own PropertyChanged events
        /// are ignored during that write.
        /// </summary>
        private bool _ignoreModelPropertyChanges;
        /// <summary>
        /// Cleared only while a DatePart change is being applied, so UpdateCalendarDisplayDate
        /// leaves DisplayDate where it already is.
        /// </summary>
        private bool _updateModelDisplayDate = true;

        public CalendarPanel()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(CalendarPanel_Loaded);
            Unloaded += new RoutedEventHandler(CalendarPanel_Unloaded);
        }

        private void CalendarPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed on Loaded and removed on Unloaded, so each load cycle adds exactly one
            // handler; model changes made while unloaded do not update Value.
            _model.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);
        }

        private void CalendarPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            _model.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);
        }

        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_ignoreModelPropertyChanges)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case "DatePart":
                    // Example: MaxValue is 2020-01-01 UTC and a 2021 date is picked; Value is
                    // clamped to 2020, UpdateModelUsingValue rewrites both parts, and DisplayDate
                    // is left alone because the change came from DatePart.
                    _updateModelDisplayDate = false;
                    try
                    {
                        UpdateValueUsingModel();
                    }
                    finally
                    {
                        _updateModelDisplayDate = true;
                    }
                    break;

                case "TimePart":
                    UpdateValueUsingModel();
                    break;
            }
        }

        private void UpdateValueUsingModel()
        {
            Value = _model.Combined;
        }

        public CalendarPanelModel Model
        {
            get { return _model; }
        }

        private void UpdateModelUsingValue()
        {
            DateTime value = Value;

            // A Value set from Combined normally equals it, so nothing is written back; only a
            // clamped or externally set Value differs and reaches the model.
            if (!object.Equals(value, this.Model.Combined))
            {
                _ignoreModelPropertyChanges = true;
                try
                {
                    // Both parts get the full value; Combined later takes only the date from one
                    // and only the time of day from the other.
                    this.Model.DatePart = value;
                    this.Model.TimePart = value;
                    UpdateCalendarDisplayDate();
                }
                finally
                {
                    _ignoreModelPropertyChanges = false;
                }
            }
        }

        #region Value DependencyProperty
        /// <summary>
        /// The default DateTime.UtcNow is evaluated once, when the type is initialised, and is
        /// shared by every instance that never sets Value.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(DateTime), typeof(CalendarPanel), new FrameworkPropertyMetadata(DateTime.UtcNow, Value_PropertyChanged));
        
        private static void Value_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is DateTime)
            {
                CalendarPanel c = d as CalendarPanel;
                if (c != null)
                {
                    DateTime value = (DateTime)e.NewValue;

                    // Clamping here covers values set through SetValue, bindings or styles, which
                    // bypass the CLR setter; assigning c.Value re-enters this callback with the
                    // clamped value, which then reaches UpdateModelUsingValue.
                    if (value > c.MaxValue)
                    {
                        c.Value = c.MaxValue;
                    }
                    else if (value < c.MinValue)
                    {
                        c.Value = c.MinValue;
                    }
                    else
                    {
                        c.UpdateModelUsingValue();
                    }
                }
            }
        }

        public DateTime Value
        {
            get { return (DateTime)GetValue(ValueProperty); }
            set
            {
                DateTime v = value;

                v.ThrowIfNotUtc();

                if (v > MaxValue)
                {
                    v = MaxValue;
                }
                else if (v < MinValue)
                {
                    v = MinValue;
                }

                SetValue(ValueProperty, v);
            }
        }
        #endregion

        #region MaxValue DependencyProperty
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(DateTime), typeof(CalendarPanel), 
                                                    new FrameworkPropertyMetadata(DateTime.MaxValue.ToUniversalTime(), MaxValuePropertyChanged));

        private static void MaxValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTime)e.NewValue).ThrowIfNotUtc();
        }
        
        public DateTime MaxValue
        {
            get { return (DateTime)GetValue(MaxValueProperty); }
            set
            {
                value.ThrowIfNotUtc();

                SetValue(MaxValueProperty, value);
            }
        }
        #endregion

        #region MinValue DependencyProperty
        /// <summary>
        /// ToUniversalTime treats the unspecified 1900-01-01 midnight as local time, so the default
        /// minimum shifts by the machine's UTC offset, e.g. 1899-12-31 22:00 UTC at UTC+2.
        /// </summary>
        static readonly DateTime DEFAULT_MIN_VALUE = new DateTime(1900, 1, 1).ToUniversalTime();

        public static readonly DependencyProperty MinValueProperty = 
            DependencyProperty.Register("MinValue", typeof(DateTime), typeof(CalendarPanel), 
                                                    new FrameworkPropertyMetadata(DEFAULT_MIN_VALUE, MinValuePropertyChanged));

        private static void MinValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTime)e.NewValue).ThrowIfNotUtc();
        }
        
        public DateTime MinValue
        {
            get { return (DateTime)GetValue(MinValueProperty); }
            set
            {
                value.ThrowIfNotUtc();

                SetValue(MinValueProperty, value);
            }
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateCalendarDisplayDate();
        }

        private void UpdateCalendarDisplayDate()
        {
            if (_updateModelDisplayDate)
            {
                _model.DisplayDate = Value;
            }
        }
    }
}
