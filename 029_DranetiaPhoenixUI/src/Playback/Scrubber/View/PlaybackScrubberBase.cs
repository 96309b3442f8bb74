using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// The base of the playback scrubber views: holds the view model, tells the view when it or one of its
    /// properties changes, and declares the drawing and input steps that a scrubber view fills in.
    /// </summary>
    public class PlaybackScrubberBase : UserControl
    {
        private INotifyPropertyChanged _viewModel;

        protected INotifyPropertyChanged ViewModel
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

                ViewModelChanged();
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e) => ViewModelPropertyChanged(e.PropertyName);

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

        protected virtual void scroller_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        protected virtual void scroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }
    }
}
