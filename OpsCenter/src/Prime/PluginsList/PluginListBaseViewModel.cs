/*
 * Base view model for the plug-in lists shown in popups; it turns a press-and-drag or a
 * double-click on a plug-in name into a launch. It copies the host's available plug-ins that pass
 * the subclass filter into EntityCollection, then keeps adding new matches as the host collection
 * grows. A drag runs through the relay commands in order. The left-button press records the start
 * point, and MouseMove starts a blocking WPF drag once the system drag distance is passed.
 * GiveFeedback and QueryContinueDrag then update the cursor and a floating drop-preview window. A
 * drop on no target opens a new tab window where the preview stood.
 */
#region

using Dranetia.Phoenix.Common.DragAndDrop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime.PopupMenu;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

#endregion

namespace Dranetia.Phoenix.UI.Prime.PluginsList
{
    public abstract class PluginListBaseViewModel : EditableMenuItemViewModelBase<PluginMetaData>
    {
        #region Fields

        // Drag/Drop 
        private Cursor _customCursor;
        /// <summary>
        /// Preview of where a new tab window would open; it exists only while a drag started by
        /// MouseMove is running.
        /// </summary>
        private DragDropWindow _newDropWindow;
        /// <summary>
        /// Press position relative to the pressed TextBlock. Null means no press has been recorded,
        /// and then MouseMove starts no drag.
        /// </summary>
        private Point? _mouseDownCoord;
        private UIElement _mouseDownItem;
        /// <summary>
        /// Set while DoDragDrop runs. QueryContinueDrag clears it on Escape so that the post-drop
        /// step opens no new window.
        /// </summary>
        private SeDragObject _currentDragObject;
        private ObservableCollection<PluginMetaData> _pluginsList;

        #region Services

        private readonly IWorkspaceManager _workspaceManager;
        private readonly IDragDropManager _dragDropManager;
        private readonly ILaunchContentFactory _launchContentFactory;
        protected AvailablePluginList _pluginVM;

        #endregion 

        #endregion

        #region Properties

        public override ObservableCollection<PluginMetaData> EntityCollection
        {
            // When no list has been set, each read returns a fresh empty collection that is not
            // stored.
            get { return _pluginsList ?? new ObservableCollection<PluginMetaData>(); }
            set { Set(ref _pluginsList, value, false); }
        }

        #endregion

        public PluginListBaseViewModel(AvailablePluginList pluginListVM,
            IWorkspaceManager workspaceManager,
            IDragDropManager dragDropManager,
            ILaunchContentFactory launchContentFactory)
        {
            _workspaceManager = workspaceManager;
            _dragDropManager = dragDropManager;

            //using this as the pipeline to the PhominHost plugins
            _pluginVM = pluginListVM;
            _pluginVM.AvailablePlugins.CollectionChanged += OnCollectionChanged;

            _launchContentFactory = launchContentFactory;

            // _pluginVM must already be set here because each subclass's IEnumOfISerPlugin
            // override reads it, and this runs before the subclass constructor body.
            EntityCollection = new ObservableCollection<PluginMetaData>(IEnumOfISerPlugin());

            PluginsListMouseMoveCommand =
                new RelayCommand<MouseEventArgs>(PluginsList_MouseMove);

            PluginsListPreviewMouseLeftButtonDownCommand =
                new RelayCommand<MouseEventArgs>(PluginsList_PreviewMouseLeftButtonDown);

            PluginsListGiveFeedbackCommand =
                new RelayCommand<GiveFeedbackEventArgs>(PluginsList_GiveFeedback);

            PluginsListQueryContinueDragCommand =
                new RelayCommand<QueryContinueDragEventArgs>(PluginsList_QueryContinueDragCommand);

            PluginsListPreviewMouseDblClkCommand = new RelayCommand<MouseEventArgs>(PluginsList_MouseDblClk);
        }

        protected abstract IEnumerable<PluginMetaData> IEnumOfISerPlugin();
        protected abstract bool AddSerPlugin(PluginMetaData plugin);
        protected abstract void SendClosePopupMessage();

        /// <summary>
        /// Mirrors additions to the host list: each new item that AddSerPlugin accepts is appended.
        /// Events without NewItems, such as a removal or a reset, return at once, so removed
        /// plug-ins stay in EntityCollection.
        /// </summary>
        protected void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;

            foreach (var plugin in e.NewItems)
            {
                if (AddSerPlugin((PluginMetaData) plugin))
                {
                    EntityCollection.Add((PluginMetaData) plugin);
                }
            }
        }

        #region Drag & Drop

