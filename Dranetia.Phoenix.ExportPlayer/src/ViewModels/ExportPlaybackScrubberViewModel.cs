using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.ExportPlayer.DataTypes;

namespace Dranetia.Phoenix.ExportPlayer.ViewModels
{
    /// <summary>
    /// The time line under the cells: the span of the loaded clips, the playback position and the user's drags
    /// and clicks on it. A position the user sets while dragging goes to <see cref="DragPositionObservable"/>,
    /// otherwise to <see cref="SeekToPositionObservable"/>.
    /// </summary>
    public class ExportPlaybackScrubberViewModel : CommonViewModelBase
    {
        private readonly IDispatcher _dispatcher;
        private readonly Subject<DateTime> _dragPosition = new Subject<DateTime>();
        private readonly Subject<DateTime> _seekToPosition = new Subject<DateTime>();
        private DateTime _clipStart;
        private DateTime _clipEnd;
        private DateTime _position;
        private double _speed;
        private bool _isDragging;

        public ExportPlaybackScrubberViewModel(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
            PropertyChangedObservable = Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                h => PropertyChanged += h, h => PropertyChanged -= h).Select(pattern => pattern.EventArgs);
        }

        public IObservable<PropertyChangedEventArgs> PropertyChangedObservable { get; }

        public IObservable<DateTime> DragPositionObservable => _dragPosition;

        public IObservable<DateTime> SeekToPositionObservable => _seekToPosition;

        /// <summary>The clips drawn on the time line.</summary>
        public ObservableCollection<ExportClipFileInfo> Clips { get; } = new ObservableCollection<ExportClipFileInfo>();

        public DateTime ClipStart
        {
            get => _clipStart;
            set { if (Set(ref _clipStart, value)) NotifyPropertyChanged(nameof(LengthSeconds)); }
        }

        public DateTime ClipEnd
        {
            get => _clipEnd;
            set { if (Set(ref _clipEnd, value)) NotifyPropertyChanged(nameof(LengthSeconds)); }
        }

        public DateTime Position
        {
            get => _position;
            set { if (Set(ref _position, value)) NotifyPropertyChanged(nameof(PositionSeconds)); }
        }

        public double Speed
        {
            get => _speed;
            set => Set(ref _speed, value);
        }

        public bool IsDragging
        {
            get => _isDragging;
            set => Set(ref _isDragging, value);
        }

        public double LengthSeconds => (ClipEnd - ClipStart).TotalSeconds;

        /// <summary>The position as seconds from the start, as the time line's slider shows and sets it.</summary>
        public double PositionSeconds
        {
            get => (Position - ClipStart).TotalSeconds;
            set => SetPosition(ClipStart.AddSeconds(value), true);
        }

        /// <summary>Moves the position; with <paramref name="seek"/> the players follow it.</summary>
        public void SetPosition(DateTime position, bool seek)
        {
            Position = position;
            if (seek)
            {
                (IsDragging ? _dragPosition : _seekToPosition).OnNext(position);
            }
        }

        public void ClearClipsToDraw() => _dispatcher.Invoke(() => Clips.Clear());

        public void AddClipToDraw(ExportClipFileInfo clip) => _dispatcher.Invoke(() => Clips.Add(clip));

        public void Redraw() => NotifyPropertyChanged(nameof(Clips));
    }
}
