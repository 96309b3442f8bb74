using elnoVex;
using elnoVex.utils;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.UI.Tucson.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
  ///
  /// A video event subscriber that can inject bad/duplicate handles into the system to simulate VXDs dying on the decoders
  ///
  public class FakeVideoEventSubscriber : VideoEventSubscriber
  {
    /// <summary>
    /// Nothing in the shown code ever adds to this map, so the lookup in VideoOut always finds no
    /// entry and every video out event injects an error.
    /// </summary>
    private readonly Dictionary<VideoInfo, IDisposable> _trackedVideos = new Dictionary<VideoInfo, IDisposable>();
    private static readonly VxdError ERROR = VxdError.VXD_CRASH;
    private static readonly TimeSpan RECOVERY_PERIOD = TimeSpan.FromSeconds(10.0);

    ///
    /// Constructor
    ///      
    public FakeVideoEventSubscriber(DecoderBase decoder, ILogger logger, NodaTime.IClock clock, IScheduler scheduler, ITimestampProvider timestampProvider)
      : base(decoder, logger, clock, scheduler, timestampProvider)
    { }

    ///
    /// Inject errors into the system in place of some video out events
    /// 
    /// See base class for params
    protected override void VideoOut(VideoEventArgs<VideoEvent> args)
    {
      // The real video out handling runs first, and the fake error is raised only after it has
      // finished.
      base.VideoOut(args);

      var newInfo = args.VideoInfo;
      var currentInfo = _trackedVideos.Keys.FirstOrDefault(info => info.VideoId == newInfo.VideoId);

      // An unseen video id and a known id that now has a different handle both take the same path
      // and get an error.
      if (currentInfo == null)
      {
        // The fake error reuses the incoming handle, so it points at the video that was just sent
        // out.
        ScheduleFakeRecoveryMessage(newInfo);
      }
      else if (currentInfo.Handle != newInfo.Handle)
      {
        ScheduleFakeRecoveryMessage(newInfo);
      }
    }

    ///
    /// Injects a fake error to the decoder
    /// 
    private void ScheduleFakeRecoveryMessage(VideoInfo info)
    {
      // Schedule an erroneous recovery (on the local machine)
      ((TombstoneEventInterface)this).OnVxdError("FAKE ERROR", ERROR, info.Handle);
    }
  }
}
