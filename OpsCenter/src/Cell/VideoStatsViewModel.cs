/*
 * Exposes video statistics for one cell, polling the Tucson controller every five seconds while
 * Visibility is Visible. Each poll first refreshes VideoDetail if the stream was flagged as
 * changed, then fetches VideoStatistics. A returned value replaces Stats, which raises change
 * notifications for all the properties derived from it. ConfiguredBitrate joins the DataInterfaces
 * list with the stream index in the current statistics. Polling runs through a scheduler
 * subscription that StopPolling and Dispose release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows;
using JetBrains.Annotations;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Extensions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Cell
{
  public class VideoStatsViewModel : NotifyPropertyChangedBase, IDisposable
  {
    private static readonly TimeSpan POLL_INTERVAL = TimeSpan.FromSeconds(5.0);
    private readonly IHaveTucsonController _tucsonControllerProvider;
    private readonly IScheduler _scheduler;
    private readonly ILogger _logger;
    /// <summary>
    /// Starts as Disposable.Empty so StopPolling can dispose before any subscription exists.
    /// </summary>
    private IDisposable _pollSubscription = Disposable.Empty;
    private Visibility _visibility;
    private IReadOnlyList<ISerDataInterface> _dataInterfaces;
    /// <summary>
    /// Zeroed placeholder so the getters return values before the first successful poll.
    /// </summary>
    private VideoStatistics _stats = new VideoStatistics(0, 0, false, 0, 0, false, null, 0, null, null);
    /// <summary>
    /// Re-entrancy guard: a scheduler tick that arrives while an earlier poll is still awaiting
    /// returns at once instead of overlapping it.
    /// </summary>
    private bool _inAPoll;
    /// <summary>
    /// Starts true so the first poll also loads VideoDetail.
    /// </summary>
    private bool _hasStreamChanged = true;
    private VideoDetail _videoDetail;

    public VideoStatsViewModel(IHaveTucsonController tucsonControllerProvider, IScheduler scheduler, IConfigurationProvider configProvider, [NotNull] ILogger logger)
    {
      this._tucsonControllerProvider = tucsonControllerProvider;
      this._scheduler = scheduler;
      this._logger = logger;
      this._visibility = Visibility.Hidden;
      // A missing configuration or missing flag both give false.
      bool? nullable = configProvider.GetOpsCenterConfiguration()?.EnableGpuDecoding;
      this.IsGpuAccelerationEnabledInConfig = nullable.HasValue && nullable.GetValueOrDefault();
    }

    public Visibility Visibility
    {
      get { return this._visibility; }
      set
      {
        this.Set<Visibility>(ref this._visibility, value, nameof (Visibility));
        // Runs on every assignment, so setting Visible again restarts polling with an immediate
        // poll; Hidden and Collapsed both stop it.
        if (this.IsVisible)
          this.StartPolling();
        else
          this.StopPolling();
      }
    }

    public bool IsGpuAccelerationEnabledInConfig { get; }

    private VideoStatistics Stats
    {
      get { return this._stats; }
      set
      {
        this._stats = value;
        // Names must match the property names; IsLive is read from the controller, not Stats, and
        // is re-announced on each stats update.
        this.NotifyPropertyChanged("ConfiguredBitrate");
        this.NotifyPropertyChanged("BitsPerSecond");
        this.NotifyPropertyChanged("NumberOfLostPackets");
        this.NotifyPropertyChanged("IsGpuAccelerationActive");
        this.NotifyPropertyChanged("StreamIndex");
        this.NotifyPropertyChanged("IsKeyFrameOnly");
        this.NotifyPropertyChanged("IsLive");
        this.NotifyPropertyChanged("CallupTiming");
        this.NotifyPropertyChanged("PipelineLatencyMSec");
        this.NotifyPropertyChanged("Framerates");
        this.NotifyPropertyChanged("DisplayJitter");
      }
    }

    public int BitsPerSecond
    {
      get { return (int)this.Stats.BitsPerSecond; }
    }

    public int StreamIndex
    {
      get { return this.Stats.StreamIndex; }
    }

    public bool IsKeyFrameOnly
    {
      get { return this.Stats.IsKeyFrameOnly; }
    }

    public bool IsLive
    {
      // With no controller the cell is reported as live.
      get { return this._tucsonControllerProvider.TucsonController?.IsLive() ?? true; }
    }

    public int NumberOfLostPackets
    {
      get { return (int)this.Stats.NumberOfLostPackets; }
    }

    public VideoDetail VideoDetail
    {
      get { return this._videoDetail; }
      set
      {
        this._videoDetail = value;
        this.NotifyPropertyChanged();
      }
    }

    public bool IsGpuAccelerationActive
    {
      get { return this.Stats.IsGpuAccelerationActive; }
    }

    public CallupTiming CallupTiming
    {
      get { return this.Stats.CallupTiming; }
    }

    public Framerates Framerates
    {
      get { return this.Stats.Framerates; }
    }

    public DisplayJitter DisplayJitter
    {
      get { return this.Stats.DisplayJitter; }
    }

    public int PipelineLatencyMSec
    {
      get { return (int)this.Stats.PipelineLatencyInMSec; }
    }

    public IReadOnlyList<ISerDataInterface> DataInterfaces
    {
      private get { return this._dataInterfaces; }
      set
      {
        this._dataInterfaces = value;
        this.NotifyPropertyChanged(nameof (DataInterfaces));
        this.NotifyPropertyChanged(nameof (ConfiguredBitrate));
      }
    }

    public int? ConfiguredBitrate
    {
      get
      {
        var dataInterfaces = this.DataInterfaces;
        if (dataInterfaces == null)
          return new int?();
        // ElementAtOrDefault gives null past the end: with two interfaces, StreamIndex 1 yields
        // the second's Bitrate and StreamIndex 2 yields no value.
        var dataInterface = dataInterfaces.ElementAtOrDefault<ISerDataInterface>(this.Stats.StreamIndex);
        return dataInterface != null ? dataInterface.Bitrate : new int?();
      }
    }

    /// <summary>
    /// Only sets the flag; the VideoDetail refresh happens on the next poll.
    /// </summary>
    public void OnStreamChanged()
    {
      this._hasStreamChanged = true;
    }

    private void StartPolling()
    {
      this.StopPolling();
      this._hasStreamChanged = true;
      this._pollSubscription = this._scheduler.SchedulePeriodic(VideoStatsViewModel.POLL_INTERVAL, new Action(this.Poll));
      // Immediate poll so the view does not wait a full interval for the first numbers.
      this.Poll();
    }

    /// <summary>
    /// async void, so all failures are caught and logged here; nothing is reported to the
    /// scheduler.
    /// </summary>
    private async void Poll()
    {
      if (this._inAPoll)
        return;
      try
      {
        this._inAPoll = true;
        if (this._hasStreamChanged)
        {
          // Cleared before the await so an OnStreamChanged arriving during the refresh is kept for
          // the next poll.
          this._hasStreamChanged = false;
          await this.UpdateVideoInformation();
        }
        // Null when there is no controller; an empty result is matched with no action, so only a
        // returned value replaces Stats.
        Task<Functional.Option.Option<VideoStatistics>> task = this._tucsonControllerProvider.TucsonController?.GetVideoStats(true);
        if (task == null)
          this._logger.Warn("Could not poll for stats.");
        else
          (await task).Match((Action) null, new Action<VideoStatistics>(stats => this.Stats = stats));
      }
      catch (Exception ex)
      {
        this._logger.Warn("Could not poll for stats: " + ex.Message);
      }
      finally
      {
        // Cleared in finally so a thrown poll does not block every later one.
        this._inAPoll = false;
      }
    }

    private async Task UpdateVideoInformation()
    {
      var task = this._tucsonControllerProvider.TucsonController?.UpdateVideoInformation(new System.Threading.CancellationToken()) ?? Task.CompletedTask;
      await task;
      // Re-reads the controller after the await; a controller gone by then sets VideoDetail to
      // null.
      this.VideoDetail = this._tucsonControllerProvider.TucsonController?.GetVideoDetail();
    }

    private void StopPolling()
    {
      this._pollSubscription.Dispose();
    }

    public bool IsVisible
    {
      get { return this.Visibility == Visibility.Visible; }
    }

    public void Dispose()
    {
      this.StopPolling();
    }
  }
}
