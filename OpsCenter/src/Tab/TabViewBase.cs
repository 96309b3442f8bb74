/*
 * Shared behaviour for tab views; derived classes supply the cells control, the header bar, two
 * header placeholders and the maximized-cell border. The view follows its DataContext:
 * cell-collection and property-change subscriptions move from the old TabViewModel to the new one,
 * and key bindings are attached to the new one. Clicking a cell selects it through the navigation
 * manager. Keyboard focus is kept on the cells control. The header bar moves between the fixed and
 * slide-down placeholders as full-screen tab mode toggles.
 */
namespace Dranetia.Phoenix.UI.Tab
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Windows;
    using Dranetia.Phoenix.DataTypes.CollabTab;
    using Dranetia.Phoenix.UI.Cell;
    using Dranetia.Phoenix.UI.Core.Commands;
    using Dranetia.Phoenix.UI.View;
    using Dranetia.Phoenix.UI.Tab.Navigation;
    using Dranetia.Phoenix.UI.ViewModel;
    using Unity;
    using System.Windows.Media;
    using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;

    public abstract class TabViewBase : TabTabItemViewBase
    {
        /// <summary>
        /// Resolved from the shared container when each view is constructed.
        /// </summary>
        private readonly INavigationManager _navigationManager = ViewModelLocator.Container.Resolve<INavigationManager>();

        protected abstract ItemsControl TabCells { get; }
        protected abstract FrameworkElement TabHeaderBar { get; }
        protected abstract FrameworkElement SlideDownHeaderPlaceholder { get; }

        protected abstract FrameworkElement FixedHeaderPlaceholder { get; }

        protected abstract Border MaximizedCellBorder { get; }



        public TabViewBase() : base()
        {
            DataContextChanged += TabView_DataContextChanged;
        }
        private bool IsExtendedKey(object sender, KeyEventArgs e)
        {
            // Reads the non-public IsExtendedKey property of KeyEventArgs through reflection and
            // casts the result to bool.
            return (bool)typeof(KeyEventArgs).InvokeMember("IsExtendedKey", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty, null, e, null);
        }
        protected void TabView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldVM = e.OldValue as TabViewModel;
            // Unhooking the previous view model stops it from calling back into this view after
            // the switch.
            if (oldVM != null)
            {
                ((System.Collections.Specialized.INotifyCollectionChanged)oldVM.CellViewModels).CollectionChanged -=
                    CellViewModelsChanged;
                oldVM.PropertyChanged -= ViewModel_PropertyChanged;
            }

            var newVM = e.NewValue as TabViewModel;
            if (newVM != null)
            {
                ((System.Collections.Specialized.INotifyCollectionChanged)newVM.CellViewModels).CollectionChanged +=
                    CellViewModelsChanged;
                KeyBindingCommandUtil.BindAll(newVM, this);
                newVM.PropertyChanged += ViewModel_PropertyChanged;
            }

            // This runs on every DataContext change, including a change to null or to something
            // that is not a TabViewModel.
            Keyboard.Focus(TabCells);
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CellMaximizedInfo matters here; it shows or hides the maximized cell inside
            // MaximizedCellBorder.
            if (string.Equals(e.PropertyName, "CellMaximizedInfo"))
            {                
                ShowHideMaximizedCell(TabCells, MaximizedCellBorder);
            }
        }

        public void CellViewModelsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // Focus only moves when this view's window is in the foreground, so a background
                // window does not take keyboard focus when its cells change; any exception is
                // logged at debug level and swallowed.
                if (!Win32.IsForegroundWindow(this.FindParent<Window>()))
                {
                    return;
                }
                DispatcherWrapper.InvokeAsync(
                    () => Keyboard.Focus(TabCells),
                    Dispatcher, DispatcherPriority.Normal, true);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        protected void TabCells_MouseClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            var hitTest = VisualTreeHelper.HitTest(TabCells, mouseButtonEventArgs.GetPosition(TabCells));
            if (hitTest == null)
                return;

            // Walks up from the hit element, stopping at TabCells, to the first CellViewBase; a
            // click outside every cell ends here.
            var cellView = hitTest.VisualHit
                .FindAncestor<DependencyObject>(parent => Equals(parent, TabCells),
                    child => child is CellViewBase) as CellViewBase;
            if (cellView == null)
                return;

            var cellViewModel = (CellViewModelBase)cellView.DataContext;

            Keyboard.Focus(TabCells);

            // Focus has already moved to the cells, so clicking an already selected cell only
            // refocuses.
            if (cellViewModel.IsSelected)
                return;

            var index = cellViewModel.CellDefinition.Index;
            var tabViewModel = (TabViewModel)DataContext;
            // Selection goes through the navigation manager, using the cell definition's index.
            _navigationManager.SelectCell(index, tabViewModel);
        }

        protected void TabCells_MouseDoubleClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            Keyboard.Focus(TabCells);
        }

        protected void TabView_OnCollabTabChanged(object sender, CollabTabChangedArgs e)
        {
            // This is an exact type check, so a DataContext whose type derives from TabViewModel
            // is ignored as well.
            if (DataContext == null || DataContext.GetType() != typeof(TabViewModel))
            {
                return;
            }

            ((TabViewModel)DataContext).ProcessSendCollabTabNotification();
        }

        public void IsFullScreenTabModePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Non-bool values are ignored; true moves the header into the slide-down placeholder
            // and false moves it into the fixed one.
            if (e.NewValue is bool)
            {
                if ((bool)e.NewValue)
                    MoveHeaderBarTo(SlideDownHeaderPlaceholder);
                else
                    MoveHeaderBarTo(FixedHeaderPlaceholder);
            }
        }

        private void MoveHeaderBarTo(FrameworkElement placeholder)
        {
            if (TabHeaderBar.Parent != placeholder)
            {
                var oldParent = TabHeaderBar.Parent;
                // An element can have only one parent, so the header is detached before being
                // added; if it already sits in the target placeholder, nothing happens.
                if (oldParent != null)
                    oldParent.RemoveChild(TabHeaderBar);
                placeholder.AddChild(TabHeaderBar);
            }
        }
    }
}