        public RelayCommand<MouseEventArgs> PluginsListMouseMoveCommand { get; private set; }
        public RelayCommand<MouseEventArgs> PluginsListPreviewMouseLeftButtonDownCommand { get; private set; }
        public RelayCommand<GiveFeedbackEventArgs> PluginsListGiveFeedbackCommand { get; private set; }
        public RelayCommand<QueryContinueDragEventArgs> PluginsListQueryContinueDragCommand { get; private set; }
        public RelayCommand<MouseEventArgs> PluginsListPreviewMouseDblClkCommand { get; private set; }

        #endregion Drag & Drop

        #region Protected Methods
        #region SeCollectionEditViewModelBase Protected Methods
        #region Methods

        #region Must Override
        protected override IList<PluginMetaData> GetEntityCollection()
        {
            return EntityCollection;
        }
        #endregion Must Override

        #region Optional overrides
        /// <summary>
        /// The list is not edited here: these hooks do nothing, a new entity is null, and
        /// ValidateOnSave always passes.
        /// </summary>
        protected override void OnEntityCollectionLoaded()
        {
        }

        protected override PluginMetaData GetNewEntityInstance()
        {
            return null;
        }

        protected override void Save(IList<PluginMetaData> entityList)
        {
        }

        protected override void SaveWithConfirmation(IList<PluginMetaData> entityList)
        {
        }

        protected override void OnEntitySelected()
        {
        }

