/*
 * Backs the layout picker list, which holds the predefined layout definitions plus one four-up
 * layout rebuilt on each load, and opens a layout on double-click or drag. A left-button press on
 * a layout item records the press point and the item. Later mouse moves past the system drag
 * distance start a modal drag with a custom cursor and a floating preview window sized from a
 * screen-percentage setting. During the drag, the feedback and query-continue handlers show or
 * hide that window and decide whether to continue, drop or cancel. A drag that ends uncancelled
 * with no effect opens the layout as a tab at the window's bounds.
 */
using Dranetia.Phoenix.Common.DragAndDrop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime.PopupMenu;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Serenity.Interfaces.Custom;
using Brush = System.Windows.Media.Brush;
using Cursor = System.Windows.Input.Cursor;
using Rectangle = System.Drawing.Rectangle;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// The list is read-only: it creates no new entries, and its save and validation overrides do
    /// nothing.
    /// </summary>
    public class GridLayoutListViewModel : EditableMenuItemViewModelBase<TabDefinitionModel>
    {
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ITabLayoutManager _layoutManager;
        private readonly IDragDropManager _dragDropManager;
        private readonly ISecurityManager _securityManager;
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly ILoginManager _loginManager;
        /// <summary>
        /// Built when a drag starts. GiveFeedback returns early while this or the drop window is
        /// null, so its handling applies only to drags started here.
        /// </summary>
        private Cursor _customCursor;
        /// <summary>
        /// Floating window that stands in for the new tab. It is shown while no target accepts the
        /// drag, and its bounds become the tab's bounds when the drag opens one.
        /// </summary>
        private DragDropWindow _newDropWindow;
        /// <summary>
        /// Press point relative to the pressed item. It and _mouseDownItem are set on left-button
        /// down and cleared when a drag ends, so each press starts at most one drag.
        /// </summary>
        private Point? _mouseDownCoord;
        private UIElement _mouseDownItem;
        /// <summary>
        /// Kept for the length of the drag. Escape sets it to null in
        /// LayoutList_QueryContinueDragCommand, which keeps the post-drag check from opening a tab.
        /// </summary>
        private SeDragObject _currentDragObject;

        public GridLayoutListViewModel(IWorkspaceManager workspaceManager, ITabLayoutManager layoutManager,
            IDragDropManager dragDropManager, ISecurityManager securityManager,
            IKeyboardShortcutManager keyboardShortcutManager, ILoginManager loginManager)
        {
            _workspaceManager = workspaceManager;
            _layoutManager = layoutManager;
            _dragDropManager = dragDropManager;
            _securityManager = securityManager;
            _keyboardShortcutManager = keyboardShortcutManager;
            _loginManager = loginManager;

            LayoutListMouseMoveCommand = new RelayCommand<MouseEventArgs>(LayoutList_MouseMove);
            LayoutListPreviewMouseLeftButtonDownCommand = new RelayCommand<MouseEventArgs>(LayoutList_PreviewMouseLeftButtonDown);
            LayoutListGiveFeedbackCommand = new RelayCommand<GiveFeedbackEventArgs>(LayoutList_GiveFeedback);
            LayoutListQueryContinueDragCommand = new RelayCommand<QueryContinueDragEventArgs>(LayoutList_QueryContinueDragCommand);
            LayoutListPreviewMouseDblClkCommand = new RelayCommand<MouseEventArgs>(LayoutList_MouseDblClk);
        }

        /// <summary>
        /// The double-click handler sends its own CloseScreenArrangerPopupMessage instead.
        /// </summary>
        protected override bool ShouldSendCloseMessage()
        {
            return false;
        }

        public RelayCommand<MouseEventArgs> LayoutListMouseMoveCommand { get; private set; }

        public RelayCommand<MouseEventArgs> LayoutListPreviewMouseLeftButtonDownCommand { get; private set; }

        public RelayCommand<GiveFeedbackEventArgs> LayoutListGiveFeedbackCommand { get; private set; }

        public RelayCommand<QueryContinueDragEventArgs> LayoutListQueryContinueDragCommand { get; private set; }

        public RelayCommand<MouseEventArgs> LayoutListPreviewMouseDblClkCommand { get; private set; }

        /// <summary>
        /// Builds a fresh collection on each call: first the predefined definitions in their order,
        /// then one four-up layout wrapped in a new TabDefinitionModel. With 3 predefined layouts
        /// the list holds 4 items, and the four-up layout sits at index 3.
        /// </summary>
        protected override IList<TabDefinitionModel> GetEntityCollection()
        {
            var newLayoutCollection = new ObservableCollection<TabDefinitionModel>();
            
            foreach (var tabDefinition in _workspaceManager.PredefinedLayoutDefinitions)
            {
                newLayoutCollection.Add(tabDefinition);
            }

            var seDef = _layoutManager.FourUpLayout;
            var tabDefinitionModel = new TabDefinitionModel(_workspaceManager.CreateInvestigationTab(seDef), seDef, _workspaceManager.CurrentUser,
                _securityManager, _workspaceManager, _keyboardShortcutManager, _loginManager);

            newLayoutCollection.Add(tabDefinitionModel);
            return newLayoutCollection;
        }

        protected override void OnEntityCollectionLoaded()
        {
        }

        /// <summary>
        /// Returns null because this list offers no new-entry creation.
        /// </summary>
        protected override TabDefinitionModel GetNewEntityInstance()
        {
            return null;
        }

        protected override void Save(IList<TabDefinitionModel> entityList)
        {
        }

        protected override void SaveWithConfirmation(IList<TabDefinitionModel> entityList)
        {
        }

        protected override void OnEntitySelected()
        {
        }

        /// <summary>
        /// Called repeatedly while DoDragDrop runs. It keeps the custom cursor for the effects it
        /// knows and switches the preview window on or off.
        /// </summary>
        protected void LayoutList_GiveFeedback(GiveFeedbackEventArgs e)
        {
            if (_customCursor == null || _newDropWindow == null)
            {
                return;
            }

            // HasFlag also matches combined effects such as Copy|Move. Here a target accepts the
            // drop, so the preview window is hidden while the pointer is over the target.
            if (e.Effects.HasFlag(DragDropEffects.Move) || e.Effects.HasFlag(DragDropEffects.Copy))
            {
                CursorHelper.SetFeedbackCursor(e, _customCursor);

                if (_newDropWindow.IsActive)
                {
                    _newDropWindow.Hide();
                }
            }
            else if (e.Effects == DragDropEffects.None || e.Effects == DragDropEffects.Scroll)
            {
                // No target accepts the drop here. The window is moved to the pointer before Show,
                // so it never appears at a stale spot.
                CursorHelper.SetFeedbackCursor(e, _customCursor);

                if (!(_newDropWindow.IsActive))
                {
                    _newDropWindow.UpdateWindowLocation();
                    _newDropWindow.Show();
                }
            }
            else
            {
                // Any other effect falls back to a null cursor.
                CursorHelper.SetFeedbackCursor(e, null);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Records a drag start only on a layout item with a valid source and only while the
        /// drag-drop manager reports no current drag source. The position is taken relative to the
        /// item, so LayoutList_MouseMove compares in the same coordinates.
        /// </summary>
        protected void LayoutList_PreviewMouseLeftButtonDown(MouseEventArgs e)
        {
            var layoutItem = (e.OriginalSource as UIElement).FindVisualParent<GridLayoutItem>();
            if (layoutItem != null && DragHelper.IsValidOriginalSource(layoutItem) && (_dragDropManager.CurrentDragSource == null))
            {
                _mouseDownCoord = e.GetPosition(layoutItem);
                _mouseDownItem = layoutItem;
            }
        }

        protected void LayoutList_MouseMove(MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                var currentMouseDownOri = e.OriginalSource as UIElement;

                // Might be a scroll bar/thumb
                var layoutItem = _mouseDownItem as GridLayoutItem;
                // Falls back to the item under the current source when no press was recorded. A
                // drag still needs _mouseDownCoord, so nothing starts without an earlier press.
                if (layoutItem == null)
                {
                    layoutItem = currentMouseDownOri.FindVisualParent<GridLayoutItem>();
                }

                if (layoutItem != null && _mouseDownCoord != null && DragHelper.IsValidOriginalSource(e.OriginalSource))
                {
                    Point currentMousePosition = e.GetPosition(layoutItem);
                    // Either axis alone can start the drag. With both thresholds at 4, a move of 3
                    // right and 5 down passes on the vertical test.
                    if ((Math.Abs(currentMousePosition.X - _mouseDownCoord.Value.X) >= SystemParameters.MinimumHorizontalDragDistance) ||
                        (Math.Abs(currentMousePosition.Y - _mouseDownCoord.Value.Y) >= SystemParameters.MinimumVerticalDragDistance))
                    {
                        var selectedLayout = layoutItem.DataContext as TabDefinitionModel;
                        if (selectedLayout != null)
                        {
                            var dragObject = new SeDragObject(typeof (TabDefinitionModel), selectedLayout);
                            if (dragObject.GetDataPresent(typeof (TabDefinitionModel)))
                            {
                                // Create the custom cursor
                                Brush dragBackgroundColor = ( Brush ) Application.Current.FindResource("ExpandedListBackgroundHoverColorBrush");
                                // The local copy lets the outer finally dispose the cursor after
                                // the drag ends.
                                Cursor tempCursor = _customCursor = CursorHelper.CreateCursor(layoutItem, 5, 5, true, dragBackgroundColor);

                                try
                                {
                                    // The tab size at the pointer's screen sets the preview
                                    // window's width and height.
                                    Rectangle tabSize = _workspaceManager.GetPercentageOfScreenRectFromPoint(currentMousePosition, Settings.Default.DefaultTabAsPercentOfScreen);

                                    _newDropWindow = new DragDropWindow(e.OriginalSource as FrameworkElement, tabSize.Width, tabSize.Height);

                                    var sourceUserControl = e.Source as UIElement;
                                    // Lets drop targets highlight themselves. The empty
                                    // NotifyDropTargetsMessage in the inner finally clears the
                                    // highlight.
                                    Messenger.Default.Send(new NotifyDropTargetsMessage(sourceUserControl, dragObject));

                                    // make sure this stays around in case we need to consume the event to cancel it 
                                    // (mouse drag is bad sometimes where it works, sometimes it ends early)
                                    _currentDragObject = dragObject;

                                    try
                                    {
                                        // Blocks until the drag ends. LayoutList_GiveFeedback and
                                        // LayoutList_QueryContinueDragCommand run during this
                                        // call.
                                        DragDropEffects effects = DragDrop.DoDragDrop(sourceUserControl,
                                       dragObject,
                                       DragDropEffects.Copy | DragDropEffects.Move);

                                        // A None effect means no target took the drop. The tab
                                        // opens only if Escape has not nulled the drag object and
                                        // the object is not marked cancelled.
                                        if ((_currentDragObject != null) && (!_currentDragObject.IsCancelled) && (effects == DragDropEffects.None))
                                        {
                                            // The window bounds are read here, before the finally
                                            // closes the window and sets it to null.
                                            System.Windows.Rect windowSize = new System.Windows.Rect(_newDropWindow.Left, _newDropWindow.Top, _newDropWindow.Width, _newDropWindow.Height);

                                            // Drag ended outside of an area where we accept releasing a drag object
                                            _workspaceManager.OpenTab(selectedLayout, LaunchContentSourceTriggerType.DRAG_AND_DROP, null, true, windowSize);

                                            // Releases any mouse capture left after opening the
                                            // tab.
                                            Mouse.Capture(null);
                                        }
                                    }
                                    catch ( Exception ex )
                                    {
                                        // Drag failures are logged at debug level and not
                                        // rethrown; the finally still resets state.
                                        Log.DebugException( ex );
                                    }
                                    finally
                                    {
                                        // Resets the press state, so a new drag needs a fresh
                                        // left-button press.
                                        e.Handled = true;

                                        _mouseDownCoord = null;
                                        _mouseDownItem = null;
                                        _currentDragObject = null;

                                        CursorHelper.OverrideCursor(null);
                                        if (_newDropWindow != null)
                                        {
                                            _newDropWindow.Close();
                                            _newDropWindow = null;
                                        }

                                        // Drag has ended, un-highlight drop targets
                                        Messenger.Default.Send(new NotifyDropTargetsMessage());
                                    }
                                }
                                finally
                                {
                                    // Runs after the drop window is closed, whether the drag
                                    // succeeded or threw.
                                    if ( tempCursor != null )
                                        tempCursor.Dispose();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether a drag will continue or drop.
        /// </summary>
        /// <param name="e">The <see cref="QueryContinueDragEventArgs"/> instance containing the event data.</param>
        protected void LayoutList_QueryContinueDragCommand(QueryContinueDragEventArgs e)
        {
            // Nulling the drag object as well as cancelling stops LayoutList_MouseMove from
            // treating the None result as a drop outside any target.
            if (e.EscapePressed)
            {
                _currentDragObject = null;
                e.Action = DragAction.Cancel;
            }
            else
            {
                // Acts only on drags started by this list; for other drags e.Action is left as it
                // was.
                if (_newDropWindow != null)
                {
                    // While the left button is held, the preview window follows the pointer.
                    // Releasing the button turns into a drop.
                    if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) != 0)
                    {
                        _newDropWindow.UpdateWindowLocation();
                        e.Action = DragAction.Continue;
                        e.Handled = true;
                    }
                    else
                    {
                        Log.Debug("mouse up");
                        e.Action = DragAction.Drop;
                        e.Handled = true;
                    }
                }
            }
        }

        // Open layout
        private void LayoutList_MouseDblClk(MouseEventArgs e)
        {
            // Skips only when Control alone is held: Ctrl+Shift with a double-click still opens
            // the layout.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                Mouse.Capture(null);
                var layoutItem = (e.OriginalSource as UIElement).FindVisualParent<GridLayoutItem>();
                if (layoutItem != null)
                {
                    var tabDefinitionModel = layoutItem.DataContext as TabDefinitionModel;
                    if (tabDefinitionModel != null)
                    {
                        _workspaceManager.OpenTab(tabDefinitionModel, LaunchContentSourceTriggerType.MOUSE_DOUBLE_CLICK, null, false, null);
                    }

                    // The popup closes whenever a layout item was hit, even if its DataContext is
                    // not a TabDefinitionModel.
                    Messenger.Default.Send(new CloseScreenArrangerPopupMessage(
                        CloseScreenArrangerPopupMessage.ScreenArrangerPopups.LAYOUT));
                }
            }
        }

        /// <summary>
        /// There is nothing to validate because saving does nothing.
        /// </summary>
        protected override bool ValidateOnSave()
        {
            return true;
        }
    }

}
