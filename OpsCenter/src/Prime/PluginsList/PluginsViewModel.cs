/*
 * Backs the plugin list pane: four filtered views over one shared plugin collection, a text filter
 * with a clear command, and two ways to launch a plugin. Double-click or LaunchPluginCommand loads
 * the plugin into the next available cell. Dragging an item starts a WPF drag carrying a payload
 * from the launch content factory, with a floating DragDropWindow that stands in while no target
 * accepts it. A drop that no target takes opens a new tab window at that window's last bounds.
 * Mouse-down records the press, mouse-move consumes it, and CleanupDragDrop resets it.
 */
using Dranetia.Phoenix.Common.DragAndDrop;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime.ScreenArranger;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.PluginsList
{
    public class PluginsViewModel : SeViewModelBase
    {
        /// <summary>
        /// All four views wrap the same AvailablePlugins collection, each with its own filter. The
        /// two All views ignore FilterText, so they keep listing every plugin of their type while
        /// the user types.
        /// </summary>
        public PluginsViewModel(AvailablePluginList pluginListVM, IWorkspaceManager workspaceManager, IDragDropManager dragDropManager, ILaunchContentFactory launchContentFactory)
        {
            _workspaceManager = workspaceManager;
            _dragDropManager = dragDropManager;
            _pluginVM = pluginListVM;
            _launchContentFactory = launchContentFactory;
            PluginsListMouseMoveCommand = new RelayCommand<MouseEventArgs>(PluginsList_MouseMove);
            PluginsListPreviewMouseLeftButtonDownCommand = new RelayCommand<MouseEventArgs>(PluginsList_PreviewMouseLeftButtonDown);
            PluginsListGiveFeedbackCommand = new RelayCommand<GiveFeedbackEventArgs>(PluginsList_GiveFeedback);
            PluginsListQueryContinueDragCommand = new RelayCommand<QueryContinueDragEventArgs>(PluginsList_QueryContinueDragCommand);
            PluginsListPreviewMouseDblClkCommand = new RelayCommand<MouseEventArgs>(PluginsList_MouseDblClk);
            
            ClearFilterCommand = new RelayCommand(ExecuteClearFilterCommand, CanExecuteClearFilterCommand);
            LaunchPluginCommand = new RelayCommand<PluginMetaData>(ExecuteLaunchPluginCommand);
            
            ContentPluginsView = CreateListCollectionView(_pluginVM.AvailablePlugins, ContentPluginsView_FilterPredicate);
            ContentPluginsAllView = CreateListCollectionView(_pluginVM.AvailablePlugins, ContentPluginsAllView_FilterPredicate);
            OverlayPluginsView = CreateListCollectionView(_pluginVM.AvailablePlugins, OverlayPluginsView_FilterPredicate);
            OverlayPluginsAllView = CreateListCollectionView(_pluginVM.AvailablePlugins, OverlayPluginsAllView_FilterPredicate);
        }

        /// <summary>
        /// The view tracks changes to the source collection and applies the predicate to items as
        /// they arrive. A changed filter input takes effect only after Refresh.
        /// </summary>
        private ListCollectionView CreateListCollectionView(ObservableCollection<PluginMetaData> sourceCollection, Predicate<object> filterPredicate)
        {
            return new ListCollectionView(sourceCollection) { Filter = filterPredicate };
        }

        private bool ContentPluginsView_FilterPredicate(object item)
        {
            return FilterPluginMetaData(item as PluginMetaData, PluginType.Content, FilterText);
        }

        private bool OverlayPluginsView_FilterPredicate(object item)
        {
            return FilterPluginMetaData(item as PluginMetaData, PluginType.Overlay, FilterText);
        }

        private bool ContentPluginsAllView_FilterPredicate(object item)
        {
            return FilterPluginMetaData(item as PluginMetaData, PluginType.Content, null);
        }

        private bool OverlayPluginsAllView_FilterPredicate(object item)
        {
            return FilterPluginMetaData(item as PluginMetaData, PluginType.Overlay, null);
        }

        /// <summary>
        /// Excludes null and non-PluginMetaData items, and items of the other type. A null or empty
        /// filter keeps every item of the type; otherwise the name must contain the text, ignoring
        /// case under the current culture. Example: for a plugin named Camera Grid, the filter grid
        /// gives index 7 and the item is shown, while map gives -1 and the item is hidden.
        /// </summary>
        private bool FilterPluginMetaData(PluginMetaData plugin, PluginType pluginType, string filterText)
        {
            if (plugin == null)
            {
                return false;
            }
            if (plugin.Type != pluginType)
            {
                return false;
            }

            if (filterText.IsNullOrEmpty())
            {
                return true;
            }

            return plugin.Name.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        #region Commands
        public RelayCommand<MouseEventArgs> PluginsListMouseMoveCommand { get; private set; }
        public RelayCommand<MouseEventArgs> PluginsListPreviewMouseLeftButtonDownCommand { get; private set; }
        public RelayCommand<GiveFeedbackEventArgs> PluginsListGiveFeedbackCommand { get; private set; }
        public RelayCommand<QueryContinueDragEventArgs> PluginsListQueryContinueDragCommand { get; private set; }
        public RelayCommand<MouseEventArgs> PluginsListPreviewMouseDblClkCommand { get; private set; }
        public RelayCommand ClearFilterCommand { get; }
        public RelayCommand<PluginMetaData> LaunchPluginCommand { get; }
        /// <summary>
        /// Does nothing unless both the drag cursor and the floating window exist. That is only the
        /// case from the window's creation in PluginsList_MouseMove until CleanupDropWindow. Copy
        /// means a target accepts the payload, so the window is hidden. None or Scroll means no
        /// target, so the window's location is updated and it is shown. Any other effect gets a
        /// null cursor.
        /// </summary>
        protected void PluginsList_GiveFeedback(GiveFeedbackEventArgs e)
        {            
            if (_customCursor == null || _newDropWindow == null)
                return;
            
            if (e.Effects == DragDropEffects.Copy)
            {
                // COPY - valid drag
                CursorHelper.SetFeedbackCursor(e, _customCursor);
                if (_newDropWindow.IsActive)
                {
                    //remove drop window if exists
                    _newDropWindow.Hide();
                }
            }
            else if (e.Effects == DragDropEffects.None || e.Effects == DragDropEffects.Scroll)
            {
                // NONE - Invalid drag target
                CursorHelper.SetFeedbackCursor(e, _customCursor);
                if (!_newDropWindow.IsActive)
                {
                    //add drop window if needed
                    _newDropWindow.UpdateWindowLocation();
                    _newDropWindow.Show();
                }
            }
            else
            {
                CursorHelper.SetFeedbackCursor(e, null);
            }

            e.Handled = true;
        }
        /// <summary>
        /// Records the press point and item only for a press on a ListBoxItem with a valid source
        /// while no other drag source is registered. PluginsList_MouseMove requires
        /// _mouseDownCoord, so a press that fails these checks cannot start a drag.
        /// </summary>
        protected void PluginsList_PreviewMouseLeftButtonDown(MouseEventArgs e)
        {
            var itemClicked = GetParentListBoxItem(e);
            if (itemClicked != null && DragHelper.IsValidOriginalSource(e.OriginalSource) && _dragDropManager.CurrentDragSource == null)
            {
                _mouseDownCoord = e.GetPosition(itemClicked);
                _mouseDownItem = itemClicked;
            }
        }
        /// <summary>
        /// Walks up from the clicked element to its ListBoxItem, so clicks on text or borders
        /// inside an item count. A source that is not a FrameworkElement, such as a Run, yields
        /// null.
        /// </summary>
        private ListBoxItem GetParentListBoxItem(MouseEventArgs e)
        {
            var source = e.OriginalSource as FrameworkElement;
            if (source != null && !(source is ListBoxItem))
            {
                source = source.FindVisualParent<ListBoxItem>();
            }
            return source as ListBoxItem;
        }

        /// <summary>
        /// A drag begins only while the left button is held after a recorded press, once the
        /// pointer has moved the system minimum drag distance on either axis. Example, with both
        /// minimums at 4 and a press at (10,10): moving to (13,12) does nothing, while moving to
        /// (14,10) starts the drag.
        /// </summary>
        protected void PluginsList_MouseMove(MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                // Prefers the item recorded at press time, so the drag source stays the pressed
                // item even after the pointer crosses onto a neighbouring item.
                var sourceItem = _mouseDownItem ?? GetParentListBoxItem(e);

                if (sourceItem != null && _mouseDownCoord.HasValue
                    && DragHelper.IsValidOriginalSource(e.OriginalSource) )                
                {
                    var result = e.GetPosition(sourceItem);
                    if ((Math.Abs(result.X - (_mouseDownCoord ?? result).X) >= SystemParameters.MinimumHorizontalDragDistance) ||
                        (Math.Abs(result.Y - (_mouseDownCoord ?? result).Y) >= SystemParameters.MinimumVerticalDragDistance))
                    {
                        PluginMetaData startInfo = sourceItem.DataContext as PluginMetaData;
                        if (startInfo != null)
                        {
                            object item = _launchContentFactory.Get(startInfo);

                            SeDragObject dragObject = new SeDragObject(_launchContentFactory.GenericPayloadType, item);

                            // Only a drag object that reports the factory's generic payload type
                            // is dragged. Otherwise the move is ignored and the press state is
                            // kept for the next move.
                            if (dragObject.GetDataPresent(_launchContentFactory.GenericPayloadType))
                            {
                                // Built from the item's visual and disposed in the outer finally
                                // once the drag has ended.
                                _customCursor = CursorHelper.CreateCursor(sourceItem, 5, 5, true, DARK_GRAY_BRUSH);
                                try
                                {
                                    // Only this rectangle's width and height reach the floating
                                    // window; any leftover window from an earlier drag is closed
                                    // first.
                                    System.Drawing.Rectangle dragRect = _workspaceManager.GetPercentageOfScreenRectFromPoint(result, Properties.Settings.Default.DefaultTabAsPercentOfScreen);
                                    CleanupDropWindow();
                                    _newDropWindow = new DragDropWindow(sourceItem, dragRect.Width, dragRect.Height);

                                    var draggedElement = e.Source as UIElement;

                                    // handles tab drag over
                                    Messenger.Default.Send(new NotifyDropTargetsMessage(draggedElement, dragObject));

                                    // Stored so that PluginsList_QueryContinueDragCommand can
                                    // clear it on Escape. That is how the check after DoDragDrop
                                    // tells a cancelled drag from a drop on nothing.
                                    _currentDragObject = dragObject;
                                    try
                                    {                                            

                                        // Blocks until the drag ends and returns the effect the
                                        // drop target reported, or None when nothing accepted the
                                        // drop.
                                        DragDropEffects finalDragDropEffects = DragDrop.DoDragDrop(draggedElement, dragObject, DragDropEffects.Copy);

                                        // A new tab opens only when Escape was not pressed, the
                                        // drag object was not cancelled, and no target accepted
                                        // the drop; the tab takes the floating window's last
                                        // bounds. Example: releasing over a spot that accepts
                                        // nothing returns None and opens a tab there, while Escape
                                        // clears _currentDragObject and skips this step.
                                        if (_currentDragObject != null && ! _currentDragObject.IsCancelled && finalDragDropEffects == DragDropEffects.None)
                                        {
                                            //the droptarget does not handle the file it was dropped on so
                                            //we need to create new tab for user

                                            //if its not handled properly we can open a new window, set the size and save our position before allowing the defaults to launch new content
                                            var placement = new Rect(_newDropWindow.Left, _newDropWindow.Top, _newDropWindow.Width, _newDropWindow.Height);
                                                                                            
                                            Messenger.Default.Send(new NewTabWindowMessage()
                                            {
                                                Placement = placement,
                                                Plugin = startInfo,
                                                SourceTrigger = LaunchContentSourceTriggerType.DRAG_AND_DROP
                                            });

                                            Mouse.Capture(null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Exceptions from the drag are logged and swallowed; the
                                        // finally block below still resets the state.
                                        Log.DebugException(ex);
                                    }
                                    finally
                                    {
                                        // Runs on every outcome, whether drop, cancel or
                                        // exception. It resets the press and drag state, closes
                                        // the floating window, sends the second drop-target
                                        // message with a null element, and sends
                                        // ItemLaunchedMessage.
                                        e.Handled = true;
                                        CleanupDragDrop();

                                        // handles tab drag over
                                        Messenger.Default.Send(new NotifyDropTargetsMessage(null, dragObject));

                                        Messenger.Default.Send(new ItemLaunchedMessage(startInfo, this));
                                    }
                                }
                                finally
                                {
                                    // The field keeps the disposed cursor afterwards.
                                    // PluginsList_GiveFeedback stays inactive because
                                    // CleanupDragDrop has already cleared the floating window.
                                    if (_customCursor != null)
                                    {
                                        _customCursor.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clearing the press state means the next drag needs a fresh mouse-down. This also runs
        /// after every launch, so a double-click leaves no pending drag.
        /// </summary>
        private void CleanupDragDrop()
        {
            _mouseDownCoord = null;
            _mouseDownItem = null;
            _currentDragObject = null;
            CursorHelper.OverrideCursor(null);
            CleanupDropWindow();
        }
        private void CleanupDropWindow()
        {
            if (_newDropWindow != null)
            {
                _newDropWindow.Close();
                _newDropWindow = null;
            }
        }

        /// <summary>
        /// Escape clears _currentDragObject, which suppresses the new-tab fallback, and cancels the
        /// drag. Without Escape, the action is decided only while a floating window exists;
        /// otherwise it is left as the system set it.
        /// </summary>
        protected void PluginsList_QueryContinueDragCommand(QueryContinueDragEventArgs e)
        {
            // User presses/releases esc key, cancel drag
            if (e.EscapePressed)
            {
                _currentDragObject = null;
                e.Action = DragAction.Cancel;
            }
            else if (_newDropWindow != null)
            {
                // Keep dragging if the user is still holding down the left mouse button
                // otherwise the user has dropped the item
                if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) != 0)
                {
                    // The floating window's location is updated on every query while the button
                    // stays down.
                    _newDropWindow.UpdateWindowLocation();
                    e.Action = DragAction.Continue;
                    e.Handled = true;
                }
                else
                {
                    e.Action = DragAction.Drop;
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Launches the plugin of the double-clicked item. Clicks outside any item, or on an item
        /// without PluginMetaData, are ignored and left unhandled.
        /// </summary>
        private void PluginsList_MouseDblClk(MouseEventArgs e)
        {
            if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
            {
                //so we dont get ctrl duplicate tab
                //need to process for new tab and left bottom launch list
                return;
            }

            var itemClicked = GetParentListBoxItem(e);
            if (itemClicked != null)
            {
                var plugin = itemClicked.DataContext as PluginMetaData;
                if (plugin != null)
                {
                    LaunchPlugin(plugin);
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region Properties
        private string _filterText;
        /// <summary>
        /// Set returns true only on a real change, so assigning the same text skips the refresh.
        /// Otherwise the two text-filtered views are re-filtered and the clear button's enabled
        /// state is re-queried.
        /// </summary>
        public string FilterText
        {
            get
            {
                return _filterText;
            }
            set
            {
                if (Set(() => FilterText, ref _filterText, value))
                {
                    RefreshViews();
                    ClearFilterCommand.RaiseCanExecuteChanged();
                }
            }
        }
        #endregion

        public CollectionView ContentPluginsView { get; private set; }
        public CollectionView OverlayPluginsView { get; private set; }
        public CollectionView ContentPluginsAllView { get; private set; }
        public CollectionView OverlayPluginsAllView { get; private set; }

        /// <summary>
        /// Drag session state. The cursor and floating window live during a drag; the press point
        /// and item are set on mouse-down and cleared by CleanupDragDrop.
        /// </summary>
        private Cursor _customCursor;
        private DragDropWindow _newDropWindow;
        private Point? _mouseDownCoord;
        private ListBoxItem _mouseDownItem;
        private SeDragObject _currentDragObject;
        /// <summary>
        /// Resolved once from application resources when the type is initialized. FindResource
        /// throws if the key is missing, and the as cast yields null when the resource is not a
        /// Brush.
        /// </summary>
        private static readonly Brush DARK_GRAY_BRUSH =
            Application.Current.FindResource("ExpandedListBackgroundHoverColorBrush") as Brush;

        #region View callbacks
        /// <summary>
        /// While this is true, RefreshViews does nothing. ClearAllFilters uses it so that the views
        /// are refreshed once, from its finally block.
        /// </summary>
        private bool _deferRefresh = false;
        #endregion

        #region Private methods

        /// <summary>
        /// Only the text-filtered views need refreshing, because the All views' predicates never
        /// read FilterText.
        /// </summary>
        private void RefreshViews()
        {
            if (!_deferRefresh)
            {
                ContentPluginsView.Refresh();
                OverlayPluginsView.Refresh();
            }
        }

        /// <summary>
        /// Refreshes in the finally block even when FilterText was already null and Set reported no
        /// change.
        /// </summary>
        private void ClearAllFilters()
        {
            _deferRefresh = true;
            try
            {
                FilterText = null;
            }
            finally
            {
                _deferRefresh = false;
                RefreshViews();
            }
        }

        private void ExecuteLaunchPluginCommand(PluginMetaData plugin)
        {
            LaunchPlugin(plugin);
        }

        /// <summary>
        /// Null is ignored. Every launch through here, double-click included, is passed with the
        /// DROP_DOWN_LIST trigger before ItemLaunchedMessage is sent.
        /// </summary>
        private void LaunchPlugin(PluginMetaData plugin)
        {
            if (plugin != null)
            {
                _workspaceManager.LoadCellSourceInNextAvailableCell(plugin, LaunchContentSourceTriggerType.DROP_DOWN_LIST);
                Messenger.Default.Send(new ItemLaunchedMessage(plugin, this));
                CleanupDragDrop();
            }
        }

        private void ExecuteClearFilterCommand()
        {
            ClearAllFilters();
        }

        private bool CanExecuteClearFilterCommand()
        {
            return FilterText.HasValue();
        }
        #endregion

        #region Injected dependencies
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IDragDropManager _dragDropManager;
        private readonly ILaunchContentFactory _launchContentFactory;
        private readonly AvailablePluginList _pluginVM;
        #endregion
    }
}
