/*
 * Lets the user drag one or more event rows out of a list view as launch content, showing a cursor
 * with the event count and a floating drop window while the pointer is over no accepting target.
 * If the drag ends with no effect, the main view model's host manager is asked to start streams
 * for the dragged data sources. Mouse-down records a start point, and mouse-move past the system
 * drag threshold builds the content list and calls DoDrag. The GiveFeedback and QueryContinueDrag
 * handlers hooked in the constructor steer the cursor and window during the blocking DoDragDrop
 * call. The control also raises a selection event, reapplies the filter when scrolled to the
 * bottom, acknowledges or suppresses events, and shows a text summary of the selected event.
 */
using Dranetia.Phoenix.Common.Windows;
using WPG_ExtensionMethods;
using Dranetia.Phoenix.Common.DragAndDrop;
using Dranetia.Phoenix.EventViewer.Controls;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.Common.Components.Buttons;
using Dranetia.Phoenix.EventViewer.Utilities;
using Dranetia.Phoenix.EventViewer.ViewModel;
using Dranetia.Phoenix.PluginHostInterfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Xml;
using PluginLogger;

namespace Dranetia.Phoenix.EventViewer
{
    public partial class EventsControl : UserControl
    {
        // This is the event that will be raised when 'something' is selected
        public event EventHandler SomethingSelected;

        /// <summary>
        /// Window-relative position of the last left press, compared against mouse-move positions
        /// to decide when a drag begins.
        /// </summary>
        private Point _startPoint = new Point(0, 0);
        /// <summary>
        /// Content handed to DoDragDrop; rebuilt for each drag and read again after the drag
        /// returns to collect data source ids.
        /// </summary>
        private IList<LaunchContent> _contentList;
        private PluginLog _logger;
        /// <summary>
        /// Floating window used during a drag; created in DoDrag, then closed and cleared once the
        /// drag call returns.
        /// </summary>
        private DragDropWindow _newDropWindow;
        /// <summary>
        /// Set only around the synchronous drag, so mouse-move events arriving during it cannot
        /// start a second drag.
        /// </summary>
        private bool IsDragging;
        /// <summary>
        /// Size passed to every new DragDropWindow.
        /// </summary>
        const double RECTANGLE_WIDTH = 1536;
        const double RECTANGLE_HEIGHT = 864;
        /// <summary>
        /// Output slot of CreateLaunchContentFromEvent, reset to null on each call; callers read it
        /// right after calling.
        /// </summary>
        private LaunchDataSource _launchDataSource;
        /// <summary>
        /// Built per drag from the content count and applied on every GiveFeedback callback.
        /// </summary>
        private Cursor _dragCursor;

        public EventsControl()
        {
            InitializeComponent();
            // The logger comes from the shared Unity container exposed by ViewModelLocator.
            _logger = ViewModelLocator.Container.Resolve<PluginLog>();
            // Both drag-source events are hooked here, so they fire for drags this control starts
            // with DoDragDrop.
            GiveFeedback += DragSource_GiveFeedback;
            QueryContinueDrag += DragSource_Continue;
        }

        /// <summary>
        /// Runs repeatedly during a drag. Move means the pointer is over a target accepting the
        /// move, so the drop window hides. None or Scroll means no such target, so the window is
        /// repositioned and shown again. IsActive gates both branches, so the window is only hidden
        /// or shown when it is not already in that state.
        /// </summary>
        private void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {

            Mouse.SetCursor(_dragCursor);
            // Left on, default cursors would replace the count cursor set just above.
            e.UseDefaultCursors = false;
            e.Handled = true;
            if (e.Effects == DragDropEffects.Move)
            {
                if (_newDropWindow != null && _newDropWindow.IsActive)
                {
                    _newDropWindow.Hide();
                }
            }
            else if (e.Effects == DragDropEffects.None || e.Effects == DragDropEffects.Scroll)
            {
                if (_newDropWindow != null && !_newDropWindow.IsActive)
                {
                    _newDropWindow.UpdateWindowLocation();
                    _newDropWindow.Show();
                }
            }

        }

