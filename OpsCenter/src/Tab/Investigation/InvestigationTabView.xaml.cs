using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// The view of an investigation tab: the investigation header bar, the cells and the investigation
    /// playback bar. Bookmarks inside it edit through its InvestigationTabViewModel.
    /// </summary>
    public partial class InvestigationTabView : TabViewBase
    {
        public InvestigationTabView()
        {
            InitializeComponent();
            Loaded += InvestigationTabView_Loaded;
            DataContextChanged += InvestigationTabView_DataContextChanged;
        }

        /// <summary>Links the investigation playback bar to this tab once the view has loaded, as the retrim tab does.</summary>
        private void InvestigationTabView_Loaded(object sender, RoutedEventArgs e)
        {
            if (investigationPlaybackBar.DataContext is SyncPlaybackBarViewModelBase playbackBarViewModel && playbackBarViewModel.SyncPlaybackManager == null)
            {
                playbackBarViewModel.CurrentTabViewModel = DataContext as TabViewModel;
                playbackBarViewModel.Initialize(GetHashCode());
            }
        }

        /// <summary>A tab host that reuses this view for another tab moves the playback bar to that tab.</summary>
        private void InvestigationTabView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsLoaded && investigationPlaybackBar.DataContext is SyncPlaybackBarViewModelBase playbackBarViewModel)
            {
                playbackBarViewModel.CurrentTabViewModel = e.NewValue as TabViewModel;
            }
        }

        protected override ItemsControl TabCells
        {
            get { return tabCells; }
        }

        protected override FrameworkElement TabHeaderBar
        {
            get { return tabHeaderBar; }
        }

        protected override FrameworkElement SlideDownHeaderPlaceholder
        {
            get { return slideDownHeaderPanel.slideDownHeaderPlaceholder; }
        }

        protected override FrameworkElement FixedHeaderPlaceholder
        {
            get { return fixedHeaderPlaceholder; }
        }

        protected override Border MaximizedCellBorder
        {
            get { return maximizedCellBorder; }
        }
    }
}
