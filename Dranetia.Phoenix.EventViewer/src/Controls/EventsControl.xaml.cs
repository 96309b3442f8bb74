/*
 * Code-behind for an event list that lets the user drag events out to launch streams, acknowledge
 * events, toggle their in-progress state and read a text summary of one event. A left press
 * records a start point. Moving past the system drag distance turns the chosen rows into
 * LaunchDataSource items through the shared _launchDataSource field and hands them to DoDrag.
 * DoDrag builds a count cursor and a DragDropWindow, then runs DoDragDrop while the GiveFeedback
 * and QueryContinueDrag handlers wired in the constructor steer the cursor and that window. When a
 * drag ends with no effect, the data source ids go to the MainViewModel to launch streams.
 * Selection changes set CurrentDetailsItem, raise SomethingSelected and show or hide the
 * acknowledge-selected link, and GetDetailsText feeds both the slide-out panel and the popup.
 */
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.DragAndDrop;
using Dranetia.Phoenix.EventViewer.Messages;
using Dranetia.Phoenix.EventViewer.Models;
using Dranetia.Phoenix.EventViewer.Models.Types;
using Dranetia.Phoenix.EventViewer.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Dranetia.Phoenix.EventViewer.Utilities;
using Dranetia.Phoenix.PluginHostInterfaces;
using Dranetia.Phoenix.Common.Dialogs;
using PluginLogger;
using Xceed.Wpf.Toolkit;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    /// <summary>
    /// Interaction logic for EventsControl.xaml
    /// </summary>
    internal partial class EventsControl : UserControl
    {
        /// <summary>
        /// Raised from the selection handler, and only when the newly selected item is a MainEvent.
        /// </summary>
        public event EventHandler SomethingSelected;

        #region Fields

        /// <summary>
        /// Items carried by the current drag. Each drag start replaces this list, and it is kept
        /// after the drag ends. DoDrag reads it again after DoDragDrop returns to pick the ids it
        /// launches.
        /// </summary>
        private IList<LaunchContent> _contentList;
        private PluginLog _logger;
        /// <summary>
        /// Helper window that exists only while DoDrag runs. It is closed and set to null after the
        /// drop, so the feedback handlers check it for null.
        /// </summary>
        private DragDropWindow _newDropWindow;
        /// <summary>
        /// Stops mouse-move from starting a second drag while one is running. DoDragDrop blocks
        /// until the drag ends, so the flag is set before the drag and cleared after it.
        /// </summary>
        private bool IsDragging;
        /// <summary>
        /// Window-relative position of the last left press, used as the origin for the
        /// drag-distance test.
        /// </summary>
        private Point _startPoint = new Point(0, 0);
        /// <summary>
        /// Width and height passed to the DragDropWindow constructor for each drag.
        /// </summary>
        private const double RECTANGLE_WIDTH = 1536;
        private const double RECTANGLE_HEIGHT = 864;
        /// <summary>
        /// Output slot of CreateLaunchContentFromEvent. It is reset to null at the start of every
        /// call, and callers read it right after.
        /// </summary>
        private LaunchDataSource _launchDataSource;
        /// <summary>
        /// Rebuilt for each drag with the item count as a badge, and applied on every GiveFeedback.
        /// </summary>
        private Cursor _dragCursor;

        #endregion

        #region Constructors

        public EventsControl()
        {
            InitializeComponent();

            // The logger is resolved once from the shared container. Every catch block in this
            // control writes to it.
            _logger = ViewModelLocator.Container.Resolve<PluginLog>();

            // GiveFeedback and QueryContinueDrag bubble up from the row passed to DoDragDrop, so
            // wiring them on the control covers every row.
            GiveFeedback += DragSource_GiveFeedback;
            QueryContinueDrag += DragSource_Continue;
        }

        #endregion

        #region Drag and Drop

        /// <summary>
        /// Runs repeatedly during a drag. A Move effect means the cursor is over a target that
        /// accepted the drop, so the helper window is hidden. None or Scroll means no target will
        /// accept the drop, so the window is moved to its updated location and shown.
        /// </summary>
        private void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // If the source is moving by the mouse.
            Mouse.SetCursor(_dragCursor);
            // Without this, WPF would put its own cursor back right after this handler sets the
            // custom one.
            e.UseDefaultCursors = false;
            e.Handled = true;

            // If the effect is moving, set the invisible window to active.
            if (e.Effects == DragDropEffects.Move)
            {
                if (_newDropWindow != null && _newDropWindow.IsActive)
                {
                    _newDropWindow.Hide();
                }
            }
            // Either the cursor is leaving the window, so no effect, 
            // or the effect is scroll (when cursor 
            // is at the top or the bottom of the window).
            else if (e.Effects == DragDropEffects.None || e.Effects == DragDropEffects.Scroll)
            {
                // Open the invisible but active window.
                if (_newDropWindow != null && !_newDropWindow.IsActive)
                {
                    _newDropWindow.UpdateWindowLocation();
                    _newDropWindow.Show();
                }
            }
        }

        /// <summary>
        /// Builds a 60x60 cursor from inline XAML: an icon image with a red circle badge holding a
        /// label. The CAMCOUNT placeholder is replaced by the count, so dragging 3 events shows
        /// "3". Returns null if the parsed root is not a FrameworkElement.
        /// </summary>
        private Cursor GetDragCursor(int eventCount)
        {
            var cursor =
                        "<UserControl \n                                    xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"\n                                    xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">\n                                    <Grid x:Name=\"root\" Width=\"60\" Height=\"60\" >\n                                    <Image x:Name=\"CameraIcon\" Width=\"60\" Height=\"60\" HorizontalAlignment=\"Center\" VerticalAlignment=\"Center\" Source=\"{StaticResource DragCameraIconGeneral}\"/>\n                                    <Canvas>\n                                        <Ellipse Fill=\"#FFEA2323\" Width=\"20\" Height=\"20\" Canvas.Left=\"40\" Canvas.Top=\"0\"/>\n                                        <Label x:Name=\"CameraName\" Width=\"20\" Height=\"20\" Content=\"CAMCOUNT\" Foreground=\"White\" FontFamily=\"Arial\" FontSize=\"11\" FontWeight=\"Bold\" Canvas.Left=\"40\" Canvas.Top=\"0\" HorizontalContentAlignment=\"Center\" VerticalContentAlignment=\"Center\" />\n                                    </Canvas>\n                                </Grid>\n                            </UserControl>";
            cursor = cursor.Replace("CAMCOUNT", eventCount.ToString());

            var customCursor = System.Windows.Markup.XamlReader.Load(new System.Xml.XmlTextReader(new System.IO.StringReader(cursor))) as FrameworkElement;
            if (customCursor != null)
            {
                // The element never joins a visual tree, so Measure and Arrange must run by hand.
                // Otherwise RenderSize stays zero and the hotspot would be 0,0 instead of the
                // centre (30,30).
                customCursor.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                customCursor.Arrange(new Rect(0, 0, customCursor.DesiredSize.Width, customCursor.DesiredSize.Height));
                return CursorHelper.CreateCursor(customCursor, (int)(customCursor.RenderSize.Width / 2), (int)(customCursor.RenderSize.Height / 2));
            }
            return null;
        }

        /// <summary>
        /// While the left button is held and the helper window exists, the drag is kept going and
        /// the window follows the cursor. Releasing the button always forces a drop.
        /// </summary>
        private void DragSource_Continue(object sender, QueryContinueDragEventArgs e)
        {
            if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) != 0)
            {
                if (_newDropWindow != null)
                {
                    _newDropWindow.UpdateWindowLocation();
                    e.Action = DragAction.Continue;
                    e.Handled = true;
                }
            }
            else
            {
                e.Action = DragAction.Drop;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks up the visual parents one level at a time. The search starts at the parent, so the
        /// argument itself is never returned. Returns null once the root is passed.
        /// </summary>
        public DependencyObject FindListViewItem(DependencyObject dependencyObject)
        {
            var parent = VisualTreeHelper.GetParent(dependencyObject);

            if (parent == null)
                return null;

            return parent as ListViewItem ?? FindListViewItem(parent);
        }

        /// <summary>
        /// Same upward walk as FindListViewItem, but it stops at the first ListView ancestor.
        /// </summary>
        public DependencyObject FindListView(DependencyObject dependencyObject)
        {
            var parent = VisualTreeHelper.GetParent(dependencyObject);

            if (parent == null)
                return null;

            return parent as ListView ?? FindListView(parent);
        }

        /// <summary>
        /// Set from SelectedItem on each selection change. It is null when nothing is selected or
        /// the selected item is not a MainEvent.
        /// </summary>
        public MainEvent CurrentDetailsItem { get; set; }

        /// <summary>
        /// Marks the press handled so it does not go on to the normal mouse-down handling.
        /// </summary>
        private void DragSource_PreviewMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            _startPoint = e.GetPosition(null);
            e.Handled = true;
        }

        /// <summary>
        /// A drag starts only when movement passes the system threshold on either axis. With a
        /// 4-pixel threshold, moving 5 pixels across starts a drag and moving 3 does not.
        /// </summary>
        private void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && !IsDragging)
            {
                var position = e.GetPosition(null);

                if (Math.Abs(position.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(position.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    var evItem = FindListViewItem(sender as DependencyObject) as EventListViewItem;
                    var evList = FindListView(sender as DependencyObject) as ListView;

                    if (evList != null)
                    {
                        IsDragging = true;
                        e.Handled = true;
                        // Dragging a selected row carries the whole selection. Dragging an
                        // unselected row carries only that row's event.
                        if (evItem.IsSelected)
                        {
                            StartDraggingList(evItem, evList.SelectedItems, e);
                        }
                        else
                        {
                            var eventDevice = evItem.Content as MainEvent;
                            StartDraggingItem(evItem, eventDevice, e);
                        }
                        // Cleared once DoDragDrop returns, so the next press can start a new drag.
                        IsDragging = false;
                    }
                }
            }
        }

        private void DragSource_PreviewMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Converts every selected item. Items that yield no data source id, or that throw, are
        /// logged and left out, so the drag can carry fewer items than were selected. DoDrag does
        /// nothing if the list ends up empty.
        /// </summary>
        private void StartDraggingList(EventListViewItem listViewItem, IList eventList, MouseEventArgs e)
        {
            if (eventList.Count > 0)
            {
                _contentList = new List<LaunchContent>();

                foreach (var item in eventList)
                {
                    try
                    {
                        var eventDevice = item as MainEvent;

                        CreateLaunchContentFromEvent(eventDevice);
                        if (_launchDataSource.DataSourceId != null)
                        {
                            // Each CreateLaunchContentFromEvent call assigns a new instance, so
                            // adding the field does not overwrite items added on earlier passes.
                            _contentList.Add(_launchDataSource);
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.TraceError("Unable to start drag and drop. Problem retrieving data source id:" + ex.Message);
                    }
                }

                DoDrag(listViewItem, e);
            }
        }

        /// <summary>
        /// Builds the list for one event, but only when a data source id was obtained. Otherwise no
        /// drag starts and _contentList keeps its old value.
        /// </summary>
        private void StartDraggingItem(EventListViewItem listViewItem, MainEvent eventDevice, MouseEventArgs e)
        {
            try
            {
                CreateLaunchContentFromEvent(eventDevice);
                if (_launchDataSource != null && _launchDataSource.DataSourceId != null)
                {
                    _contentList = new List<LaunchContent>();
                    _contentList.Add(_launchDataSource);
                    DoDrag(listViewItem, e);
                }
            }

            catch (Exception ex)
            {
                _logger.TraceError("Unable to start drag and drop. Problem retrieving data source id:" + ex.Message);
            }
        }

        /// <summary>
        /// Offers the items with a Move effect. DoDragDrop returns None when no target took the
        /// drop, and in that case every LaunchDataSource id is sent to MainViewModel.LaunchStreams.
        /// The helper window is always closed afterwards.
        /// </summary>
        private void DoDrag(ListViewItem listViewItem, MouseEventArgs e)
        {
            if (_contentList != null && _contentList.Count > 0)
            {
                _dragCursor = GetDragCursor(_contentList.Count);
                _newDropWindow = new DragDropWindow(e.OriginalSource as FrameworkElement, RECTANGLE_WIDTH, RECTANGLE_HEIGHT);

                // Blocks until the user drops or the drag is cancelled; the feedback handlers run
                // during this call.
                var effect = DragDrop.DoDragDrop(listViewItem, _contentList, DragDropEffects.Move);
                if (effect == DragDropEffects.None)
                {
                    var vm = this.DataContext as MainViewModel;
                    if (vm != null && _contentList != null && _contentList.Count > 0)
                    {
                        var datasources = new List<string>();
                        foreach (var id in _contentList)
                        {
                            var launchId = id as LaunchDataSource;

                            if (launchId != null)
                            {
                                datasources.Add(launchId.DataSourceId);
                            }
                        }
                        if (datasources.Count > 0)
                        {
                            vm.LaunchStreams(datasources);
                        }
                    }
                }

                if (_newDropWindow != null)
                {
                    _newDropWindow.Close();
                    _newDropWindow = null;
                }
            }
        }

        /// <summary>
        /// The playback start is 5 seconds before the event time, and it loops for 10 seconds. An
        /// event at 10:00:20 starts at 10:00:15 and covers up to 10:00:25. If the time cannot be
        /// parsed, the current UTC time minus 5 seconds is used. If parsing throws, both start and
        /// loop duration stay null. The data source id is awaited synchronously through Result, and
        /// exceptions from it reach the caller's catch.
        /// </summary>
        private void CreateLaunchContentFromEvent(MainEvent eventDevice)
        {
            _launchDataSource = null;

            if (eventDevice != null)
            {
                DateTime? startTime = System.DateTime.UtcNow;
                TimeSpan? loopDuration = null;
                try
                {
                    if (Utils.UtcStringToDateTime(eventDevice.SerEvent.Time, out var myDate))
                    {
                        startTime = myDate;
                    }

                    startTime = startTime - TimeSpan.FromSeconds(5);
                    loopDuration = TimeSpan.FromSeconds(10);
                }
                catch (Exception)
                {
                    startTime = null;
                }

                _launchDataSource = new LaunchDataSource
                {
                    DataSourceId = eventDevice.SerEvent.GetDataSourceId().Result,
                    StartTimeUtc = startTime,
                    IsPlaying = true, 
                    LoopDuration = loopDuration
                };
            }
        }

        /// <summary>
        /// The link is shown only if at least one selected MainEvent still has AckState
        /// "ack_needed". The loop stops at the first match.
        /// </summary>
        private void UpdateAcknowledgeSelectedHyperLink(EventListView eList)
        {
            var flag = false;
            if ((eList.SelectedItems?.Count ?? 0) > 0)
            {
                foreach (var item in eList.SelectedItems)
                {
                    var serEvent = item as MainEvent;
                    if (serEvent != null)
                    {
                        if (serEvent.SerEvent?.AckState == "ack_needed")
                        {
                            flag = true;
                            break;
                        }
                    }
                }
            }

            this.AcknowledgeSelected.Visibility = flag ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        /// <summary>
        /// With several rows selected, SelectedItem is the one that becomes the details item.
        /// </summary>
        private void eListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var eListView = sender as EventListView;
            if (eListView != null)
            {
                CurrentDetailsItem = eListView.SelectedItem as MainEvent;
                if (CurrentDetailsItem != null)
                {
                    SomethingSelected(this, new EventArgs());
                }

                UpdateAcknowledgeSelectedHyperLink(eListView);             
            }
        }

        /// <summary>
        /// Loads more rows only on downward scrolling that lands exactly at the bottom. For
        /// example, offset 700 plus viewport 300 equals extent 1000 and triggers
        /// ApplyCurrentFilter(false), while upward scrolls are ignored.
        /// </summary>
        private void eListView_ScrollChanged(object sender, RoutedEventArgs e)
        {
            MainViewModel vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                ScrollChangedEventArgs args = e as ScrollChangedEventArgs;
                if (args == null)
                    return;

                if (args.VerticalChange > 0)
                {
                    if (args.VerticalOffset + args.ViewportHeight == args.ExtentHeight)
                    {
                        vm.ApplyCurrentFilter(false);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Acknowledges the single row that contains the clicked element, and only for the left
        /// button. Failures are logged.
        /// </summary>
        private async void Acknowledged_PreviewMouse(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    var evItem = FindListViewItem(sender as DependencyObject) as EventListViewItem;
                    if (evItem != null)
                    {
                        var myEvent = evItem.Content as MainEvent;

                        if (myEvent != null)
                        {
                            await myEvent.Acknowledge();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError("Unable to acknowledge selected item:" + ex.Message);
            }
        }

        /// <summary>
        /// These drop-target handlers set Link in every phase and never read the dragged data.
        /// </summary>
        private void DragDestination_Enter(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Link;
        }

        private void DragDestination_Leave(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Link;
        }

        private void DragDestination_Over(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Link;
        }

        private void DragDestination_Drop(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Link;
        }


        /// <summary>
        /// Checked and Unchecked both go through HandleEventInProgress; only the target state
        /// differs.
        /// </summary>
        private async void InProgress_Checked(object sender, RoutedEventArgs e)
        {
            await HandleEventInProgress(sender as CheckBox, true);
        }

        private async void InProgress_Unchecked(object sender, RoutedEventArgs e)
        {
            await HandleEventInProgress(sender as CheckBox, false);
        }

        /// <summary>
        /// Checking calls SuppressAsync and unchecking calls UnSuppressAsync. The checkbox is
        /// disabled during the await so it cannot be toggled again mid-call, and the finally block
        /// always re-enables it.
        /// </summary>
        private async Task HandleEventInProgress(CheckBox checkbox, bool inProgress)
        {
            if (checkbox != null)
            {
                checkbox.IsEnabled = false;

                try
                {
                    var evItem = FindListViewItem(checkbox) as EventListViewItem;
                    if (evItem != null)
                    {
                        var myEvent = evItem.Content as MainEvent;
                        if (myEvent != null)
                        {
                            if (inProgress)
                            {
                                await myEvent.SuppressAsync();
                            }
                            else
                            {
                                await myEvent.UnSuppressAsync();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.TraceError("Unable to update in progress state:" + ex.Message);
                    // The handlers are detached while the box is reverted to its previous state.
                    // Otherwise the revert would fire Checked or Unchecked and call the server
                    // again.
                    checkbox.Checked -= InProgress_Checked;
                    checkbox.Unchecked -= InProgress_Unchecked;
                    checkbox.IsChecked = !inProgress;
                    checkbox.Checked += InProgress_Checked;
                    checkbox.Unchecked += InProgress_Unchecked;
                }
                finally
                {
                    checkbox.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Only Alt+double-click opens the details, using the fast slide-out animation.
        /// </summary>
        private void eListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                SlideOutDetails(sender as EventListView, true);
            }
        }

        /// <summary>
        /// After confirmation, the selected events that still need acknowledging are acknowledged
        /// one after another. A failure is logged and the loop moves on to the next event. The link
        /// is refreshed whether or not anything was acknowledged.
        /// </summary>
        private async void AcknowledgeSelected_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            if (eListView != null)
            {
                if ((eListView.SelectedItems?.Count ?? 0) > 0)
                {
                    // Confirm Acknowledge Events   
                    if (ConfirmAcknowledgeSelected())
                    {
                        // Process the selected events for ACK
                        foreach (var item in eListView.SelectedItems)
                        {
                            try
                            {
                                var myEvent = item as MainEvent;

                                if (myEvent != null && myEvent.SerEvent.AckState == "ack_needed")
                                {
                                    await myEvent.Acknowledge();
                                }
                            }
                            catch (Exception ex)
                            {
                                _logger.TraceError("Unable to acknowledge selected item:" + ex.Message);
                            }
                        }
                    }
                }

                // Update the UI control state
                UpdateAcknowledgeSelectedHyperLink(eListView);
            }
        }

        /// <summary>
        /// Returns true only for an explicit true result; false and null (a closed dialog) both
        /// count as no.
        /// </summary>
        private bool ConfirmAcknowledgeSelected()
        {
            var vm = new ConfirmationDialogViewModel("Acknowledge Selected",
                "You are about to acknowledge all selected events. Are you sure you want to continue?",
                new DialogButtonCancel(), new DialogButtonDefault());

            var dialogResult = ShowConfirmationDialog(vm);
            if (dialogResult == true)
            {
                return true;
            }

            return false;
        }

        // Show the dialog on the UI thread
        public bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel)
        {
            // Dispatcher.Invoke runs the modal dialog synchronously on the UI thread, so this
            // works from any thread. A failure is logged and treated as false. Cleanup always runs
            // on the view model.
            try
            {
                return Application.Current.Dispatcher.Invoke(() =>
                {
                    Window dialog = new ConfirmationDialog(viewModel);
                    dialog.Topmost = true;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    return dialog.ShowDialog();
                });
            }
            catch (Exception ex)
            {
                Common.Logging.Log.WarnException(ex);
                return false;
            }
            finally
            {
                viewModel.Cleanup();
            }
        }

        /// <summary>
        /// Opens the normal-speed slide-out for the list's current selection.
        /// </summary>
        private void CopyDetails_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SlideOutDetails(this.eListView);
        }

        /// <summary>
        /// Plays the SlideDetailsIn storyboard from the control's resources to hide the panel.
        /// </summary>
        private void DetailsSlideOut_Close(object sender, RoutedEventArgs e)
        {
            var CloseAnimation = Resources["SlideDetailsIn"] as System.Windows.Media.Animation.Storyboard;
            CloseAnimation.Begin(this);
        }
        /// <summary>
        /// Copies the whole slide-out text to the clipboard, then hides the panel the same way as
        /// Close.
        /// </summary>
        private void CopyAll_Clicked(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(this.SlideOutDetailsTextBox.Text);
            var CloseAnimation = Resources["SlideDetailsIn"] as System.Windows.Media.Animation.Storyboard;
            CloseAnimation.Begin(this);
        }

        /// <summary>
        /// Reads the row at SelectedIndex after checking its bounds, so an empty selection (-1)
        /// does nothing. The fast flag only chooses which storyboard plays.
        /// </summary>
        private void SlideOutDetails(EventListView lv, bool fast = false)
        {
            if (lv != null && lv.SelectedIndex >= 0 && lv.SelectedIndex < lv.Items.Count)
            {
                var ed = lv.Items[lv.SelectedIndex] as MainEvent;
                if (ed != null)
                {
                    var textContents = GetDetailsText(ed);
                    this.SlideOutDetailsTextBox.Text = textContents;
                    if (fast == true)
                    {
                        var detailsAnimation = Resources["SlideDetailsOutFast"] as System.Windows.Media.Animation.Storyboard;
                        detailsAnimation.Begin(this);
                    }
                    else
                    {
                        var detailsAnimation = Resources["SlideDetailsOut"] as System.Windows.Media.Animation.Storyboard;
                        detailsAnimation.Begin(this);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one line per field. Name, IP address, device type and user name appear only when
        /// non-empty. The time is converted to a local string with the given pattern. Each property
        /// key goes through GetCamelCaseName and then PrepLabel to form its label.
        /// </summary>
        private string GetDetailsText(MainEvent ed)
        {
            var textContents = "Type: " + ed.FriendlySituationType;
            textContents += "\nStatus: " + ed.Status;
            textContents += "\nTime: " + Utils.UtcStringToLocalTimeString(ed.SerEvent.Time, "M/d/yyyy hh:mm:ss tt");
            if (!string.IsNullOrEmpty(ed.SerEvent?.EmbeddedName))
            {
                textContents += "\nName: " + ed.SerEvent.EmbeddedName;
            }
            textContents += "\nSeverity: " + ed.FriendlySeverity.ToString();
            if (!string.IsNullOrEmpty(ed.SerEvent?.EmbeddedIp))
            {
                textContents += "\nIP Address: " + ed.SerEvent.EmbeddedIp;
            }
            if (!string.IsNullOrEmpty(ed.SerEvent?.EmbeddedDeviceType))
            {
                textContents += "\nDevice Type: " + ed.SerEvent.EmbeddedDeviceType;
            }
            if (!string.IsNullOrEmpty(ed.FriendlyUsername))
            {
                textContents += "\nUser Name: " + ed.FriendlyUsername;
            }
            if (ed.SerEvent?.Properties != null)
            {
                foreach (KeyValuePair<string, object> entry in ed.SerEvent.Properties)
                {
                    String label = MainViewModel.GetCamelCaseName(entry.Key);
                    label = MainViewModel.PrepLabel(label);
                    // A null property value is shown as empty. Values that look like JSON are
                    // pretty-printed on their own lines.
                    String val = MainViewModel.GetCamelCaseName(entry.Value?.ToString() ?? string.Empty);
                    // Values that look like JSON start on a new line, so the formatted block is
                    // not indented behind the label.
                    if (JsonFormatter.IsJson(val))
                    {
                        val = "\n" + JsonFormatter.FormatJson(val);
                    }
                    // The label and its value are separated by a single space.
                    textContents += "\n" + label + " " + val;
                }
            }

            return textContents;
        }

        /// <summary>
        /// Uses the same bounds check and text as SlideOutDetails, but writes into the popup and
        /// focuses its text box.
        /// </summary>
        private void OpenPopupWithDetails(EventListView lv)
        {
            if (lv != null && lv.SelectedIndex >= 0 && lv.SelectedIndex < lv.Items.Count)
            {
                var ed = lv.Items[lv.SelectedIndex] as MainEvent;
                if (ed != null)
                {
                    var textContents = GetDetailsText(ed);
                    this.DetailsTextBox.Text = textContents;
                    this.DetailsPopup.IsOpen = true;
                    this.DetailsTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Only closes the popup; the text stays until the popup is opened again.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.DetailsPopup.IsOpen = false;
        }
    }
}
