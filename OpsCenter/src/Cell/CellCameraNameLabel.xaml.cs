using System;
using System.Windows;
using System.Windows.Media;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Util;
using JetBrains.Annotations;

namespace Dranetia.Phoenix.UI.Cell
{
    public partial class CellCameraNameLabel: IBindingWatcherCallback, ITooltip
    {
        // Key used to control instance of keyboard tooltip
        // Each CellCameraNameLabel is responsible for controlling itself in the context of the tooltip manager using this key.
        public static readonly string KEYBOARD_NAV_OPENED_TOOLTIP_INSTANCE_KEY = Guid.NewGuid().ToString();
        /// <summary>
        /// Per-instance id, not referenced anywhere in this class.
        /// </summary>
        private readonly string _debugId = Guid.NewGuid().ToString();
        /// <summary>
        /// Resolved once per type when the class is first used, so the container must be configured
        /// before any label is created.
        /// </summary>
        private static readonly IHoverContentPanelViewModelFactory _hoverContentPanelViewModelFactory = ServiceLocator.Current.GetInstance<IUnityContainer>().Resolve<IHoverContentPanelViewModelFactory>();
        private readonly ITooltipManager _tooltipManager  = ServiceLocator.Current.GetInstance<IUnityContainer>().Resolve<ITooltipManager>();
        
        #region DependencyProperties
        public static readonly DependencyProperty DataSourceNameProperty = DependencyProperty.Register(
                                                            "DataSourceName",
                                                            typeof(string),
                                                            typeof(CellCameraNameLabel),
                                                            new FrameworkPropertyMetadata(OnDataSourceNameChanged));

        #endregion

        public CellCameraNameLabel()
        {
            InitializeComponent();
            Loaded += CellCameraNameLabel_Loaded;
            Unloaded += CellCameraNameLabel_Unloaded;
            SizeChanged += CellCameraNameLabel_SizeChanged;
            IsVisibleChanged += CellCameraNameLabel_IsVisibleChanged;

            hoverContentPanel.HoverContentIsVisibleChanged += hoverContentPanel_HoverContentIsVisibleChanged;

            // Starts hidden and empty until loaded with a name, so an unmeasured label never
            // shows.
            ClearAndHideLabel();
        }

        private void ClearAndHideLabel()
        {
            hoverContentPanel.Visibility = Visibility.Collapsed;
            dataSourceNameTextBlock.Text = string.Empty;
        }

        private void CellCameraNameLabel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding clears the text, so becoming visible re-runs placement to trim and show it
            // again.
            if (!IsVisible)
            {
                ClearAndHideLabel();
            }
            else
            {
                HandleChildrenPlacement(true);
            }
        }

        private void CellCameraNameLabel_Loaded(object sender, RoutedEventArgs e)
        {
            HandleChildrenPlacement(true);
        }

        private void CellCameraNameLabel_Unloaded(object sender, RoutedEventArgs e)
        {
            ClearAndHideLabel();
            CloseTooltip();
        }

