/*
 * Code-behind for the retrim tab. It hands the tab's view model to the sync playback bar, loads
 * and unloads RetrimTabViewModel instances and follows their cell collections as the DataContext
 * changes, and turns clicks on cells into cell selection through the navigation manager, keeping
 * keyboard focus on TabCells.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.ViewModel;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Unity;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// Interaction logic for RetrimTabView.xaml
    /// </summary>
    public partial class RetrimTabView : UserControl
    {
        /// <summary>
        /// Resolved from the Unity container once, when the view is constructed.
        /// </summary>
        private readonly INavigationManager _navigationManager = ViewModelLocator.Container.Resolve<INavigationManager>();

        #region Constructors
        /// <summary>
        /// Class Constructor
        /// </summary>
        public RetrimTabView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
            Loaded += RetrimTabView_Loaded;
        }

        private void RetrimTabView_Loaded(object sender, RoutedEventArgs e)
        {
            //Initialize Sync Playback Bar 
            var model = DataContext as TabViewModel;
            // A direct cast, so the playback bar's DataContext must already be a
            // SyncPlaybackBarViewModelBase when Loaded fires.
            var syncPlaybackBarViewModel = (SyncPlaybackBarViewModelBase)InvestigationPlaybackBar.DataContext;
            syncPlaybackBarViewModel.CurrentTabViewModel = model;
            syncPlaybackBarViewModel.Initialize(GetHashCode(), true);
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old model is unsubscribed and unloaded before the new one is hooked, so a
            // replaced model no longer moves focus; both load and unload run without being
            // awaited.
            var oldViewModel = e.OldValue as RetrimTabViewModel;
            if (oldViewModel != null)
            {
                ((INotifyCollectionChanged)oldViewModel.CellViewModels).CollectionChanged -= CellViewModelsChanged;
                TaskExtensions.RunAsync(oldViewModel.UnloadTabAsync());
            }

            var viewModel = e.NewValue as RetrimTabViewModel;
            if (viewModel != null)
            {
                ((INotifyCollectionChanged)viewModel.CellViewModels).CollectionChanged += CellViewModelsChanged;
                TaskExtensions.RunAsync(viewModel.LoadTabAsync());
            }
            Keyboard.Focus(TabCells);

            // Before Loaded, the Loaded handler gives the bar its tab model; after that, this
            // keeps the bar in step with DataContext swaps.
            if (IsLoaded && SyncPlaybackBarViewModel != null)
            {
                SyncPlaybackBarViewModel.CurrentTabViewModel = e.NewValue as TabViewModel;
            }
        }

        #endregion

        public void CellViewModelsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Focus is queued on the view's Dispatcher rather than set inside the collection
            // change notification.
            DispatcherWrapper.InvokeAsync(() => Keyboard.Focus(TabCells), Dispatcher);
        }

        private void TabCells_MouseClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Null when nothing hit-testable lies under the click.
            var hitTest = VisualTreeHelper.HitTest(TabCells, mouseButtonEventArgs.GetPosition(TabCells));
            if (hitTest == null)
            {
                return;
            }

            // Walks up from the hit visual, stopping at TabCells, to the first CellViewBase. If
            // there is none, or its DataContext is not a CellViewModelBase, the click is ignored.
            if (!((hitTest.VisualHit.FindAncestor<DependencyObject>(
                    parent => Equals(parent, TabCells),
                    child => child is CellViewBase) as CellViewBase)?.DataContext is CellViewModelBase cellViewModel))
            {
                return;
            }

            // The cell's definition index is what the navigation manager uses to pick the cell in
            // this tab.
            var idx = cellViewModel.CellDefinition.Index;

            var model = (TabViewModel)DataContext;
            _navigationManager.SelectCell(idx, model);

            Keyboard.Focus(TabCells);
        }

        private void TabCells_MouseDoubleClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // A double click only restores focus and selects nothing.
            Keyboard.Focus(TabCells);
        }

        public SyncPlaybackBarViewModelBase SyncPlaybackBarViewModel => InvestigationPlaybackBar.DataContext as SyncPlaybackBarViewModelBase;
    }
}
