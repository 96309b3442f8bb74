using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Audio
{
    /// <summary>
    /// <see cref="IMediaPlayer"/> over WPF's <see cref="MediaPlayer"/>, which belongs to the UI thread: each call is
    /// dispatched to it.
    /// </summary>
    public class MediaPlayerWrapper : IMediaPlayer
    {
        private readonly Dispatcher _dispatcher;
        private MediaPlayer _player;
        private TaskCompletionSource<bool> _opening;

        public MediaPlayerWrapper()
        {
            _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            Invoke(() =>
            {
                _player = new MediaPlayer();
                _player.MediaOpened += (s, e) =>
                {
                    _opening?.TrySetResult(true);
                    MediaOpened?.Invoke(this, EventArgs.Empty);
                };
                _player.MediaFailed += (s, e) =>
                {
                    _opening?.TrySetResult(false);
                    MediaFailed?.Invoke(this, EventArgs.Empty);
                };
                _player.MediaEnded += (s, e) => MediaEnded?.Invoke(this, EventArgs.Empty);
            });
        }

        public event EventHandler MediaOpened;

        public event EventHandler MediaEnded;

        public event EventHandler MediaFailed;

        public Uri MediaSource => Invoke(() => _player.Source);

        public int TotalSeconds => Invoke(() => _player.NaturalDuration.HasTimeSpan ? (int)_player.NaturalDuration.TimeSpan.TotalSeconds : -1);

        public TimeSpan Position => Invoke(() => _player.Position);

        public Task<bool> OpenFromUIAsync(Uri source)
        {
            var opening = new TaskCompletionSource<bool>();
            Invoke(() =>
            {
                _opening?.TrySetResult(false);
                _opening = opening;
                _player.Open(source);
            });
            return opening.Task;
        }

        public void PlayFromUI()
        {
            Invoke(() => _player.Play());
        }

        public void StopFromUI()
        {
            Invoke(() => _player.Stop());
        }

        public void CloseFromUI()
        {
            Invoke(() =>
            {
                _opening?.TrySetResult(false);
                _opening = null;
                _player.Close();
            });
        }

        private void Invoke(Action action)
        {
            if (_dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                _dispatcher.Invoke(action);
            }
        }

        private T Invoke<T>(Func<T> func)
        {
            return _dispatcher.CheckAccess() ? func() : _dispatcher.Invoke(func);
        }
    }
}
