/*
 * Watches one video source and raises change notifications when its visual resizes or changes
 * visibility, when its crop data changes, or when a video update is requested, with one initial
 * notification when listening starts. It keeps its own reference to the source's layer so the base
 * class can tell whether the source is being dragged. During a drag the base drops each
 * notification and a 10 ms one-shot timer retries it. The retries repeat until dragging stops, and
 * then one notification goes out.
 */
using System;
using System.Windows;
using System.Timers;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Tucson.SourceManagers
{
    public class VideoSourceManager : SourceManager<IVideoable>
    {
        private ILayer _layer;
        private Timer _currentChangeDelayTimer;

        protected override void ListenForChanges(IVideoable source)
        {
            // Captured before the initial snapshot because Layer, which IsSourceDragging reads,
            // returns this field.
            _layer = source.Layer;
            OnChangeDetected();

            source.Visual.SizeChanged += Source_Changed;
            source.Visual.IsVisibleChanged += Source_Changed;
            source.UpdateRequested += SourceUpdateRequested;
            source.CropDataChanged += Source_Changed;
        }

        private void SourceUpdateRequested(object sender, UpdateRequestedEventArgs e)
        {
            // Only requests that include the Video bit publish; graphic-only requests are ignored
            // here.
            if ((e.UpdateType & UpdateRequestedEventArgs.UpdateTypes.Video) == UpdateRequestedEventArgs.UpdateTypes.Video)
            {
                OnChangeDetected();
            }
        }

        /// <summary>
        /// IsVisibleChanged needs this overload because DependencyPropertyChangedEventArgs is not
        /// an EventArgs; SizeChanged binds to the EventArgs one.
        /// </summary>
        private void Source_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnChangeDetected();
        }

        private void Source_Changed(object sender, EventArgs e)
        {
            OnChangeDetected();
        }


        protected override void IgnoreChanges()
        {
            Source.Visual.SizeChanged -= Source_Changed;
            Source.Visual.IsVisibleChanged -= Source_Changed;
            Source.UpdateRequested -= SourceUpdateRequested;
            Source.CropDataChanged -= Source_Changed;

            // Stops a pending drag retry so no retry fires after the source is released.
            if (_currentChangeDelayTimer != null)
            {
                _currentChangeDelayTimer.Stop();
                _currentChangeDelayTimer.Dispose();
            }            

            // Clearing Source here makes OnChangeDetected do nothing even before the base class
            // resets it.
            Source = null;
            _layer = null;
        }

        protected override ILayer Layer => _layer;

        protected override void OnChangeDetected()
        {
            base.OnChangeDetected();

            // Checked after the base call: if dragging, the base has already dropped this
            // notification and the timer retries it later.
            if (IsSourceDragging)
            {
                StartNewChangeDelayTimer();
            }
        }

        private void StartNewChangeDelayTimer()
        {
            // Only one retry timer exists at a time, and a newer change replaces the pending one.
            if (_currentChangeDelayTimer != null)
            {
                _currentChangeDelayTimer.Stop();
                _currentChangeDelayTimer.Dispose();
            }

            _currentChangeDelayTimer = new Timer(10);  //We need to send updates after a drag slows/stops
            // AutoReset off makes the timer fire once; the retry starts the next timer itself if
            // the drag is still going.
            _currentChangeDelayTimer.AutoReset = false;
            // Elapsed runs on a thread-pool thread, and IsSourceDragging reaches the layer through
            // the application dispatcher.
            _currentChangeDelayTimer.Elapsed += (s, e) => OnChangeDetected();

            try
            {
                // An ObjectDisposedException from Start is ignored, and no retry happens in that
                // case.
                _currentChangeDelayTimer.Start();
            }
            catch (ObjectDisposedException)
            {
            }
        }
       
    }
}