        /// <summary>
        /// Builds a 60x60 cursor of a camera icon with a red badge holding the event count, with
        /// its hotspot at the centre. For a count of 3, CAMCOUNT becomes "3" in the badge label.
        /// </summary>
        private Cursor GetDragCursor(int eventCount)
        {
            string xmlString = @"<UserControl 
                                    xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                                    xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
                                    <Grid x:Name=""root"" Width=""60"" Height=""60"" >
                                    <Image x:Name=""CameraIcon"" Width=""60"" Height=""60"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Source=""{StaticResource DragCameraIconGeneral}""/>
                                    <Canvas>
                                        <Ellipse Fill=""#FFEA2323"" Width=""20"" Height=""20"" Canvas.Left=""40"" Canvas.Top=""0""/>
                                        <Label x:Name=""CameraName"" Width=""20"" Height=""20"" Content=""CAMCOUNT"" Foreground=""White"" FontFamily=""Arial"" FontSize=""11"" FontWeight=""Bold"" Canvas.Left=""40"" Canvas.Top=""0"" HorizontalContentAlignment=""Center"" VerticalContentAlignment=""Center"" />
                                    </Canvas>
                                </Grid>
                            </UserControl>";
            
            // The count goes into the markup by plain text replacement before parsing.
            string assembledString = xmlString.Replace("CAMCOUNT", eventCount.ToString());
            Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(assembledString));
            // Any load result that is not a UserControl makes the method return null.
            UserControl control = XamlReader.Load(new XmlTextReader(stream)) as UserControl;
            if (control != null)
            {
                // The parsed element has no parent and so no layout pass; measuring with unlimited
                // space and then arranging at the desired size sets RenderSize before it is
                // rendered into the cursor.
                control.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                control.Arrange(new Rect(0, 0, control.DesiredSize.Width, control.DesiredSize.Height));
                // Hotspot at half the rendered size, so for the 60x60 grid it is 30,30.
                return CursorHelper.CreateCursor(control, (int)(control.RenderSize.Width / 2), (int)(control.RenderSize.Height / 2), false);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// While the left button stays down and a drop window exists, the window follows the
        /// pointer and the drag continues. Releasing the button forces a drop. With the button held
        /// but no window, the event is left unhandled.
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
        /// Starts from the parent of the given element and walks up the visual tree, returning the
        /// first ListViewItem ancestor, or null at the root. The element itself is never returned.
        /// </summary>
        public DependencyObject FindListViewItem(DependencyObject dependencyObject)
        {
            var parent = VisualTreeHelper.GetParent(dependencyObject);
            if (parent == null) return null;
            return parent as ListViewItem ?? FindListViewItem(parent);
        }

        /// <summary>
        /// Same walk as FindListViewItem, stopping at the first ListView ancestor.
        /// </summary>
        public DependencyObject FindListView(DependencyObject dependencyObject)
        {
            var parent = VisualTreeHelper.GetParent(dependencyObject);
            if (parent == null) return null;
            return parent as ListView ?? FindListView(parent);
        }

        /// <summary>
        /// Event from the most recent selection, set in the selection handler before
        /// SomethingSelected is raised.
        /// </summary>
        public SerEventDevice CurrentDetailsItem { get; set; }

        private void DragSource_PreviewMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // Window coordinates, matching the GetPosition(null) comparison in the mouse-move
            // handler.
            _startPoint = e.GetPosition(null);
            e.Handled = true;
        }

        private void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Drag Left Mouse
            if (e.LeftButton == MouseButtonState.Pressed && !IsDragging)
            {
                Point position = e.GetPosition(null);

                // The drag starts only once the pointer has moved farther than the system minimum
                // drag distance on either axis.
                if (Math.Abs(position.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(position.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    EventListViewItem listViewItem = FindListViewItem(sender as DependencyObject) as EventListViewItem;
                    ListView listView = FindListView(sender as DependencyObject) as ListView;

                    if (listView != null)
                    {
                        IsDragging = true;
                        e.Handled = true;
                        // A selected row drags the whole selection; an unselected row drags only
                        // itself and leaves the selection as it is.
                        if (listViewItem.IsSelected)
                        {
                            StartDraggingList(listViewItem, listView.SelectedItems, e);
                        }
                        else
                        {
                            SerEventDevice eventDevice = listViewItem.Content as SerEventDevice;
                            StartDraggingItem(listViewItem, eventDevice, e);
                        }
                        // Cleared only after DoDragDrop has returned, because the drag call blocks
                        // until drop or cancel.
                        IsDragging = false;
                    }
                }
            }
        }

        private void DragSource_PreviewMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
           
        }

