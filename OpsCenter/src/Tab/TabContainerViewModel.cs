/*
 * Lets the user drag the selected tab to reorder it, move it into another tab container, or tear
 * it off into a new window, and accepts tabs and tab definitions dropped onto this container. A
 * mouse-down arms a drag by recording a start point. A later mouse move past the system drag
 * distance starts a WPF drag, during which GiveFeedback and QueryContinueDrag drive a custom
 * cursor and a preview window. If the drag ends with no effect and was not cancelled, the tab
 * opens in a new window at the preview's placement. DragEnter, DragOver and DragLeave keep
 * IsDropTarget and DropIndex current for Drop to use. The class also maps global Ctrl+T, Ctrl+Tab
 * and Ctrl+Shift+Tab shortcuts to tab commands, and offers a save-preset command.
 */
using Dranetia.Phoenix.Common.DragAndDrop;
using System;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using Dranetia.Phoenix.Shared.Util;
using Unity;
using Unity.Resolution;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Tab
{
    public class TabContainerViewModel : TabContainerViewModelBase
    {
        /// <summary>
        /// Cursor built from the dragged element; it exists only inside the using block of
        /// ExecuteMouseMoveCommand, and GiveFeedback does nothing while it is null.
        /// </summary>
        private Cursor _customCursor;
        /// <summary>
        /// Preview window shown while no target accepts the drop; its placement becomes the
        /// rectangle of the torn-off tab's new window, and it is closed and cleared when the drag
        /// ends.
        /// </summary>
        private DragDropWindow _newDropWindow;
        /// <summary>
        /// Pointer position at left-button-down, relative to the element that raised the event;
        /// null means no drag is armed, and it is cleared after every drag.
        /// </summary>
        private Point? _mouseDownCoord;
        /// <summary>
        /// Drag object of the drag in progress; QueryContinueDrag sets it to null on Escape, which
        /// stops the tab from being torn off into a new window.
        /// </summary>
        private SeDragObject _currentDragObject;

        #region Fields

        /// <summary>
        /// Shared drag manager; while its CurrentDragSource is set, a mouse-down does not arm a new
        /// drag.
        /// </summary>
        protected readonly IDragDropManager _dragDropManager;

        #endregion

        #region Constructor
        public TabContainerViewModel(ViewModelContext viewModelContext, IWorkspaceManager workspaceManager, ITabLayoutManager layoutManager, Util.Shutdown.IShutdownManager shutdownManager, IDragDropManager dragDropManager, IGlobalWindowManager globalWindowManager, IUnityContainer container, ISecurityManager securityManager, IKeyboardShortcutManager keyboardShortcutManager, ILoginManager loginManager, IViewModelFactory viewModelFactory)
            : base(viewModelContext, workspaceManager, layoutManager, shutdownManager, globalWindowManager, container, securityManager, keyboardShortcutManager, loginManager, viewModelFactory)
        {
            _dragDropManager = dragDropManager;

            // The event-bound commands below are the drag source side (mouse down, move, feedback,
            // continue) and the drop target side (enter, over, leave, drop).
            PreviewMouseLeftButtonDownCommand = new RelayCommand<MouseEventArgs>(ExecutePreviewMouseLeftButtonDownCommand);
            MouseMoveCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseMoveCommand);
            GiveFeedbackCommand = new RelayCommand<GiveFeedbackEventArgs>(ExecuteGiveFeedbackCommand);
            QueryContinueDragCommand = new RelayCommand<QueryContinueDragEventArgs>(ExecuteQueryContinueDragCommand);

            DropCommand = new RelayCommand<DragEventArgs>(ExecuteDropCommand);
            DragEnterCommand = new RelayCommand<DragEventArgs>(ExecuteDragEnterCommand);
            DragOverCommand = new RelayCommand<DragEventArgs>(ExecuteDragOverCommand);
            DragLeaveCommand = new RelayCommand<DragEventArgs>(ExecuteDragLeaveCommand);

            NextTabCommand = new RelayCommand<string>(ExecuteNextTabCommand, CanExecuteNextTabCommand);
            SavePresetCommand = new RelayCommand(ExecuteSavePresetCommand, CanExecuteSavePresetCommand);

            // The registration on the default messenger with this instance as recipient routes
            // global shortcut messages here.
            Messenger.Default.Register<GlobalKeybindingCommandMessage>(this, ReceiveGlobalKeybindingCommandMessage);
        }

        /// <summary>
        /// Acts only on unhandled messages, and only while the selected tab has a selected
        /// navigation item; a matched shortcut sets Handled so the message is not acted on again.
        /// </summary>
        private void ReceiveGlobalKeybindingCommandMessage(GlobalKeybindingCommandMessage message)
        {
            if (message == null ||
                message.Gesture == null ||
                message.Handled)
            {
                return;
            }

            KeyGesture keyGestureForNewTab = message.Gesture as KeyGesture;

            if (SelectedTabViewModel?.Capabilities.Navigation.FindSelected() != null)
            {
                // NewTab Command
                if (keyGestureForNewTab.Modifiers == ModifierKeys.Control &&
                    keyGestureForNewTab.Key == Key.T)
                {
                    // ExecuteIfCan respects CanExecute, so Ctrl+T does nothing when the new-tab
                    // command is disabled.
                    NewTabCommand.ExecuteIfCan(null);
                    message.Handled = true;
                    return;
                }

                // NextTab Command
                KeyGesture keyGestureNextTab = message.Gesture as KeyGesture;

                if (keyGestureNextTab.Modifiers == ModifierKeys.Control &&
                    keyGestureNextTab.Key == Key.Tab)
                {
                    // The parameter picks the direction: ExecuteNextTabCommand moves backward only
                    // when it equals PreviousTabParameter.
                    NextTabCommand.ExecuteIfCan(NextTabParameter);
                    message.Handled = true;
                    return;
                }

                // PreviousTab Command
                if (keyGestureNextTab.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift) &&
                    keyGestureNextTab.Key == Key.Tab)
                {
                    NextTabCommand.ExecuteIfCan(PreviousTabParameter);
                    message.Handled = true;
                    return;
                }
            }
        }
        #endregion

        #region Commands

        public RelayCommand<MouseEventArgs> PreviewMouseLeftButtonDownCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseMoveCommand { get; private set; }
        public RelayCommand<GiveFeedbackEventArgs> GiveFeedbackCommand { get; private set; }
        public RelayCommand<QueryContinueDragEventArgs> QueryContinueDragCommand { get; private set; }
        public RelayCommand<DragEventArgs> DropCommand { get; private set; }
        public RelayCommand<DragEventArgs> DragEnterCommand { get; private set; }
        public RelayCommand<DragEventArgs> DragOverCommand { get; private set; }
        public RelayCommand<DragEventArgs> DragLeaveCommand { get; private set; }

        public RelayCommand<string> NextTabCommand { get; private set; }
        public RelayCommand SavePresetCommand { get; private set; }

        #endregion

        #region Drag/Drop

        /// <summary>
        /// Arms a drag only when the original source is valid for dragging and no drag is already
        /// in progress; the recorded point is later compared with mouse moves.
        /// </summary>
        private void ExecutePreviewMouseLeftButtonDownCommand(MouseEventArgs e)
        {
            IInputElement source = e.Source as IInputElement;
            if (source != null && DragHelper.IsValidOriginalSource(e.OriginalSource))
            {
                if (_dragDropManager.CurrentDragSource == null)
                {
                    _mouseDownCoord = e.GetPosition(source);
                }
            }
        }

        /// <summary>
        /// Move or Copy means some target accepts the tab, so the preview window is hidden; None or
        /// Scroll means none does, so the preview is placed at the pointer and shown. The custom
        /// cursor is applied in both cases.
        /// </summary>
        private void ExecuteGiveFeedbackCommand(GiveFeedbackEventArgs e)
        {
            if (_customCursor == null || _newDropWindow == null)
            {
                return;
            }

            if (e.Effects == DragDropEffects.Move || e.Effects == DragDropEffects.Copy)
            {
                //show drag feedback cursor
                CursorHelper.SetFeedbackCursor(e, _customCursor);

                // hide the custom drop window
                if (_newDropWindow.IsActive)
                {
                    _newDropWindow.Hide();
                }
            }
            else if (e.Effects == DragDropEffects.None || e.Effects == DragDropEffects.Scroll)
            {
                //show drag feedback cursor
                CursorHelper.SetFeedbackCursor(e, _customCursor);

                // show the custom drop window
                if (!_newDropWindow.IsActive)
                {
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
        /// async void because the new-window drop is awaited after DragDrop.DoDragDrop returns;
        /// DoDragDrop itself does not return until the drag is dropped or cancelled.
        /// </summary>
        private async void ExecuteMouseMoveCommand(MouseEventArgs e)
        {
            // Reads the live button state, so a move that arrives after the button was released
            // does not start a drag.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            ICustomTabControl sender = e.Source as ICustomTabControl;
            DependencyObject originalSource = e.OriginalSource as DependencyObject;

            if (sender == null || !_mouseDownCoord.HasValue || !DragHelper.IsValidOriginalSource(originalSource))
            {
                return;
            }

            // Verify that the drag distance is large enough to consider this a "drag" motion
            Point position = e.GetPosition(sender);

            // A drag starts only once the pointer has moved at least the system minimum on one
            // axis; if both minimums were 4, a move of (3, 2) returns here while (5, 0) goes on.
            if (Math.Abs(position.X - _mouseDownCoord.Value.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(position.Y - _mouseDownCoord.Value.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            // Only the selected tab can be dragged: the tab item under the pointer must host the
            // selected view model.
            TabItem sourceTabItem = originalSource.FindVisualParent<TabItem>();

            TabViewModelBase tabViewModel = SelectedTabViewModel;

            if (tabViewModel == null || sourceTabItem == null || sourceTabItem.Content != tabViewModel)
            {
                return;
            }

            // Playback state is backed up before the drag, because the tab may end up in another
            // container or window.
            PrepareSelectedTabViewModelForDrop();

            // Generate cursor for dragging absolute location (5, 5)
            using (_customCursor = CursorHelper.CreateCursor(sender as UIElement, 5, 5, false, null))
            {
                // Calculate default drop window size
                _newDropWindow = new DragDropWindow(sender as FrameworkElement, ActiveWindow.Width, ActiveWindow.Height);

                var tabManager = new SingleTabDragDropManager(this, tabViewModel);
                var dragObject = new SeDragObject(typeof(SingleTabDragDropManager), tabManager);

                // Drop targets are told a tab drag has begun; the empty message sent in finally
                // tells them it has ended.
                Messenger.Default.Send(new NotifyDropTargetsMessage(sender as UIElement, dragObject));

                _currentDragObject = dragObject;

                try
                {
                    DragDropEffects resultEffect = DragDrop.DoDragDrop(sender as DependencyObject, dragObject, DragDropEffects.Copy | DragDropEffects.Move);

                    // If the _currentDragObject has not been set to null in the QueryContinueDragCommand
                    // and DragDropEffects.None. Then drop the tab into a new window.
                    if ((_currentDragObject != null && !_currentDragObject.IsCancelled) && resultEffect == DragDropEffects.None)
                    {
                        Rect newWindowPosition = _newDropWindow.GetPlacement();
                        await tabManager.DropTabIntoNewWindow(newWindowPosition);
                    }
                    else
                    {
                        Log.Debug($"Source {nameof(TabContainerViewModel)} did not handle drag/drop with effects={resultEffect}.");
                    }
                }
                catch (Exception exc)
                {
                    Log.DebugException(exc);
                }
                finally
                {
                    // Whatever the outcome, the drag is disarmed, the cursor override is removed,
                    // and the preview window is closed.
                    e.Handled = true;
                    _mouseDownCoord = null;
                    _currentDragObject = null;

                    // Restore cursor
                    CursorHelper.OverrideCursor(null);

                    if (_newDropWindow != null)
                    {
                        _newDropWindow.Close();
                        _newDropWindow = null;
                    }

                    Messenger.Default.Send(new NotifyDropTargetsMessage());
                }
            }
        }

        /// <summary>
        /// Escape cancels and clears the drag object, so no tear-off happens. Otherwise, while a
        /// preview window exists, holding the left button continues the drag and moves the preview
        /// with the pointer, and releasing it drops.
        /// </summary>
        private void ExecuteQueryContinueDragCommand(QueryContinueDragEventArgs e)
        {
            if (e.EscapePressed)
            {
                _currentDragObject = null;
                e.Action = DragAction.Cancel;
            }
            else if (_newDropWindow != null)
            {
                if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) != 0)
                {
                    CursorHelper.OverrideCursor(_customCursor);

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
        /// Each video cell whose single playback is active and not part of a triggered sync
        /// playback backs up its single playback state, and then the tab's sync playback state is
        /// backed up.
        /// </summary>
        private void PrepareSelectedTabViewModelForDrop()
        {
            ReadOnlyObservableCollection<CellViewModelBase> collection =
                SelectedTabViewModel?.Capabilities.Cells.CellViewModels;
            if (collection != null)
            {
                foreach (VideoCellViewModelBase videoCellViewModel in collection.OfType<VideoCellViewModelBase>())
                {
                    if (videoCellViewModel.CellPlaybackHelper != null &&
                        !videoCellViewModel.CellPlaybackHelper.HasSyncPlaybackTriggered() &&
                        videoCellViewModel.CellPlaybackHelper.IsSinglePlaybackActive())
                    {
                        videoCellViewModel.BackupSinglePlaybackState();
                    }
                }
            }

            SelectedTabViewModel?.Capabilities.SyncPlayback.BackupSyncPlaybackState();
        }

        /// <summary>
        /// A tab dragged from a tab container is accepted as Move, with an insert position. A tab
        /// definition is accepted as Copy and leaves DropIndex unchanged. Any other data is
        /// refused, and IsDropTarget and DropIndex are reset.
        /// </summary>
        private void ExecuteDragEnterCommand(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SingleTabDragDropManager)))
            {
                IsDropTarget = true;
                DropIndex = CalculateDropIndex(e);
                e.Effects = DragDropEffects.Move;
                e.Handled = true;
            }
            else if (e.Data.GetDataPresent(typeof(TabDefinitionModel)))
            {
                IsDropTarget = true;
                e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
            else //unsupported format
            {
                IsDropTarget = false;
                DropIndex = -1;
                e.Effects = DragDropEffects.None; 
                e.Handled = true;
            }
        }

        private void ExecuteDragOverCommand(DragEventArgs e)
        {
            // DropIndex is recomputed only after DragEnter has accepted the data.
            if(IsDropTarget)
            {
                DropIndex = CalculateDropIndex(e);
            }
        }

        /// <summary>
        /// Returns the index of the tab under the pointer, or the next index when the pointer is
        /// past that tab's middle. A 40-pixel band around the middle keeps an index that is already
        /// on either side of the tab. Example: tab i is 200 wide, so the middle is 100; at x=150
        /// the result is i+1, at x=50 it is i, and at x=120 with DropIndex already i keeps i. When
        /// no tab is hit, the current DropIndex is kept.
        /// </summary>
        private int CalculateDropIndex(DragEventArgs e)
        {
            int result = DropIndex; //preserve the current position

            const double buffer = 40;

            ICustomTabControl tabControl = e.Source as ICustomTabControl;

            if (tabControl != null)
            {
                Point p = e.GetPosition(tabControl);
                ICustomTabItem hitTestItem = tabControl.HitTestTabItem(p);

                if (hitTestItem != null)
                {
                    TabViewModel tabViewModel = hitTestItem.Content as TabViewModel;

                    if (tabViewModel != null)
                    {
                        result = TabViewModels.IndexOf(tabViewModel);

                        Point hitTestPointOnTabItem = tabControl.TranslatePoint(p, hitTestItem as UIElement);
                        double middlePoint = hitTestItem.ActualWidth / 2;

                        if (hitTestPointOnTabItem.X > middlePoint - buffer && hitTestPointOnTabItem.X < middlePoint + buffer)
                        {
                            // The mouse cursor is within buffer zone around the middle of the tab item.
                            // Then, if we were already on one of the two sides of the tab item, we preserve 
                            // this position, so no rearrangement will happen.
                            if (DropIndex == result || DropIndex == result + 1)
                            {
                                return DropIndex;
                            }
                        }

                        if (hitTestPointOnTabItem.X > middlePoint)
                        {
                            result++;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// If the pointer is still inside the source element, DropIndex moves to just after the
        /// selected tab, and becomes -1 (append at end) when that passes the last tab. Example:
        /// with 3 tabs and the last one selected, 2+1=3 is out of range, so the result is -1. If
        /// the pointer has left the element, the container stops being a drop target.
        /// </summary>
        private void ExecuteDragLeaveCommand(DragEventArgs e)
        {
            if (IsDropTarget)
            {
                if (DragHelper.IsMouseInBounds(e.Source as FrameworkElement))
                {
                    int newIndex = TabViewModels.IndexOf(SelectedTabViewModel) + 1;

                    if (newIndex < 0 || newIndex >= TabViewModels.Count)
                    {
                        // The nudge is out of bounds, so we need to 
                        // place it at the end of the list
                        newIndex = -1;
                    }

                    DropIndex = newIndex;
                }
                else
                {
                    IsDropTarget = false;
                    DropIndex = -1;
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// A tab definition selects the matching collab tab already open, or else opens a new tab.
        /// A dragged tab is moved here by its drag manager if allowed, and the resulting effects go
        /// back to the drag source, where they decide whether a tear-off happens.
        /// </summary>
        private async void ExecuteDropCommand(DragEventArgs e)
        {
            if (!IsDropTarget)
            {
                return;
            }

            SingleTabDragDropManager tabManager = null;

            if (e.Data.GetDataPresent(typeof(SingleTabDragDropManager)))
            {
                tabManager = (SingleTabDragDropManager)e.Data.GetData(typeof(SingleTabDragDropManager));
            }
            else if (e.Data.GetDataPresent(typeof(TabDefinitionModel)))
            {
                TabDefinitionModel tabModel = (TabDefinitionModel)e.Data.GetData(typeof(TabDefinitionModel));

                var tab = FindCollabTab(tabModel);
                if (tab != null)
                {
                    SelectedTabViewModel = tab;
                    e.Handled = true;
                }
                else if (OpenTab(tabModel))
                {
                    e.Handled = true;
                }

                return;
            }

            if (tabManager == null)
            {
                return;
            }

            if (tabManager.AllowDropCollabTab(this))
            {
                e.Effects = await tabManager.DropTab(this);
            }

            // After a tab drop, drop-target state and the cursor override are reset.
            IsDropTarget = false;
            e.Handled = true;

            CursorHelper.OverrideCursor(null);
        }

        #endregion Drag/Drop

        #region Next Tab Command

        /// <summary>
        /// True from the start of ExecuteNextTabCommand until its close callback runs, which keeps
        /// CanExecuteNextTabCommand false so the shortcut cannot cycle again meanwhile.
        /// </summary>
        private bool _executingNextTabCommand;

        private bool CanExecuteNextTabCommand(string param)
        {
            return (TabViewModels.Count > 0 && !_executingNextTabCommand);
        }

        /// <summary>
        /// Asks the shutdown manager to close the selected tab first, and moves the selection only
        /// if that succeeds. Example: with 4 tabs, going forward from index 3 gives (3+1)%4 = 0,
        /// and going back from index 0 gives 3.
        /// </summary>
        private void ExecuteNextTabCommand(string param)
        {
            // Fix for sg-25873.  When the operator uses directional nudge while viewing a playback the command can  
            // be fired multiple times cyling through multiples tabs causing ther tabs to dispose before the
            // cell has been added causing an exception.
            _executingNextTabCommand = true;

            _shutdownManager.RequestClose(
                SelectedTabViewModel,
                (Success) =>
                {
                    try
                    {
                        if (Success)
                        {
                            if (SelectedTabViewModel == null)
                            {
                                SelectedTabViewModel = TabViewModels.First();
                            }
                            else
                            {
                                int index = TabViewModels.IndexOf(SelectedTabViewModel);
                                int newIndex = (index + 1) % TabViewModels.Count;

                                if (PreviousTabParameter.Equals(param))
                                {
                                    newIndex = index == 0 ? TabViewModels.Count - 1 : index - 1;
                                }

                                SelectedTabViewModel = TabViewModels[newIndex];
                            }
                        }
                    }
                    finally
                    {
                        // The guard is cleared even when the close fails or changing the selection
                        // throws, so the command does not stay disabled.
                        _executingNextTabCommand = false;
                    }
                },
                cancelClose: false);
        }
        #endregion

        #region SavePreset Command

        /// <summary>
        /// Enabled when the current user exists and is not a local admin, or when multiple sites
        /// are configured; with no user, it depends only on the multiple-sites setting.
        /// </summary>
        private bool CanExecuteSavePresetCommand()
        {
            return _securityManager.SerUser?.IsLocalAdmin == false || _loginManager.ConfigurationModel.UseMultipleSites;
        }

        private async void ExecuteSavePresetCommand()
        {
            // The save-preset window's view model is resolved with the most recent tab injected as
            // its TabViewModelBase dependency.
            TabViewModelBase tab = _workspaceManager.GetMostRecentTabViewModel();
            SavePresetWindowViewModel savePresetWindowVm = _container.Resolve<SavePresetWindowViewModel>(new DependencyOverride(typeof(TabViewModelBase), tab));
            // Checking this now is best effort only: SavePresets can be made into collab-tabs on Preset - Save Preset .
            savePresetWindowVm.IsCollabTabCheckBoxVisible = await _securityManager.Repository.HasCollabTabPermission() && tab.TabDefinition.TabType == Serenity.Interfaces.Custom.TabType.User && !(tab.TabDefinition.TabMode is TabMode.SequenceTabModeModel);
            _globalWindowManager.ShowSavePresetWindow(savePresetWindowVm);
        }

        #endregion
    }
}
