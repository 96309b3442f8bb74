// Stand-in for gong-wpf-dragdrop's DragDrop attached properties: an element marked as drag source starts a WPF drag
// of what its drag handler puts in the DragInfo; an element marked as drop target asks its drop handler (or its
// DataContext, when that is an IDropTarget) about each DragOver and Drop, and shows the adorner it names. A drop goes
// on to the target's own Drop handlers (which run after the drop handler's work).
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DragDrop
    {
        /// <summary>The data format under which a drag of this library carries its data.</summary>
        public static readonly string DataFormat = "GongSolutions.Wpf.DragDrop";

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DragHandlerProperty = DependencyProperty.RegisterAttached(
            "DragHandler", typeof(DefaultDragHandler), typeof(DragDrop));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop));

        private static readonly DefaultDragHandler DefaultDragHandlerInstance = new DefaultDragHandler();
        private static readonly DefaultDropHandler DefaultDropHandlerInstance = new DefaultDropHandler();

        private static DragInfo _dragInfo;
        private static Point _dragStart;
        private static DropTargetAdorner _adorner;

        public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);

        public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);

        public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);

        public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);

        public static DefaultDragHandler GetDragHandler(UIElement target) => (DefaultDragHandler)target.GetValue(DragHandlerProperty);

        public static void SetDragHandler(UIElement target, DefaultDragHandler value) => target.SetValue(DragHandlerProperty, value);

        public static IDropTarget GetDropHandler(UIElement target) => (IDropTarget)target.GetValue(DropHandlerProperty);

        public static void SetDropHandler(UIElement target, IDropTarget value) => target.SetValue(DropHandlerProperty, value);

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseLeftButtonDown -= SourceMouseDown;
            element.PreviewMouseMove -= SourceMouseMove;
            element.PreviewMouseLeftButtonUp -= SourceMouseUp;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += SourceMouseDown;
                element.PreviewMouseMove += SourceMouseMove;
                element.PreviewMouseLeftButtonUp += SourceMouseUp;
            }
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.PreviewDragOver -= TargetDragOver;
            element.PreviewDragLeave -= TargetDragLeave;
            element.PreviewDrop -= TargetDrop;
            if ((bool)e.NewValue)
            {
                element.PreviewDragOver += TargetDragOver;
                element.PreviewDragLeave += TargetDragLeave;
                element.PreviewDrop += TargetDrop;
            }
        }

        private static void SourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            var source = (UIElement)sender;
            _dragStart = e.GetPosition(source);
            _dragInfo = new DragInfo(source, _dragStart);
        }

        /// <summary>A click that started no drag leaves no drag behind: a later drag from elsewhere is not taken for it.</summary>
        private static void SourceMouseUp(object sender, MouseButtonEventArgs e) => _dragInfo = null;

        /// <summary>Starts the drag once the mouse has moved past the system's drag distance with the button down.</summary>
        private static void SourceMouseMove(object sender, MouseEventArgs e)
        {
            var source = (UIElement)sender;
            var dragInfo = _dragInfo;
            if (dragInfo == null || dragInfo.VisualSource != source || e.LeftButton != MouseButtonState.Pressed)
                return;
            var moved = e.GetPosition(source) - _dragStart;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            var handler = GetDragHandler(source) ?? DefaultDragHandlerInstance;
            handler.StartDrag(dragInfo);
            if (dragInfo.Effects == DragDropEffects.None || dragInfo.Data == null)
            {
                _dragInfo = null;
                return;
            }
            var data = dragInfo.Data as IDataObject ?? new DataObject(DataFormat, dragInfo.Data);
            var result = System.Windows.DragDrop.DoDragDrop(source, data, dragInfo.Effects);
            if (result == DragDropEffects.None)
                handler.DragCancelled();
            _dragInfo = null;
        }

        private static IDropTarget DropHandlerOf(UIElement target) =>
            GetDropHandler(target) ?? ((target as FrameworkElement)?.DataContext as IDropTarget) ?? DefaultDropHandlerInstance;

        private static void TargetDragOver(object sender, DragEventArgs e)
        {
            var target = (UIElement)sender;
            var dropInfo = new DropInfo(sender, e, _dragInfo);
            DropHandlerOf(target).DragOver(dropInfo);
            ShowAdorner(target, dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private static void TargetDragLeave(object sender, DragEventArgs e)
        {
            RemoveAdorner();
            e.Handled = true;
        }

        private static void TargetDrop(object sender, DragEventArgs e)
        {
            var target = (UIElement)sender;
            var dropInfo = new DropInfo(sender, e, _dragInfo);
            RemoveAdorner();
            DropHandlerOf(target).DragOver(dropInfo);
            if (dropInfo.Effects != DragDropEffects.None)
            {
                DropHandlerOf(target).Drop(dropInfo);
                if (_dragInfo != null)
                    (GetDragHandler(_dragInfo.VisualSource) ?? DefaultDragHandlerInstance).Dropped(dropInfo);
            }
            e.Effects = dropInfo.Effects;
        }

        private static void ShowAdorner(UIElement target, IDropInfo dropInfo)
        {
            if (dropInfo.Effects == DragDropEffects.None || dropInfo.DropTargetAdorner == null)
            {
                RemoveAdorner();
                return;
            }
            if (_adorner == null || _adorner.GetType() != dropInfo.DropTargetAdorner || _adorner.AdornedElement != target)
            {
                RemoveAdorner();
                var created = (DropTargetAdorner)Activator.CreateInstance(dropInfo.DropTargetAdorner, target);
                AdornerLayer.GetAdornerLayer(created.AdornedElement)?.Add(created);
                _adorner = created;
            }
            _adorner.DropInfo = dropInfo;
            _adorner.InvalidateVisual();
        }

        private static void RemoveAdorner()
        {
            if (_adorner != null)
                AdornerLayer.GetAdornerLayer(_adorner.AdornedElement)?.Remove(_adorner);
            _adorner = null;
        }
    }
}