        /// <summary>
        /// Converts each selected item to a LaunchDataSource and keeps only those with a data
        /// source id. An item that throws is logged and skipped, and the drag still starts with
        /// whatever remains; DoDrag does nothing if none remain.
        /// </summary>
        private void StartDraggingList(EventListViewItem listViewItem, IList eventList, MouseEventArgs e)
        {
            if (eventList.Count > 0)
            {
                _contentList = new List<LaunchContent>();
                
                foreach (object evt in eventList)
                {
                    try
                    {
                        SerEventDevice eventDevice = evt as SerEventDevice;
                        CreateLaunchContentFromEvent(eventDevice);
                        if (_launchDataSource.DataSourceId != null)
                        {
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
        /// Single-row variant: the drag starts only if content with a data source id was built. A
        /// failure is logged and no drag starts.
        /// </summary>
        private void StartDraggingItem(EventListViewItem listViewItem, SerEventDevice eventDevice, MouseEventArgs e)
        {
            try
            {
                CreateLaunchContentFromEvent(eventDevice);
                if (_launchDataSource != null && _launchDataSource.DataSourceId != null)
                {
                    _contentList = new List<LaunchContent> { _launchDataSource };
                    DoDrag(listViewItem, e);
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError("Unable to start drag and drop. Problem retrieving data source id:" + ex.Message);
            } 
        }

        /// <summary>
        /// DoDragDrop blocks until the drag ends. A result of None means nothing accepted the drop;
        /// then every dragged data source id goes to the host manager's InitiateStreams, so
        /// releasing outside any target opens streams. The drop window is closed after either
        /// outcome.
        /// </summary>
        private void DoDrag(ListViewItem listViewItem, MouseEventArgs e)
        {
            if (_contentList != null && _contentList.Count > 0)
            {
                // The cursor badge shows how many contents are being dragged.
                _dragCursor = GetDragCursor(_contentList.Count);

                // The drop window is anchored to the element that raised the mouse event starting
                // the drag.
                _newDropWindow = new DragDropWindow(e.OriginalSource as FrameworkElement, RECTANGLE_WIDTH, RECTANGLE_HEIGHT);

                if (DragDrop.DoDragDrop(listViewItem, _contentList, DragDropEffects.Move) == DragDropEffects.None)
                {
                    var mainViewModel = this.DataContext as MainViewModel;
                    if (mainViewModel != null && mainViewModel.HostManager != null && _contentList != null && _contentList.Count > 0)
                    {
                        List<string> dataSourceList = new List<string>();
                        foreach (LaunchContent lc in _contentList)
                        {
                            LaunchDataSource lds = lc as LaunchDataSource;
                            if (lds != null)
                            {
                                dataSourceList.Add(lds.DataSourceId);
                            }
                        }
                        // InitiateStreams is not called when no LaunchDataSource was found.
                        if (dataSourceList.Count > 0)
                        {
                            mainViewModel.HostManager.InitiateStreams(dataSourceList);
                        }
                    }
                }
                // Cleared so the feedback and continue handlers of later drags never touch a
                // closed window.
                if (_newDropWindow != null)
                {
                    _newDropWindow.Close();
                    _newDropWindow = null;
                }
            }
        }
        /// <summary>
        /// Builds a playing LaunchDataSource that starts 5 seconds before the event time and loops
        /// for 10 seconds. An event at 12:00:00 UTC gives a start of 11:59:55. A null device leaves
        /// the result null.
        /// </summary>
        private void CreateLaunchContentFromEvent(SerEventDevice eventDevice)
        {
            _launchDataSource = null;
            if (eventDevice != null)
            {
                // Fallback used when the event's time string does not parse.
                DateTime? startTimeUtc = DateTime.UtcNow;
                TimeSpan? loopDuration = null;

                try
                {
                    DateTime time;
                    if (TimeHelper.UtcStringToDateTime(eventDevice.Time, out time))
                        startTimeUtc = time;

                    startTimeUtc = startTimeUtc - TimeSpan.FromSeconds(5);
                    loopDuration = TimeSpan.FromSeconds(10);
                }
                catch (Exception)
                {
                    // If anything here throws, the start time becomes null; loopDuration also
                    // stays null when the exception comes before it is set.
                    startTimeUtc = null;
                }

                _launchDataSource = new LaunchDataSource
                {
                    DataSourceId = eventDevice.GetDataSourceIdWithoutValidation(),
                    StartTimeUtc = startTimeUtc,
                    IsPlaying = true,
                    LoopDuration = loopDuration
                };
            }
        }

        /// <summary>
        /// Updates CurrentDetailsItem on every selection change, to null when nothing or a
        /// non-event is selected. SomethingSelected is raised only when an event is selected.
        /// </summary>
        private void eListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EventListView listview = sender as EventListView;
            if (listview != null)
            {
                CurrentDetailsItem = listview.SelectedItem as SerEventDevice;
                if (CurrentDetailsItem != null)
                {
                    SomethingSelected(this, new EventArgs());
                }
            }
        }

        private void eListView_ScrollChanged(object sender, RoutedEventArgs e)
        {
            MainViewModel mainViewModel = this.DataContext as MainViewModel;
            if (mainViewModel != null)
            {
                ScrollChangedEventArgs scrollChangedEventArgs = e as ScrollChangedEventArgs;
                if (scrollChangedEventArgs == null) return;
                // Only a downward scroll that lands exactly at the bottom, where offset plus
                // viewport equals extent, reapplies the current filter with false.
                if (scrollChangedEventArgs.VerticalChange > 0 && (scrollChangedEventArgs.VerticalOffset + scrollChangedEventArgs.ViewportHeight == scrollChangedEventArgs.ExtentHeight))
                {
                    mainViewModel.ApplyCurrentFilter(false);
                }
            }
        }

        /// <summary>
        /// A left click on the acknowledge element acknowledges the row's event. The async call is
        /// not awaited, so the handler returns at once.
        /// </summary>
        private void Acknowledged_PreviewMouse(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                EventListViewItem listViewItem = FindListViewItem(sender as DependencyObject) as EventListViewItem;
                if (listViewItem != null)
                {
                    SerEventDevice eventDevice = listViewItem.Content as SerEventDevice;
                    if (eventDevice != null)
                        eventDevice.AcknowledgeAsync();
                }
            }         
        }

        /// <summary>
        /// As a drop target, this control reports Link in every phase without reading the dragged
        /// data.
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
            // Only the effect is set; no dropped data is consumed here.
            e.Effects = DragDropEffects.Link;
        }

        /// <summary>
        /// Both check handlers pass the new check state on as the wanted in-progress value.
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
        /// Disables the checkbox while the suppress or unsuppress call runs, so it cannot be
        /// toggled again mid-call, and re-enables it in finally. On failure the check state is
        /// reverted.
        /// </summary>
        private async Task HandleEventInProgress(CheckBox checkbox, bool inProgress)
        {
            if (checkbox != null)
            {
                checkbox.IsEnabled = false;
                try
                {
                    EventListViewItem listViewItem = FindListViewItem(checkbox) as EventListViewItem;
                    if (listViewItem != null)
                    {
                        SerEventDevice myEvent = listViewItem.Content as SerEventDevice;
                        if (myEvent != null)
                        {
                            if (inProgress)
                                await myEvent.SuppressAsync();
                            else
                                await myEvent.UnSuppressAsync();
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.TraceError("Unable to update in progress state:" + ex.Message);
                    // Handlers are detached around the revert so that setting IsChecked does not
                    // start another suppress or unsuppress call; they are reattached afterwards.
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
        /// Only Alt plus double-click opens the details slide-out, using the fast storyboard.
        /// </summary>
        private void eListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                SlideOutDetails(sender as EventListView, true);
            }
        }

        private void CopyDetails_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the named list field rather than the sender.
            SlideOutDetails(eListView);
        }
          private void DetailsSlideOut_Close(object sender, RoutedEventArgs e)
        {
            // Storyboards are resources of this control and are begun with the control as their
            // container.
            Storyboard sb = (this.Resources["SlideDetailsIn"] as Storyboard);
            sb.Begin(this);
        }

        private void CopyAll_Clicked(object sender, RoutedEventArgs e)
        {
            // Copies the slide-out text, then slides the panel back in.
            Clipboard.SetText(SlideOutDetailsTextBox.Text);
            Storyboard sb = (this.Resources["SlideDetailsIn"] as Storyboard);
            sb.Begin(this);
        }

        /// <summary>
        /// Acts only when the selected index is in range and holds an event. The text box is filled
        /// before the storyboard starts, so the panel slides out showing current text.
        /// </summary>
        private void SlideOutDetails(EventListView lv, bool fast = false)
        {
            if (lv != null && lv.SelectedIndex >= 0 && lv.SelectedIndex < lv.Items.Count)
            {
                SerEventDevice ed = lv.Items[lv.SelectedIndex] as SerEventDevice;
                if (ed != null)
                {
                    string text = GetDetailsText(ed);
                    this.SlideOutDetailsTextBox.Text = text;
                    if (fast)
                    {
                        Storyboard sb = (this.Resources["SlideDetailsOutFast"] as Storyboard);
                        sb.Begin(this);
                    } else
                    {
                        Storyboard sb = (this.Resources["SlideDetailsOut"] as Storyboard);
                        sb.Begin(this);
                    }
                }
            }
        }

        /// <summary>
        /// Builds newline-separated "Label: value" lines. The IP and user name lines are left out
        /// when empty. Each extra property's key passes through GetCamelCaseName then PrepLabel,
        /// and its value through GetCamelCaseName. JSON values are formatted onto the lines that
        /// follow, and a null value becomes empty.
        /// </summary>
        private string GetDetailsText(SerEventDevice ed)
        {
            string text = "Type: " + ed.SituationTypeForDisplay;

            text += "\nStatus: " + ed.Status;

            // Converts the UTC time string to local time on a 12-hour clock with AM/PM.
            text += "\nTime: " + TimeHelper.UtcStringToLocalTimeString(ed.Time,"M/d/yyyy hh:mm:ss tt");

            text += "\nName: " + ed.EventSourceForDisplay;

            text += "\nSeverity: " + ed.UserSeverity.ToString();

            if (!string.IsNullOrEmpty(ed.Dev_Ip))
            {
                text += "\nIP Address: " + ed.Dev_Ip;
            }

            text += "\nDevice Type: " + ed.Dev_DeviceType.ToString();

            if (!string.IsNullOrEmpty(ed.SourceUserNameForDisplay))
            {
                text += "\nUser Name: " + ed.SourceUserNameForDisplay;
            }

            if (ed.Properties != null)
            {
                foreach (KeyValuePair<String, Object> prop in ed.Properties)
                {
                    string key = MainViewModel.GetCamelCaseName(prop.Key);
                    key = MainViewModel.PrepLabel(key);

                    string val = MainViewModel.GetCamelCaseName(prop.Value?.ToString() ?? string.Empty);
                    if (JsonFormatter.IsJson(val))
                    {
                        val = "\n" + JsonFormatter.FormatJson(val);
                    }
                    text += "\n" + key + " " + val;
                }
            }
            return text;
        }

        /// <summary>
        /// Uses the same selection check as SlideOutDetails, but shows the text in a popup and
        /// focuses its text box.
        /// </summary>
        private void OpenPopupWithDetails(EventListView lv)
        {
            if (lv != null && lv.SelectedIndex >= 0 && lv.SelectedIndex < lv.Items.Count)
            {
                SerEventDevice ed = lv.Items[lv.SelectedIndex] as SerEventDevice;
                if (ed != null)
                {
                    string text = GetDetailsText(ed);
                    DetailsTextBox.Text = text;
                    DetailsPopup.IsOpen = true;
                    DetailsTextBox.Focus();
                }
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            DetailsPopup.IsOpen = false;
        }
    }
}
