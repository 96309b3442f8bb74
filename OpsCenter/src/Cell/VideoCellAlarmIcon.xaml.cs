using System.Windows;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Ioc;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Interaction logic for VideoCellAlarmIcon.xaml
    /// </summary>
    public partial class VideoCellAlarmIcon
    {
        private Storyboard _expandIconStoryboard;
        private Storyboard _collapseIconStoryboard;
        private Storyboard _expandThenCollapseIconStoryboard;

        public static readonly DependencyProperty IsExpandedProperty =
                DependencyProperty.Register("IsExpanded", typeof(bool), typeof(VideoCellAlarmIcon), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Creates a new instance of the <see cref="VideoCellAlarmIcon" /> class.
        /// </summary>
        public VideoCellAlarmIcon()
        {
            InitializeComponent();
            DataContextChanged += VideoCellAlarmIcon_DataContextChanged;
            Loaded += VideoCellAlarmIcon_Loaded;
        }

        void VideoCellAlarmIcon_Loaded(object sender, RoutedEventArgs e)
        {
            HandleKeepExpanded();
        }

        void VideoCellAlarmIcon_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            HandleKeepExpanded();
        }

        /// <summary>
        /// Gets/sets if the icon is expanded
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// The expand then collapse storyboard
        /// </summary>
        private Storyboard ExpandThenCollapseIconStoryboard
        {
            get
            {
                // Looked up once on first use and cached; FindResource throws if the key is not
                // found.
                if (_expandThenCollapseIconStoryboard == null)
                {
                    _expandThenCollapseIconStoryboard = FindResource("ExpandThenCollapseIconStoryboard") as Storyboard;
                }
                return _expandThenCollapseIconStoryboard;
            }
        }

        /// <summary>
        /// Null when the data context is not a CellAlarmModel.
        /// </summary>
        public Alerts.IAlert Alert
        {
            get
            {
                var model = DataContext as Cell.Alarms.CellAlarmModel;
                if (model != null)
                    return model.Alert;
                return null;
            }
        }

        /// <summary>
        /// Returns true when the situation settings pin the icon open, forcing it expanded; callers
        /// then skip their own expand or collapse.
        /// </summary>
        private bool HandleKeepExpanded()
        {
            if (KeepExpanded)
            {
                if (!IsExpanded)
                    IsExpanded = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Read live from the current data context, so it is rechecked on load and on each data
        /// context change.
        /// </summary>
        public bool KeepExpanded
        {
            get
            {
                return (Alert != null && Alert.SituationTypeSettings != null && Alert.SituationTypeSettings.KeepAlarmIconExpanded);
            }
        }

        /// <summary>
        /// Expand the icon
        /// </summary>
        public void ExpandIcon()
        {
            // A pinned icon stays expanded whatever is requested.
            if (HandleKeepExpanded())
                return;
            if (!IsExpanded)
            {
                IsExpanded = true;
            }
        }

        /// <summary>
        /// Collapse the icon
        /// </summary>
        public void CollapseIcon()
        {
            if (HandleKeepExpanded())
                return;
            if (IsExpanded)
            {
                IsExpanded = false;
            }
        }

        /// <summary>
        /// Call when a new alarm gets added to the list.
        /// This will cause a big flash and the icon will expand and then collapse again.
        /// </summary>
        public void NewAlarmAdded()
        {
            if (HandleKeepExpanded())
                return;
            // The storyboard is only started once loaded; an alarm added before that shows no
            // flash.
            if (IsLoaded)
            {
                ExpandThenCollapseIconStoryboard.Begin();
            }
        }
    }
}
