/*
 * Tooltip that shows the camera IP and, once the Tucson controller reports a non-zero resolution,
 * the resolution and frame rate formatted with PhoenixStrings. Opening it falls back to the
 * IP-only text when no usable detail exists, then asks the controller to refresh video
 * information, throttled to once per five seconds. The throttle timestamp moves only on a
 * successful read, and is reset to the epoch whenever the IP-only text is shown, so the next
 * opening retries at once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.UI.Tucson.Core;
using System.Windows;
using System.Windows.Controls;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Serenity.Interfaces;
using Duration = NodaTime.Duration;

namespace Dranetia.Phoenix.UI.Cell
{
    public class VideoInfoToolTip : ToolTip
    {
        /// <summary>
        /// Throttle window: opened at 103 s after an update at 100 s gives 3 s and is skipped; at
        /// 106 s it gives 6 s and refreshes.
        /// </summary>
        private static readonly Duration MinTimeBetweenUpdates = Duration.FromSeconds(5);
        private readonly IClock _clock;
        /// <summary>
        /// The Unix epoch start makes the first opening always pass the throttle check.
        /// </summary>
        private Instant _lastUpdateTime = Instant.FromUnixTimeSeconds(0);

        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
                                                                        "DataSource",
                                                                        typeof(ISerDataSource),
                                                                        typeof(VideoInfoToolTip));
        public ISerDataSource DataSource
        {
            get { return (ISerDataSource)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public static readonly DependencyProperty TucsonControllerProviderProperty = DependencyProperty.Register(
            "TucsonControllerProvider",
            typeof(IHaveTucsonController),
            typeof(VideoInfoToolTip));

        public IHaveTucsonController TucsonControllerProvider
        {
            get { return (IHaveTucsonController)GetValue(TucsonControllerProviderProperty); }
            set { SetValue(TucsonControllerProviderProperty, value); }
        }

        private string DataSourceIP
        {
            get { return DataSource?.IP ?? string.Empty; }
        }

        public VideoInfoToolTip()
            : this(SystemClock.Instance)
        {
        }

        /// <summary>
        /// Clock is injected so the throttle can be driven by a controlled clock; the parameterless
        /// constructor uses SystemClock.
        /// </summary>
        public VideoInfoToolTip(IClock clock)
        {
            _clock = clock;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            SetInitialText();
        }

        protected override void OnOpened(RoutedEventArgs e)
        {
            // A missing provider or controller yields null here, which is treated like a zero
            // resolution.
            var videoDetail = TucsonControllerProvider?.TucsonController?.GetVideoDetail();
            if (videoDetail == null || videoDetail.Resolution.Width == 0 || videoDetail.Resolution.Height == 0)
            {
                SetInitialText();
            }

            base.OnOpened(e);
            CheckIfVideoInfoShouldBeUpdated();
        }

        private void CheckIfVideoInfoShouldBeUpdated()
        {
            if (_clock.GetCurrentInstant() - _lastUpdateTime < MinTimeBetweenUpdates)
                return;

            // The task is handed to RunAsync instead of awaited, so OnOpened returns before the
            // new text is set.
            UpdateVideoInfo().RunAsync();
        }

        private async Task UpdateVideoInfo()
        {
            // With no controller this awaits a completed task and the null detail below resets to
            // the IP-only text.
            await (TucsonControllerProvider?.TucsonController?.UpdateVideoInformation(CancellationToken.None) ?? Task.CompletedTask);

            var videoDetail = TucsonControllerProvider?.TucsonController?.GetVideoDetail();
            if (videoDetail == null || videoDetail.Resolution.Width == 0 || videoDetail.Resolution.Height == 0)
            {
                SetInitialText();
                return;
            }

            // Stamped only after a usable detail, so a zero-resolution read does not block the
            // next attempt.
            _lastUpdateTime = _clock.GetCurrentInstant();
            Content = string.Format(
                PhoenixStrings.CameraNameToolTipTextFormat,
                DataSourceIP,
                videoDetail.Resolution.Width,
                videoDetail.Resolution.Height,
                videoDetail.FrameRate);
        }

        private void SetInitialText()
        {
            // Resetting to the epoch means the next OnOpened refreshes regardless of the last
            // successful update.
            _lastUpdateTime = Instant.FromUnixTimeSeconds(0);
            Content = string.Format(PhoenixStrings.InitialCameraNameToolTipTextFormat, DataSourceIP);
        }
    }
}
