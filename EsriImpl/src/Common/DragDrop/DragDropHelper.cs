using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace EsriImpl.Common.DragDrop
{
    /// <summary>
    /// Drags cameras from a map to the host's cells: the drag starts once the left button has moved far enough,
    /// carries the cameras added to it, and a drop that no target takes hands them to the command as launch contents.
    /// </summary>
    public class DragDropHelper
    {
        public const string DataFormat = "VxMapsCameras";

        private readonly List<string> _cameraIds = new List<string>();
        private Point? _startPoint;
        private bool _isDragging;

        public void LeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(sender as IInputElement);
        }

        public bool NeedToSetupForDragging(object sender, MouseEventArgs e)
        {
            if (_isDragging || e.LeftButton != MouseButtonState.Pressed)
            {
                return false;
            }

            if (_startPoint == null)
            {
                return true;
            }

            var moved = e.GetPosition(sender as IInputElement) - _startPoint.Value;
            return System.Math.Abs(moved.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                   System.Math.Abs(moved.Y) >= SystemParameters.MinimumVerticalDragDistance;
        }

        public void AddCameraToDrag(string resourceId)
        {
            if (!_cameraIds.Contains(resourceId))
            {
                _cameraIds.Add(resourceId);
            }
        }

        public bool StartDragging(object sender, MouseEventArgs e)
        {
            _isDragging = _cameraIds.Any();
            return _isDragging;
        }

        public DataObject GetDragData()
        {
            return new DataObject(DataFormat, CreateLaunchContents());
        }

        /// <summary>
        /// A drop that no target took (None) runs the command with the cameras, so the host launches them, as the other
        /// plug-ins do; a target that took them (a client cell, which launches them, or a map, which launches nothing)
        /// and a drag cancelled with Escape (which holds no cameras any more) only reset the drag.
        /// </summary>
        public void EndDragging(DragDropEffects result, ICommand command)
        {
            var contents = CreateLaunchContents();
            AbortDrag();
            if (result == DragDropEffects.None && contents.Any() && command != null && command.CanExecute(contents))
            {
                command.Execute(contents);
            }
        }

        public void AbortDrag()
        {
            _cameraIds.Clear();
            _startPoint = null;
            _isDragging = false;
        }

        public void DragEnter(object sender, DragEventArgs e) => SetEffects(e);

        public void DragOver(object sender, DragEventArgs e) => SetEffects(e);

        public void DragLeave(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// Dropping cameras on a map takes them and launches nothing.
        /// </summary>
        public void DestDragDrop(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Move;
            e.Handled = true;
        }

        public void GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = true;
            e.Handled = true;
        }

        public void QueryContinue(object sender, QueryContinueDragEventArgs e)
        {
            if (e.EscapePressed)
            {
                _cameraIds.Clear();
                e.Action = DragAction.Cancel;
                e.Handled = true;
            }
        }

        private List<LaunchContent> CreateLaunchContents()
        {
            return _cameraIds.Select(id => new LaunchDataSource { DataSourceId = id, IsPlaying = true }).ToList<LaunchContent>();
        }

        private static void SetEffects(DragEventArgs e)
        {
            e.Effects = e.Data.GetDataPresent(DataFormat) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }
    }
}
