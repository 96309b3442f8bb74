/*
 * Hosts a cell view that is picked by the DataContext's type, starting with the view for
 * EmptyCellViewModel, and replaces Content only when that type changes. On Loaded it hooks the
 * owning window's Closed event and the SelectedTabChanged event of the ICustomTabControl found
 * among its visual parents. Closing the window, changing the selected tab index, or unloading
 * while the DataContext is disconnected all call Cleanup. Cleanup unhooks those events, drops both
 * references and clears Content.
 */
using System;
using System.Windows;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Extensions;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Cell
{
    public partial class CellContainerView: ICleanup
    {
        private readonly CellViewProvider _cellViewProvider = new CellViewProvider();
        /// <summary>
        /// Tab index recorded when subscribing; a SelectedTabChanged that leaves the index
        /// unchanged does not clean up.
        /// </summary>
        private int _selectedTab;
        private Window _parentWindow;
        private ICustomTabControl _tabControl;

        public CellContainerView()
        {
            InitializeComponent();
            Content = _cellViewProvider.GetCellView(typeof(EmptyCellViewModel));
            DataContextChanged += CellContainerView_DataContextChanged;
            Loaded += CellContainerView_Loaded;
            Unloaded += CellContainerView_Unloaded;
        }

        private void CellContainerView_Unloaded(object sender, RoutedEventArgs e)
        {
            // DisconnectedSource is the WPF placeholder DataContext of a detached item container,
            // so only a detached view is cleaned up; an unload with a live DataContext keeps its
            // content and Loaded can resubscribe later.
            if (DataContext == System.Windows.Data.BindingOperations.DisconnectedSource)
            {
                Cleanup();
            }
        }

        /// <summary>
        /// After this Content is null; a later DataContextChanged still installs a view, because
        /// null?.GetType() never equals the new view's type.
        /// </summary>
        public void Cleanup()
        {
            UnsubscribeFromEvents();
            _parentWindow = null;
            _tabControl = null;
            Content = null;
        }

        private void CellContainerView_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first keeps Loaded firing more than once from stacking handlers on the
            // old window or tab control.
            UnsubscribeFromEvents();
            SubscribeToEvents();
        }

        private void TabControlTabChanged(object sender, RoutedEventArgs e)
        {
            if (_tabControl != null)
            {
                if (_selectedTab != _tabControl.SelectedIndex)
                {
                    _selectedTab = _tabControl.SelectedIndex;
                    // Cleanup also unsubscribes, so after a tab switch this view stops listening
                    // to tab and window events until Loaded fires again.
                    Cleanup();
                }
            }
        }

        private void parentWindow_Closed(object sender, EventArgs e)
        {
            Cleanup();
        }

        private void CellContainerView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null DataContext falls back to DefaultView rather than a type lookup.
            var newContent = DataContext == null ? _cellViewProvider.DefaultView : _cellViewProvider.GetCellView(DataContext.GetType());

            //// This needs to be set before the rebinding happens otherwise the bindings in the new view
            //// are created with an empty ParentDetail
            CellViewBase cvb = newContent as CellViewBase;
            CellViewModelBase cvmb = DataContext as CellViewModelBase;

            // ParentDetail is assigned only when both casts succeed and the view is loaded;
            // otherwise the view model keeps its previous ParentDetail.
            if (cvmb != null && cvb != null)           // if the application is closing then loaded will be false, due to collection being cleared.
            {
                if (cvb.IsLoaded)                      // so going to protect here.
                {
                    cvmb.ParentDetail = cvb;
                }
            }

            //// Only update the cell if the DataContext type has changed
            if (Content?.GetType() != newContent.GetType())
            {
                // Same type keeps the existing view instance and the freshly fetched one is
                // discarded.
                Content = newContent;
            }
        }

        private void SubscribeToEvents()
        {
            _parentWindow = Window.GetWindow(this);
            if (_parentWindow != null)
            {
                // Removing before adding leaves exactly one handler even when the same window is
                // subscribed twice.
                _parentWindow.Closed -= parentWindow_Closed;
                _parentWindow.Closed += parentWindow_Closed;
            }

            // Without a tab control only window close and a disconnected unload lead to cleanup.
            _tabControl = this.FindVisualParent<ICustomTabControl>();
            if (_tabControl != null)
            {
                _tabControl.SelectedTabChanged -= TabControlTabChanged;
                _tabControl.SelectedTabChanged += TabControlTabChanged;
                _selectedTab = _tabControl.SelectedIndex;
            }
        }

        private void UnsubscribeFromEvents()
        {
            // Works on the stored references, so it must run before SubscribeToEvents replaces
            // them or Cleanup nulls them.
            if (_parentWindow != null)
            {
                _parentWindow.Closed -= parentWindow_Closed;
            }

            if (_tabControl != null)
            {
                _tabControl.SelectedTabChanged -= TabControlTabChanged;
            }
        }
    }
}