        #endregion

        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Runs repeatedly during DoDragDrop. Copy means a drop target accepts the plug-in, so the
        /// preview window is hidden. None or Scroll means there is no target, so the preview is
        /// moved and shown. Any other effect uses the default cursor. If the cursor or the window
        /// is null (no drag started here), nothing is done.
        /// </summary>
        protected void PluginsList_GiveFeedback(GiveFeedbackEventArgs e)
        {
            if (_customCursor == null || _newDropWindow == null)
                return;

            if (e.Effects == DragDropEffects.Copy)
            {
                CursorHelper.SetFeedbackCursor(e, _customCursor);
                if (_newDropWindow.IsActive)
                {
                    _newDropWindow.Hide();
                }
            }
            else if (e.Effects == DragDropEffects.None || e.Effects == DragDropEffects.Scroll)
            {
                //page available for new window. 
                //prime, main, drop window, floating 
                CursorHelper.SetFeedbackCursor(e, _customCursor);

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
        /// Records the press only on a TextBlock that DragHelper accepts, and only when the drag
        /// manager reports no drag source already active.
        /// </summary>
        protected void PluginsList_PreviewMouseLeftButtonDown(MouseEventArgs e)
        {
            var txtBox = e.OriginalSource as TextBlock;

            if (txtBox != null && DragHelper.IsValidOriginalSource(e.OriginalSource) &&
                _dragDropManager.CurrentDragSource == null)
            {
                _mouseDownCoord = e.GetPosition(txtBox);
                _mouseDownItem = txtBox;
            }
        }

        /// <summary>
        /// Starts the drag once the left button is held and the pointer has moved far enough from
        /// the recorded press on either axis. Example: with a system minimum of 4 on both axes, a
        /// move of 3 right and 2 down does nothing, while a move of 4 right starts the drag.
        /// </summary>
        protected void PluginsList_MouseMove(MouseEventArgs e)
        {
            if (_pluginsList == null)
                return;

            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                // Prefers the TextBlock from the press, so distances are measured against the same
                // element even if the pointer is now over another one.
                var txtBox = _mouseDownItem as TextBlock ?? e.OriginalSource as TextBlock;

                if (txtBox != null && _mouseDownCoord.HasValue &&
                    DragHelper.IsValidOriginalSource(e.OriginalSource))
                {
                    var mouseCoord = e.GetPosition(txtBox);
                    if (Math.Abs(mouseCoord.X - _mouseDownCoord.Value.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(mouseCoord.Y - _mouseDownCoord.Value.Y) >= SystemParameters.MinimumVerticalDragDistance)
                    {
                        var pluginMetaData = txtBox.DataContext as PluginMetaData;
                        if (pluginMetaData != null)
                        {
                            // The launch payload is wrapped in a drag object keyed by the
                            // factory's generic payload type. The drag goes ahead only if the
                            // object reports data under that key.
                            var payload = _launchContentFactory.Get(pluginMetaData);
                            var dragObject = new SeDragObject(_launchContentFactory.GenericPayloadType, payload);

                            if (dragObject.GetDataPresent(_launchContentFactory.GenericPayloadType))
                            {
                                // The cursor is disposed when this block exits, which is after the
                                // drag. _customCursor keeps the reference that GiveFeedback uses
                                // while the drag runs.
                                using (var cursor = _customCursor = CursorHelper.CreateCursor(dragObject))
                                {
                                    // Create Drop Window with coordinate calculated from mouse location 
                                    var winSize = _workspaceManager.GetPercentageOfScreenRectFromPoint(mouseCoord,
                                        Properties.Settings.Default.DefaultTabAsPercentOfScreen);

                                    // The preview window takes the width and height that the
                                    // workspace manager computes for the pointer position from the
                                    // DefaultTabAsPercentOfScreen setting.
                                    _newDropWindow = new DragDropWindow(txtBox, winSize.Width, winSize.Height);

                                    // Set all drop controls to ready
                                    var dragSource = e.Source as UIElement;
                                 
                                    // Paired with the null-source message in finally, which ends
                                    // the ready state on every exit path.
                                    Messenger.Default.Send(new NotifyDropTargetsMessage(dragSource, dragObject));

                                    // start the drag & drop opeartion
                                    _currentDragObject = dragObject;

                                    try
                                    {
                                        // DoDragDrop blocks until the drag ends. A result of None
                                        // means the plug-in was released where no target took it.
                                        // In that case a new tab window opens at the preview
                                        // window's last bounds, unless Escape cleared
                                        // _currentDragObject or the object reports itself
                                        // cancelled.
                                        var de = DragDrop.DoDragDrop(dragSource, dragObject, DragDropEffects.Copy);
                                        if ((_currentDragObject != null) && (!_currentDragObject.IsCancelled) &&
                                            (de == DragDropEffects.None))
                                        {
                                            var newWindowBounds = new Rect
                                            {
                                                X = _newDropWindow.Left,
                                                Y = _newDropWindow.Top,
                                                Width = _newDropWindow.Width,
                                                Height = _newDropWindow.Height
                                            };

                                            Messenger.Default.Send(new NewTabWindowMessage
                                            {
                                                Placement = newWindowBounds,
                                                Plugin = pluginMetaData
                                            });

                                            Mouse.Capture(null);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure during the drag is only logged; the finally
                                        // block still resets all drag state.
                                        Log.DebugException(ex);
                                    }
                                    finally
                                    {
                                        // Clearing the press and the drag object returns the list
                                        // to idle, so a later move without a fresh press cannot
                                        // start a new drag.
                                        e.Handled = true;
                                        _mouseDownCoord = null;
                                        _mouseDownItem = null;
                                        _currentDragObject = null;
                                        CursorHelper.OverrideCursor(null);
                                        if (_newDropWindow != null)
                                        {
                                            //close the translearnt window.
                                            _newDropWindow.Close();
                                            _newDropWindow = null;
                                        }

                                        // reset all drop controls
                                        Messenger.Default.Send(new NotifyDropTargetsMessage(null, dragObject));

                                        // Here the popup to close is chosen by the plug-in's type,
                                        // not through SendClosePopupMessage. Any type other than
                                        // Regular or Overlay closes nothing.
                                        if (pluginMetaData.Type == PluginType.Regular)
                                        {
                                            Messenger.Default.Send(new ClosePluginsListPopupMessage(ClosePluginsListPopupMessage.PluginsListPopups.REGULAR_PLUGINS));
                                        }
                                        else if (pluginMetaData.Type == PluginType.Overlay)
                                        {
                                            Messenger.Default.Send(new ClosePluginsListPopupMessage(ClosePluginsListPopupMessage.PluginsListPopups.OVERLAY_PLUGINS));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escape cancels the drag and clears _currentDragObject so that MouseMove opens no window
        /// afterwards. While the preview window exists, a held left button moves it and continues
        /// the drag, and releasing the button drops. Without a preview window the event is left to
        /// WPF's default handling.
        /// </summary>
        protected void PluginsList_QueryContinueDragCommand(QueryContinueDragEventArgs e)
        {
            if (e.EscapePressed)
            {
                _currentDragObject = null;
                e.Action = DragAction.Cancel;
                return;
            }

            if (_newDropWindow != null)
            {
                if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) != 0)
                {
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
        /// Finds the plug-in whose Name equals the clicked TextBlock's text, taking the first
        /// match. It then loads that plug-in into the next free cell and closes this list's popup.
        /// </summary>
        private void PluginsList_MouseDblClk(MouseEventArgs e)
        {
            //make sure the ctrl key isn't held down to prevent double clicks while ctrl is held down from double-adding a cell duo to the cell and background are captures
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                // Only the Control-only modifier state is filtered out, so Ctrl with Shift still
                // launches.
                var txtBox = e.OriginalSource as TextBlock;

                if (txtBox != null)
                {
                    var plugin = _pluginVM.AvailablePlugins.FirstOrDefault(x => x.Name.Equals(txtBox.Text));
                    if (plugin != null)
                    {
                        _workspaceManager.LoadCellSourceInNextAvailableCell(plugin, LaunchContentSourceTriggerType.MOUSE_DOUBLE_CLICK);
                        SendClosePopupMessage();
                    }
                }
            }
        }

        #endregion
        #endregion

        #region ValidateOnSave()
        protected override bool ValidateOnSave()
        {
            return true;
        }
        #endregion
    }
}
