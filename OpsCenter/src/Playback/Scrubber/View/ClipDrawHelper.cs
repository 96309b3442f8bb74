/*
 * Turns the view model's recorded clips, plus any pixel-search clips set on the scrubber, into
 * coloured rectangles on the scrubber's clip canvases. DrawClips always clears both canvases and
 * rebuilds them, converting each clip's start and end times to pixels through the scrubber. The
 * clip kind chooses the canvas, vertical placement, height, brush and z-index. While drawing, any
 * clip that covers the view model's StartRange also recolours the scrubber's start cap, which
 * otherwise shows the no-recording brush.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// Helper that handles drawing of clips to the playback scrubber.
    /// </summary>
    public class ClipDrawHelper : ScrubberHelperUI
    {
        #region Fields
        
        /// <summary>
        /// Audio clips go on their own canvas. Every other clip, pixel-search ones included, shares
        /// the main clip canvas.
        /// </summary>
        private readonly Canvas _clipsCanvas;
        private readonly Canvas _audioClipsCanvas;

        /// <summary>
        /// Heights come from resources once at construction. The full track height is also the
        /// baseline: shorter bars are bottom-aligned by setting their top to track height minus bar
        /// height.
        /// </summary>
        private readonly double _rectangleHeight; // Height of the rectangle visual shown.
        private readonly double _lowFramerateHeight; // Height of the rectangle visual shown.
        private readonly double _audioHeight; // Height of the rectangle visual shown.
        private readonly double _pixelSearchHeight; // Height of the rectangle visual shown.

        /// <summary>
        /// Brushes are looked up once. A missing resource leaves a null brush, and a rectangle
        /// filled with it is not painted.
        /// </summary>
        private readonly Brush _alarmBrush;
        private readonly Brush _timedBrush;
        private readonly Brush _motionBrush;
        private readonly Brush _analyticBrush;
        private readonly Brush _manualBrush;

        private readonly Brush _noRecordedBrush;
        private readonly Brush _audioBrush;
        private readonly Brush _pixelSearchBrush;
        private readonly Brush _pixelSearchStrokeBrush;

        #endregion

        public ClipDrawHelper(PlaybackScrubberV2 playbackScrubber) : base(playbackScrubber)
        {
            _clipsCanvas = PlaybackScrubber.clipsCanvas;
            _audioClipsCanvas = PlaybackScrubber.audioClipsCanvas;

            _rectangleHeight = (double)base.FindResource("TrackBarExpandedHeight");
            _lowFramerateHeight = (double)base.FindResource("TrackBarLowFramerateHeight");
            _audioHeight = (double)base.FindResource("TrackBarAudioHeight");
            _pixelSearchHeight = (double)base.FindResource("TrackBarPixelSearchHeight");

            _alarmBrush = base.FindResource("ClipTypeAlarmBrush") as Brush;
            _timedBrush = base.FindResource("ClipTypeTimedBrush") as Brush;
            _motionBrush = base.FindResource("ClipTypeMotionBrush") as Brush;
            _manualBrush = base.FindResource("ClipTypeManualBrush") as Brush;
            _analyticBrush = base.FindResource("ClipTypeAnalyticBrush") as Brush;
            _noRecordedBrush = base.FindResource("ScrubberNoRecordedVideoBackgroundBrush") as Brush;
            _audioBrush = base.FindResource("ClipTypeAudioBrush") as Brush;
            _pixelSearchBrush = base.FindResource("ClipTypePixelSearchBrush") as Brush;
            _pixelSearchStrokeBrush = base.FindResource("ColorD3Brush") as Brush;
        }

        /// <summary>
        /// Draw all clips from the ViewModel, from scratch: both clip canvases are cleared first,
        /// so no stale or duplicate rectangles stay.
        /// </summary>
        public void DrawClips()
        {
            // Clearing first means each call fully replaces the previous drawing. The
            // null-conditional allows a scrubber template without an audio canvas.
            _clipsCanvas.Children.Clear();
            _audioClipsCanvas?.Children.Clear();

            if (PlaybackScrubber.startCap == null)
            {
                Log.Debug("null startCap");
                return;
            }

            // The cap is reset before any clip is drawn, so it shows the no-recording brush unless
            // a clip covering StartRange sets it again in DrawClip.
            PlaybackScrubber.startCap.Fill = _noRecordedBrush;
            if (ViewModel != null && ViewModel.Clips != null)
            {
                try
                {
                    // Union drops duplicate clips by default equality. An exception anywhere in
                    // building or drawing this list stops the remaining clips from being drawn and
                    // is only logged.
                    var drawableClips = ViewModel.Clips.Union(PlaybackScrubber.PixelSearchClips ?? Enumerable.Empty<ClipModelBase>()).ToList();
                    foreach (var clip in drawableClips)
                    {
                        DrawClip(clip);
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }
        }

        #region private methods

        /// <summary>
        /// Draw the given clip on the scrubber.
        /// </summary>
        /// <param name="model">The clip to draw.</param>
        private void DrawClip(IClipModel model)
        {
            if (ViewModel == null || PlaybackScrubber == null || model == null)
            {
                return;
            }

            try
            {

                Rectangle clip = new Rectangle();

                // Width is the pixel span between start and end. For example, start at pixel 120
                // and end at pixel 180 give a 60-pixel rectangle at left 120.
                double left = PlaybackScrubber.DateTimeToPixel(model.StartTime);
                double right = PlaybackScrubber.DateTimeToPixel(model.EndTime);

                Canvas.SetLeft(clip, left);

                clip.Width = right - left;

                // The order of these checks matters. Any audio clip goes to the audio canvas
                // whatever its framerate. A Low framerate clip gets the short bar even if it is a
                // pixel-search clip. Only then does the pixel-search style apply.
                if (model is AudioClipModel)
                {
                    // Example: with a 20-pixel track and a 6-pixel audio height, the bar sits at
                    // top 14, so its bottom lines up with the full-height clips.
                    Canvas.SetTop(clip, _rectangleHeight - _audioHeight);
                    clip.Height = _audioHeight;

                    _audioClipsCanvas.Children.Add(clip);
                }
                else if (model.Framerate == Serenity.Interfaces.RecordFramerate.Low)
                {
                    Canvas.SetTop(clip, _rectangleHeight - _lowFramerateHeight);
                    clip.Height = _lowFramerateHeight;

                    _clipsCanvas.Children.Add(clip);
                }
                else if (model is PixelSearchClipModel)
                {
                    // The pixel-search bar starts one pixel above the canvas and has a 1-pixel
                    // outline.
                    Canvas.SetTop(clip, -1);
                    clip.Height = _pixelSearchHeight;
                    clip.Stroke = _pixelSearchStrokeBrush;
                    clip.StrokeThickness = 1;
                    _clipsCanvas.Children.Add(clip);
                }
                else
                {
                    Canvas.SetTop(clip, 0);
                    clip.Height = _rectangleHeight;

                    _clipsCanvas.Children.Add(clip);
                }

                // Tag holds the model.
                clip.Tag = model;
                clip.Fill = GetClipBackground(model);

                // The z-index decides which clip shows on top where rectangles overlap on the same
                // canvas.
                Panel.SetZIndex(clip, GetClipZIndex(model));

                //Update the color of the starting cap
                if (ViewModel.StartRange >= model.StartTime && ViewModel.StartRange <= model.EndTime)
                {
                    // If several clips cover StartRange, the last one drawn sets the cap colour.
                    PlaybackScrubber.startCap.Fill = clip.Fill;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Get the appropriate background for the given clip type.
        /// </summary>
        /// <param name="model">The clip to get the background for.</param>
        /// <returns>The clips background color.</returns>
        private Brush GetClipBackground(IClipModel model)
        {
            // Audio and pixel-search clips are coloured by kind before ClipType is looked at, so
            // their ClipType never affects the fill.
            if (model is AudioClipModel)
            {
                return _audioBrush;
            }

            if (model is PixelSearchClipModel)
            {
                return _pixelSearchBrush;
            }

            // Timed clips and any ClipType value not listed here share the timed brush.
            switch (model.ClipType)
            {
                case Serenity.Interfaces.ClipType.Alarm:
                    return _alarmBrush;
                case Serenity.Interfaces.ClipType.Motion:
                    return _motionBrush;
                case Serenity.Interfaces.ClipType.Manual:
                    return _manualBrush;
                case Serenity.Interfaces.ClipType.Analytic:
                    return _analyticBrush;
                case Serenity.Interfaces.ClipType.Timed:
                default:
                    return _timedBrush;
            }
        }

        /// <summary>
        /// Get the appropriate z-index for the given clip type.
        /// </summary>
        /// <param name="model">The clip to get the z-index for.</param>
        /// <returns>The grid z-index for this clip.</returns>
        private int GetClipZIndex(IClipModel model)
        {
            // Stacking order from top to bottom: pixel search 6, audio 5, alarm 4, analytic 3,
            // motion 2, manual 1, then timed and unlisted types 0. Pixel-search and audio clips
            // rank by kind, whatever their ClipType.
            if (model is PixelSearchClipModel)
            {
                return 6;
            }

            if (model is AudioClipModel)
            {
                return 5;
            }

            switch (model.ClipType)
            {
                case Serenity.Interfaces.ClipType.Alarm:
                    return 4;
                case Serenity.Interfaces.ClipType.Analytic:
                    return 3;
                case Serenity.Interfaces.ClipType.Motion:
                    return 2;
                case Serenity.Interfaces.ClipType.Manual:
                    return 1;
                case Serenity.Interfaces.ClipType.Timed:
                default:
                    return 0;
            }
        }

        #endregion
    }
}
