/*
 * Turns left-button presses on list rows into separate single-click and double-click events, and
 * selects and expands a just-flagged alert when the item list is reset. Row_MouseLeftButtonDown
 * builds click args from the row's visual tree and starts a 100 ms WinForms timer on the first
 * press of a sequence. A later press before the system double-click time marks the pending click
 * as a double click. Once the counted ticks reach that time, the timer raises at most one of the
 * two events with the latest press's args and resets the shared click state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Extensions;
using Timer = System.Windows.Forms.Timer;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Interaction logic for AlertsListView.xaml
    /// </summary>
    public partial class AlertsListView
    {
        #region events

        public event System.EventHandler<AlertClickEventArgs> AlertSingleClicked;
        public event System.EventHandler<AlertClickEventArgs> AlertDoubleClicked;

        #endregion

        #region static variables

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AlertsListView));

        #endregion

        #region private member variables

        /// <summary>
        /// Click state shared by Row_MouseLeftButtonDown and doubleClickTimer_Tick: _milliseconds
        /// counts time since the first press in 100 ms steps, and _clickEventArgs holds the args of
        /// the latest valid press.
        /// </summary>
        bool _isFirstClick = true;
        private AlertClickEventArgs _clickEventArgs;
        private readonly Timer _doubleClickTimer = new Timer();
        private bool _isDoubleClick;
        private int _milliseconds;
        private int _lastSelectedIndex;

        #endregion

        #region constructors

        public AlertsListView()
        {
            InitializeComponent();

            // Must match the 100 added per tick in doubleClickTimer_Tick; with a 500 ms system
            // double-click time, the decision is made on the fifth tick.
            _doubleClickTimer.Interval = 100;
            _doubleClickTimer.Tick += doubleClickTimer_Tick;

            ((INotifyCollectionChanged)PART_itemContainer.Items).CollectionChanged += AlertsListView_CollectionChanged;
        }
        #endregion

        private void AlertsListView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Reset notifications are handled; the view model's AutoExpandAlert is applied
            // only if the alert is still among the filtered items.
            if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // This means we reset the collection b/c of a filter change.
                AlertsViewModel viewModel = PART_itemContainer.DataContext as AlertsViewModel;
                if (viewModel != null && viewModel.AutoExpandAlert != null)
                {
                    // The request counts only if it is at most 2 seconds old; one stamped 3
                    // seconds before the reset is dropped without selecting anything.
                    if((System.DateTime.UtcNow - viewModel.AutoExpandAlert.Timestamp).TotalSeconds <= 2)
                    {
                        IAlert alert = viewModel.AutoExpandAlert.Alert;
                        if (PART_itemContainer.Items.Contains(alert))
                        {
                            PART_itemContainer.SelectedItem = alert;
                            alert.IsSingleItemExpanded = true;
                        }
                    }
                    // Cleared whether or not it was applied, so a later reset cannot expand the
                    // same alert again.
                    viewModel.AutoExpandAlert = null;
                }                
            }
        }

        private void doubleClickTimer_Tick(object sender, System.EventArgs e)
        {
            // Counts elapsed time instead of reading a clock, so accuracy depends on timer ticks
            // arriving about every 100 ms.
            _milliseconds += 100;

            if (_milliseconds >= System.Windows.Forms.SystemInformation.DoubleClickTime)
            {
                _doubleClickTimer.Stop();

                //if the clickEventArgs is null, it has been raised for a double click event 
                if (_clickEventArgs != null)
                {
                    // A second press inside the window set _isDoubleClick, so only the
                    // double-click event fires and the single click is not raised as well.
                    if (_isDoubleClick)
                    {                        
                        AlertDoubleClicked?.Invoke(this, _clickEventArgs);
                    }
                    else
                    {
                        AlertSingleClicked?.Invoke(this, _clickEventArgs);
                    }

                    // Nulling the args means a tick after this raises nothing until a new valid
                    // press arrives.
                    _clickEventArgs = null;
                }

                ResetDoubleClickFields();
            }
        }

        private void ResetDoubleClickFields()
        {
            _doubleClickTimer.Stop();
            _isFirstClick = true;
            _isDoubleClick = false;
            _milliseconds = 0;
        }

        #region event handlers

        private void Row_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _clickEventArgs = BuildAlertClickEventArgs(sender);

            if (_clickEventArgs != null)
            {
                // The first press starts the timer; later presses only overwrite _clickEventArgs,
                // so the raised event carries the row of the last press.
                if (_isFirstClick)
                {
                    _isFirstClick = false;
                    _doubleClickTimer.Start();
                }
                else if (_milliseconds < System.Windows.Forms.SystemInformation.DoubleClickTime)
                {
                    _isDoubleClick = true;
                }
            }
            else
            {
                // A press that maps to no alert row cancels the pending sequence; with
                // _clickEventArgs already null, nothing is raised.
                ResetDoubleClickFields();
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns args only when the sender sits inside a ListBoxItem whose DataContext is an
        /// IAlert and that contains an AlertItemView or AcknowledgableAlertItemView; otherwise
        /// returns null, so views found through the parent-only lookups are discarded.
        /// </summary>
        private AlertClickEventArgs BuildAlertClickEventArgs(object sender)
        {
            AlertClickEventArgs eventArgs = new AlertClickEventArgs();

            eventArgs.ListBoxItem = (sender as DependencyObject).FindVisualParent<ListBoxItem>();
            if (eventArgs.ListBoxItem == null)
            {
                eventArgs.AlertItemView = (sender as DependencyObject).FindVisualParent<AlertItemView>();
                if (eventArgs.AlertItemView == null)
                {
                    eventArgs.AcknowledgableAlertItemView = 
                        (sender as DependencyObject).FindVisualParent<AcknowledgableAlertItemView>();
                }
            }

            if (eventArgs.ListBoxItem != null)
            {
                // Snoozed items can be 'clicked' b/c they appear in the snoozed list.
                // Since the IDataView is deleted when we get the AlertSnoozed event,
                // this can cause a NullReferenceException when trying to get the FirstOrDefault below.  
                eventArgs.Alert = eventArgs.ListBoxItem.DataContext as IAlert;
                if (eventArgs.Alert != null)
                {
                    // The plain AlertItemView is preferred; the acknowledgeable view is looked up
                    // only when the row has none.
                    eventArgs.AlertItemView =
                        eventArgs.ListBoxItem.FindVisualChildren<AlertItemView>().FirstOrDefault();
                    if (eventArgs.AlertItemView == null)
                    {
                        eventArgs.AcknowledgableAlertItemView =
                            eventArgs.ListBoxItem.FindVisualChildren<AcknowledgableAlertItemView>().FirstOrDefault();
                    }

                    if (eventArgs.AlertItemView != null || eventArgs.AcknowledgableAlertItemView != null)
                    {
                        return eventArgs;
                    }
                }
            }

            return null;
        }

        #endregion

        #region properties
        /// <summary>
        /// CLR wrapper over ItemsSourceProperty; a value that is not an IEnumerable reads back as
        /// null.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return GetValue(ItemsSourceProperty) as IEnumerable; }
            set { SetValue(ItemsSourceProperty, value); }
        }

        #endregion
    }

    /// <summary>
    /// Passed to AlertSingleClicked and AlertDoubleClicked; when built by BuildAlertClickEventArgs,
    /// ListBoxItem and Alert are set along with at least one of the two item views.
    /// </summary>
    public class AlertClickEventArgs : System.EventArgs
    {
        public ListBoxItem ListBoxItem { get; set; }
        
        public AlertItemView AlertItemView { get; set; }

        public AcknowledgableAlertItemView AcknowledgableAlertItemView { get; set; }

        public IAlert Alert { get; set; }

        #region EventArgs Interface override

        /// <summary>
        /// Reference equality on all members.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool Equals(AlertClickEventArgs obj)
        {
            // This overload does not override object.Equals; a null argument returns false, and
            // the members are compared with ==.
            AlertClickEventArgs tmp = obj as AlertClickEventArgs;

            return tmp != null &&
                (this.ListBoxItem == tmp.ListBoxItem &&
                this.AlertItemView == tmp.AlertItemView &&
                this.AcknowledgableAlertItemView == tmp.AcknowledgableAlertItemView &&
                this.Alert == tmp.Alert);
        }
        #endregion

    }
}