        private void CellCameraNameLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizing re-trims the name but passes false, so it never makes a hidden panel
            // visible.
            HandleChildrenPlacement(false);
        }

        private void hoverContentPanel_HoverContentIsVisibleChanged(object sender, EventArgs e)
        {
            if (hoverContentPanel.IsHoverContentVisible && ViewModel != null && ViewModel.DataSource != null)
            {
                // The info view is created lazily on first hover and reused while the panel stays
                // open.
                if (DataSourceInfoView == null)
                {
                    DataSourceInfoView = new DataSourceInfoView();
                    DataSourceInfoView.DataContext = _hoverContentPanelViewModelFactory.NewDataSourceInfoViewModel(ViewModel.DataSource, true, true);
                }

                DataSourceInfoViewModel.IsOpen = true;
            }
            else
            {
                if (DataSourceInfoViewModel != null)
                {
                    // Kept so Cleanup runs after the view is detached, leaving no view bound to a
                    // cleaned-up view model.
                    DataSourceInfoViewModel oldViewModel = DataSourceInfoViewModel;

                    DataSourceInfoView.DataContext = null;
                    DataSourceInfoView.ViewModel = null;
                    DataSourceInfoView = null;

                    oldViewModel.Cleanup();
                }
                // Runs on every close path so the global tooltip manager never keeps a closed
                // label as current.
                ClearTooltipInTooltipManager();
            }
        }

        #region Properties
        private VideoCellViewModelBase ViewModel
        {
            get { return DataContext as VideoCellViewModelBase; }
        }
        #endregion Properties

        private void HandleChildrenPlacement(bool setVisible)
        {
            // ActualWidth is meaningless before load, so the label is kept hidden instead of
            // trimmed.
            if (!IsLoaded)
            {
                ClearAndHideLabel();
            }
            else
            {
                // A null name leaves earlier text and visibility untouched.
                if (DataSourceName != null)
                {
                    //// hoverContentPanel is docked right. The dataSourceNameTextBlock should take up the entire width except that set aside for the other elements in this composite control.

                    double textBlockWidth = ActualWidth - reducedQualityIcon.ActualWidthWithMargins()
                        - downgradedQualityIcon.ActualWidthWithMargins() - remoteCameraIcon.ActualWidthWithMargins();

                    // Width left for the name is the label width minus each icon with its margins;
                    // the name is trimmed in the middle to fit it.
                    FormattedText formattedText = ViewExtensions.CenterTrimText(dataSourceNameTextBlock, DataSourceName, textBlockWidth);

                    //// The dataSourceNameTextBlock may not require the entire width
                    dataSourceNameTextBlock.Width = formattedText.Width + 2;

                    // Only shown when not already visible, so repeated placement passes do not
                    // reset visibility.
                    if (setVisible && !hoverContentPanel.IsVisible)
                    {
                        hoverContentPanel.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        #region event handling callbacks

        private static void OnDataSourceNameChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            ((CellCameraNameLabel)source).HandleChildrenPlacement(true);
        }

        #endregion event handling callbacks

        #region Properties
        public string DataSourceName
        {
            get { return (string)GetValue(DataSourceNameProperty); }
            set { SetValue(DataSourceNameProperty, value); }
        }

        private DataSourceInfoView DataSourceInfoView
        {
            get { return hoverContentPanel.HoverContent as DataSourceInfoView; }
            set { hoverContentPanel.HoverContent = value; }
        }

        [CanBeNull]
        private DataSourceInfoViewModel DataSourceInfoViewModel
        {
            get
            {
                if (DataSourceInfoView != null)
                {
                    return DataSourceInfoView.DataContext as DataSourceInfoViewModel;
                }

                return null;
            }
        }
        #endregion Properties



        /// <summary>
        /// Method is used by the BindingWatcher.cs and is called when watcher DependencyProperty has changed.
        /// </summary>
        /// <remarks>
        /// Need to do the following:
        ///     1. Show tooltip window when IsudUseKeyboardNavigationMenu is true and the hoverContentPanel is not showing
        ///     2. Hide tooltip window when IsudUseKeyboardNavigationMenu is false.
        ///     3. Hide tooltip when not current visible tooltip.
        /// </remarks>
        /// <param name="sender">The BindingWatcher.</param>
        /// <param name="e">The event args.</param>
        public void BindingToWatchChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Non-bool values from the watched binding are ignored.
            if (e.NewValue is bool)
            {
                if ((bool)e.NewValue)
                {
                    if (!hoverContentPanel.IsHoverContentVisible)
                    {
                        // Force any open tooltips to close
                        _tooltipManager.CloseTooltip(KEYBOARD_NAV_OPENED_TOOLTIP_INSTANCE_KEY);

                        // Open the tooltip for this CellCameraNameLabel instance
                        hoverContentPanel.IsHoverContentVisible = true; // shows the tooltip window via the hoverContentPanel_HoverContentIsVisibleChanged method
                        _tooltipManager.SetTooltip(KEYBOARD_NAV_OPENED_TOOLTIP_INSTANCE_KEY, this);
                    }  
                    else
                    {
                        // A true value while hover content is already showing toggles it closed
                        // rather than opening again.
                        CloseTooltip();
                    }
                }
                else
                {
                    CloseTooltip();
                }
            }
        }

        /// <summary>
        /// Allows us to override the behavior of the BindingWattcher.cs behavior class by closing the tooltip 
        /// even if the hover content is not visible.  (This may happen if the mouse has moved off the control, but the 
        /// control was tabbed on and off to make the tool tip show).  If the content is closed, we now return false to allows
        /// the binding watcher to do the fall back behavior.  This behavior clears all open tooltips since there is only one
        /// single tool tip manager for the entire application.
        /// </summary>
        /// <returns>true - did close the content, false - did not close the content.</returns>
        public bool CloseTooltip()
        {
            bool handled = false;
            if (hoverContentPanel.IsHoverContentVisible)
            {
                hoverContentPanel.IsHoverContentVisible = false; // hides the tooltip window via the hoverContentPanel_HoverContentIsVisibleChanged method
                handled = true;
            }

            ClearTooltipInTooltipManager();

            return handled;
        }

        /// <summary>
        /// Clears the tooltip window from the global ITooltipManager if this CellCameraNameLabel instance is the current visible tooltip.
        /// </summary>
        private void ClearTooltipInTooltipManager()
        {
            // Compared by reference so one label never clears another label's registration under
            // the shared key.
            if (_tooltipManager.GetTooltip(KEYBOARD_NAV_OPENED_TOOLTIP_INSTANCE_KEY) == this) // only clear if current and visible
            {
                _tooltipManager.ClearTooltip(KEYBOARD_NAV_OPENED_TOOLTIP_INSTANCE_KEY);
            }
        }
    }
}
