using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.PerMonitorDpi;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Interaction logic for AlertsBannerWindow.xaml
    /// </summary>
    public partial class AlertsBannerWindow : System.Windows.Window
    {
        #region private member variables
        /// <summary>
        /// A height at or below this counts as not laid out yet, so the first content size is
        /// applied without moving the window.
        /// </summary>
        private const double NON_INITIALIZED_HEIGHT = 2;
        private const double ALERTS_WIDTH = 490;  //'magic' banner numbers - no end of control over the Window size after content is added, leads to odd behavior.
        /// <summary>
        /// True while the bottom edge is held fixed and growth goes upward. Cleared when growing
        /// upward would cross the top of the working area.
        /// </summary>
        private bool _bottomAnchored = true;

        #endregion

        #region constructors
        public AlertsBannerWindow(AlertsViewMode viewMode)
        {
            //DPI fix required for non-MFC dialogs. Ignore the warning because
            //we want to create the DPI behavior; but, we don't need a reference to it.
            // ReSharper disable once ObjectCreationAsStatement
            new PerMonitorDpiBehavior(this);
            AllowClose = false;

            SourceInitialized += delegate(object sender, System.EventArgs e)
            {
                (sender as Window).SetWindowOptions(false, false);
            };

            this.SizeChanged += AlertsBannerWindow_SizeChanged;

            InitializeComponent();

            alertsView.ViewMode = viewMode;

            alertsView.SizeChanged += alertsView_SizeChanged;

            alertsView.MouseLeftButtonDown += delegate
            {
                DragMove();

                // After a drag, growth goes upward again from the new position.
                _bottomAnchored = true;
            };

            this.Loaded += delegate
            {
                //set binding for visibility, that way we don't have to deal with SHOWING on new events, just adjust size and it will show
                MultiBinding visibilityBinding = new MultiBinding { Converter = FindResource("AlertCountToBannerWindowVisibility") as IMultiValueConverter };
                visibilityBinding.Bindings.Add(new Binding("ExpandedItemsView.Count"));
                visibilityBinding.Bindings.Add(new Binding("ExpandedItemsView"));
                visibilityBinding.NotifyOnSourceUpdated = true;
                this.SetBinding(VisibilityProperty, visibilityBinding);
                AdjustSize();
            };
            
        }

        private void AlertsBannerWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ActualHeight > NON_INITIALIZED_HEIGHT && ActualWidth > 0)
            {
                //this forces the window onto the active screen when first shown
                new MoveWindowHelper(this, false).EnsureWindowOnWorkspace(false);
                // Unhooks itself so the on-screen check runs only once, and later size changes do
                // not pull the window back.
                SizeChanged -= AlertsBannerWindow_SizeChanged;
            }
            
        }

        #endregion

        #region properties
        /// <summary>
        /// Allows us to prevent the dialog from closing
        /// </summary>
        public bool AllowClose { get; set; }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Close attempts are cancelled unless AllowClose is set.
            if (!AllowClose)
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        #endregion

        #region events
        private void alertsView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var scaleRatio = MonitorDpi.GetScaleRatioForWindow(this);
            // Content height scaled by the monitor ratio, e.g. 200 at a ratio of 1.5 gives 300.
            var newHeight = e.NewSize.Height * scaleRatio;
            if (Height <= NON_INITIALIZED_HEIGHT)
            {
                Height = newHeight;//nothing to calc, so set it and get out fast
                return;
            }

            //perform calcs based on window size and current screen
            var screen = this.GetScreen();
            // Positive when content grew. Example: Top 500, Height 300, new height 400 gives
            // change 100, Top becomes 400, and the bottom stays at 800.
            var change = newHeight - Height;
            if (change > 0)
            {
                // the new size is bigger
                if (Top - change < screen.WorkingArea.Top)
                {
                    //if we just change the bottom, we'll go off screen, so instead we don't move the top or center, we just let bottom fall       
                    Height = newHeight;
                    _bottomAnchored = false;
                }
                else
                {
                    //there's room up above so lets just move the top up              
                    Top = Top - change;
                    Height = newHeight;
                    _bottomAnchored = true;
                }
            }
            else
            {
                if (_bottomAnchored)
                {
                    //move top up to maintain bottom
                    var bottom = Top + Height;
                    Height = newHeight;
                    // Example: Top 400, Height 400 shrinking to 300 keeps bottom 800, so Top
                    // becomes 500.
                    Top = bottom - newHeight;
                }
                else
                {
                    // We're not bottom aligned - no special moves needed if we are shrinking.
                    Height = newHeight;
                }

                // After any shrink, the next growth tries upward first again.
                _bottomAnchored = true;
            }
        }

        #endregion

        #region private methods

        void AdjustSize()
        {
            //set to fixed width, and let content flow, by default Window size is static
            double scalewidth = MonitorDpi.GetScaleRatioForWindow(this) * ALERTS_WIDTH;
            // Width is fixed at ALERTS_WIDTH scaled for the monitor, e.g. 490 × 1.25 = 612.5. The
            // current height is kept.
            CommonGlobalWindowManager.MoveAndResizeWindow(this, null, null, scalewidth, ActualHeight);            
        }

        #endregion
    }
}
