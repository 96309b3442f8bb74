/*
 * Pushes a stream time to a timestamp provider every 200 ms. Each value comes from the latest play
 * parameter and the clock. Starting again cancels the earlier schedule, and passing a null
 * imageable stops pushing. Dispose cancels whatever schedule is active.
 */
using System;
using System.Reactive.Concurrency;
using NodaTime;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public class TimestampSpoofer : IDisposable
    {
        private readonly IScheduler _scheduler;
        private readonly IClock _clock;
        private readonly ITimestampProvider _timestampProvider;
        private IDisposable _timestampSchedule;

        public TimestampSpoofer(IScheduler scheduler, IClock clock, ITimestampProvider timestampProvider)
        {
            _timestampProvider = timestampProvider;
            _scheduler = scheduler;
            _clock = clock;
        }

        private IImageable Imageable { get; set; }

        public void Dispose()
        {
            _timestampSchedule?.Dispose();
        }

        public void StartTimestampUpdate(IImageable imageable, Func<PlayParameter> getLastPlayParameter)
        {
            Imageable = imageable;

            // The earlier schedule is disposed before anything else, so at most one periodic push
            // runs, even when this is called repeatedly or with null.
            _timestampSchedule?.Dispose();

            if (imageable == null) return;

            _timestampSchedule = _scheduler.SchedulePeriodic(
                TimeSpan.FromMilliseconds(200),
                () =>
                {
                    try
                    {
                        // getLastPlayParameter is called on every tick, so play parameter changes
                        // made after starting are picked up.
                        _timestampProvider.Push(new StreamTime(0, getLastPlayParameter().GetCurrentPlaybackTime(_clock)));
                    }
                    catch (Exception e)
                    {
                        // A failing tick is logged at debug level and swallowed, so the exception
                        // does not leave the scheduled action.
                        Log.DebugException(e);
                    }
                });
        }

    }
}
