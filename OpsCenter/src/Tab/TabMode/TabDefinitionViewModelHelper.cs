using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// The mouse commands of a saved tab list: a double-click or the launch button opens the tab; a drag carries the
    /// tab to a window, and a drag released where nothing takes it opens the tab in a new window.
    /// </summary>
    public class TabDefinitionViewModelHelper
    {
        private readonly object _owner;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IDragDropManager _dragDropManager;
        private Point? _mouseDownCoord;
        private FrameworkElement _mouseDownItem;
        private SeDragObject _currentDragObject;

        public TabDefinitionViewModelHelper(object owner, IWorkspaceManager workspaceManager, IDragDropManager dragDropManager)
        {
            _owner = owner;
            _workspaceManager = workspaceManager;
            _dragDropManager = dragDropManager;
            TabListPreviewMouseLeftButtonDownCommand = new RelayCommand<MouseEventArgs>(OnMouseDown);
            TabListPreviewMouseLeftButtonUpCommand = new RelayCommand<MouseEventArgs>(e => ClearPress());
            TabListMouseMoveCommand = new RelayCommand<MouseEventArgs>(OnMouseMove);
            TabListGiveFeedbackCommand = new RelayCommand<GiveFeedbackEventArgs>(e => e.UseDefaultCursors = true);
            TabListQueryContinueDragCommand = new RelayCommand<QueryContinueDragEventArgs>(OnQueryContinueDrag);
            TabListPreviewMouseDblClkCommand = new RelayCommand<MouseEventArgs>(OnDoubleClick);
            LaunchTabCommand = new RelayCommand<TabDefinitionModel>(tab => Open(tab, LaunchContentSourceTriggerType.BUTTON_CLICK, false));
        }

        public RelayCommand<MouseEventArgs> TabListMouseMoveCommand { get; }

        public RelayCommand<MouseEventArgs> TabListPreviewMouseLeftButtonDownCommand { get; }

        public RelayCommand<GiveFeedbackEventArgs> TabListGiveFeedbackCommand { get; }

        public RelayCommand<QueryContinueDragEventArgs> TabListQueryContinueDragCommand { get; }

        public RelayCommand<MouseEventArgs> TabListPreviewMouseDblClkCommand { get; }

        public RelayCommand<MouseEventArgs> TabListPreviewMouseLeftButtonUpCommand { get; }

        public RelayCommand<TabDefinitionModel> LaunchTabCommand { get; }

        private static FrameworkElement ItemOf(MouseEventArgs e)
        {
            var element = e?.OriginalSource as FrameworkElement;
            while (element != null && !(element.DataContext is TabDefinitionModel))
            {
                element = element.FindVisualParent<FrameworkElement>();
            }

            return element;
        }

        private void OnMouseDown(MouseEventArgs e)
        {
            var item = ItemOf(e);
            if (item != null && _dragDropManager?.CurrentDragSource == null)
            {
                _mouseDownCoord = e.GetPosition(item);
                _mouseDownItem = item;
            }
        }

        private void ClearPress()
        {
            _mouseDownCoord = null;
            _mouseDownItem = null;
        }

        private void OnMouseMove(MouseEventArgs e)
        {
            if (e == null || Mouse.LeftButton != MouseButtonState.Pressed || _mouseDownItem == null || _mouseDownCoord == null)
            {
                return;
            }

            var position = e.GetPosition(_mouseDownItem);
            if (Math.Abs(position.X - _mouseDownCoord.Value.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(position.Y - _mouseDownCoord.Value.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            var tab = _mouseDownItem.DataContext as TabDefinitionModel;
            var source = _mouseDownItem;
            ClearPress();
            if (tab == null)
            {
                return;
            }

            try
            {
                _currentDragObject = new SeDragObject(typeof(TabDefinitionModel), tab);
                var effects = DragDrop.DoDragDrop(source, _currentDragObject, DragDropEffects.Copy | DragDropEffects.Move);
                if (_currentDragObject != null && !_currentDragObject.IsCancelled && effects == DragDropEffects.None)
                {
                    Open(tab, LaunchContentSourceTriggerType.DRAG_AND_DROP, true);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                _currentDragObject = null;
            }
        }

        private void OnQueryContinueDrag(QueryContinueDragEventArgs e)
        {
            if (e != null && e.EscapePressed && _currentDragObject != null)
            {
                _currentDragObject.IsCancelled = true;
                e.Action = DragAction.Cancel;
                e.Handled = true;
            }
        }

        private void OnDoubleClick(MouseEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                Open(ItemOf(e)?.DataContext as TabDefinitionModel, LaunchContentSourceTriggerType.MOUSE_DOUBLE_CLICK, false);
            }
        }

        private void Open(TabDefinitionModel tab, LaunchContentSourceTriggerType trigger, bool forceNewWindow)
        {
            if (tab != null)
            {
                _workspaceManager.OpenTab(tab, trigger, null, forceNewWindow);
            }
        }
    }
}
