using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// The base of the playback scrubber views: holds the view model, tells the view when it or one of its
    /// properties changes, and declares the drawing and input steps that a scrubber view fills in.
    /// It takes the template's parts, converts between times and pixels (the visible width shows ScopeInMinutes of the
    /// range StartRange..EndRange, pixel 0 of scrubWrapper is StartRange) and keeps the knob at the view model's position.
    /// </summary>
    public class PlaybackScrubberBase : UserControl
    {
        private INotifyPropertyChanged _viewModel;

        // The template's parts (Resources/PlaybackScrubberV2Theme.xaml).
        internal Grid scrubWrapper;
        internal ScrollViewer scroller;
        internal FrameworkElement knob;
        internal Rectangle startCap;
        internal FrameworkElement liveArea;
        internal Canvas clipsCanvas;
        internal Canvas audioClipsCanvas;
        internal Canvas bookmarksExpandedCanvas;
        internal Canvas bookmarksCollapsedCanvas;

        protected ZoomHelper _zoomHelper;
        protected RulerDragHelper _dragHelper;
        protected FrameworkElement _clickableElement;
        protected DateTime _lastUpdateCanvasWidthEndRange;

        public PlaybackScrubberBase()
        {
            DataContextChanged += (s, e) => ViewModel = e.NewValue as INotifyPropertyChanged;
            MouseLeftButtonUp += (s, e) => PlaybackScrubberV2_MouseLeftButtonUp(s, e);
            PreviewMouseRightButtonDown += (s, e) => PlaybackScrubberV2_PreviewMouseRightButtonDown(s, e);
            SizeChanged += (s, e) => UpdateCanvasWidth();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            scrubWrapper = (Grid)GetTemplateChild(nameof(scrubWrapper));
            scroller = (ScrollViewer)GetTemplateChild(nameof(scroller));
            knob = (FrameworkElement)GetTemplateChild(nameof(knob));
            startCap = (Rectangle)GetTemplateChild(nameof(startCap));
            liveArea = (FrameworkElement)GetTemplateChild(nameof(liveArea));
            clipsCanvas = (Canvas)GetTemplateChild(nameof(clipsCanvas));
            audioClipsCanvas = (Canvas)GetTemplateChild(nameof(audioClipsCanvas));
            bookmarksExpandedCanvas = (Canvas)GetTemplateChild(nameof(bookmarksExpandedCanvas));
            bookmarksCollapsedCanvas = (Canvas)GetTemplateChild(nameof(bookmarksCollapsedCanvas));
            if (scroller == null || scrubWrapper == null)
            {
                return;
            }

            scroller.ScrollChanged += scroller_ScrollChanged;
            scroller.MouseLeave += scroller_MouseLeave;
            if (scrubWrapper.ContextMenu != null)
            {
                scrubWrapper.ContextMenu.Opened += (s, e) => SetContextMenuOpen(true, s, e);
                scrubWrapper.ContextMenu.Closed += (s, e) => SetContextMenuOpen(false, s, e);
            }

            Initialize();
            UpdateCanvasWidth();
        }

        private PlaybackScrubberV2ViewModel RangeViewModel => _viewModel as PlaybackScrubberV2ViewModel;

        /// <summary>The width of the visible part of the scrubber.</summary>
        protected double ViewPortWidth => scroller != null && scroller.ViewportWidth > 0 ? scroller.ViewportWidth : ActualWidth;

        /// <summary>Ticks shown by one pixel: the scope spread over the visible width.</summary>
        protected double TicksPerPixel =>
            TimeSpan.FromMinutes(RangeViewModel?.ScopeInMinutes ?? 60).Ticks / Math.Max(ViewPortWidth, 1);

        public double DateTimeToPixel(DateTime time) => (time.Ticks - (RangeViewModel?.StartRange.Ticks ?? 0)) / TicksPerPixel;

        public DateTime PixelToDateTime(double pixel) =>
            new DateTime((RangeViewModel?.StartRange.Ticks ?? 0) + Convert.ToInt64(pixel * TicksPerPixel), DateTimeKind.Utc);

        protected double GetKnobRadius() => knob == null ? 0 : (double.IsNaN(knob.Width) ? knob.ActualWidth : knob.Width) / 2;

        /// <summary>Where the knob's centre sits from the left of the view while playing back, and at live.</summary>
        protected double KnobPlaybackOffset => ViewPortWidth / 2;

        protected double KnobLiveOffset => ViewPortWidth - (liveArea?.MinWidth ?? 0);

        /// <summary>Sizes the content for the range and redraws what it holds.</summary>
        protected void UpdateCanvasWidth()
        {
            if (scrubWrapper == null || RangeViewModel == null || !RangeViewModel.IsValidRange())
            {
                return;
            }

            scrubWrapper.Width = Math.Max(CalculateKnobCanvasWidth(), 0);
            _lastUpdateCanvasWidthEndRange = RangeViewModel.LiveTime;
            UpdateKnob();
            DrawAdditionalObjects();
        }

        /// <summary>Scrolls so that the position sits under the knob, unless the user is dragging.</summary>
        private void UpdateKnob()
        {
            var vm = RangeViewModel;
            if (vm == null || scroller == null || vm.IsDragging)
            {
                return;
            }

            var offset = vm.IsLive ? KnobLiveOffset : KnobPlaybackOffset;
            _dragHelper?.Scroll(DateTimeToPixel(vm.Position) - offset + (startCap?.Width ?? 0));
            _dragHelper?.UpdateKnobLeft(offset - GetKnobRadius(), 0);
        }

        protected internal INotifyPropertyChanged ViewModel
        {
            get => _viewModel;
            set
            {
                if (ReferenceEquals(_viewModel, value))
                {
                    return;
                }

                if (_viewModel != null)
                {
                    _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
                }

                _viewModel = value;
                if (_viewModel != null)
                {
                    _viewModel.PropertyChanged += OnViewModelPropertyChanged;
                }

                if (_viewModel != null)
                {
                    ViewModelChanged();
                    UpdateCanvasWidth();
                }
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e) => Dispatcher.Invoke(() =>
        {
            switch (e.PropertyName)
            {
                case nameof(PlaybackScrubberV2ViewModel.StartRange):
                case nameof(PlaybackScrubberV2ViewModel.EndRange):
                case nameof(PlaybackScrubberV2ViewModel.ScopeInMinutes):
                    UpdateCanvasWidth();
                    break;
                case nameof(PlaybackScrubberV2ViewModel.Position):
                case nameof(PlaybackScrubberV2ViewModel.IsLive):
                    UpdateKnob();
                    break;
            }

            ViewModelPropertyChanged(e.PropertyName);
        });

        protected virtual void Initialize()
        {
        }

        protected virtual void ViewModelChanged()
        {
        }

        protected virtual void ViewModelPropertyChanged(string propertyName)
        {
        }

        protected virtual double CalculateKnobCanvasWidth() => ActualWidth;

        protected virtual void DrawAdditionalObjects()
        {
        }

        public virtual void PushSeekPosition()
        {
        }

        protected virtual void BookmarkContextMenu_Opened(object sender, RoutedEventArgs e)
        {
        }

        protected virtual void PlaybackScrubberV2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>Keeps the time under a right click: the context menu's bookmark and quick exports take it.</summary>
        protected virtual void PlaybackScrubberV2_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_viewModel is IPlaybackScrubberViewModel viewModel && scrubWrapper != null)
            {
                viewModel.TimeOnMouseRightClickPosition = PixelToDateTime(e.GetPosition(scrubWrapper).X);
            }
        }

        /// <summary>While the context menu is open the cell keeps its hover controls (and this scrubber) shown.</summary>
        private void SetContextMenuOpen(bool isOpen, object sender, RoutedEventArgs e)
        {
            if (_viewModel is IPlaybackScrubberViewModel viewModel)
            {
                viewModel.IsScrubberContextMenuOpen = isOpen;
            }

            if (isOpen)
            {
                BookmarkContextMenu_Opened(sender, e);
            }
        }

        protected virtual void scroller_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        protected virtual void scroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }
    }
}
