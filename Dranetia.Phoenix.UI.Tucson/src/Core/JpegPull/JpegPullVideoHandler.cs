/*
 * Plays video by pulling JPEG frames. Each play request becomes a JpegPlayTask queued on a task
 * loop, and that task's action runs the base handler's play and the pull controller's play
 * together, blocking until both finish. The frame URI comes from the controller. Stepping,
 * downgrade and upgrade do nothing. Delete, reset and dispose also stop the controller's session.
 * The loop is started in the constructor, and every request waits for that start before it queues
 * its task.
 */
using System;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Transport;
using DataTypesExtensions = Dranetia.Phoenix.DataTypes.Extensions;

namespace Dranetia.Phoenix.UI.Tucson.Core.JpegPull
{
    public class JpegPullVideoHandler : VideoHandler
    {
        public JpegPullVideoHandler(
            IJpegPullController jpegPullController,
            IClock clock,
            VideoConfiguration videoConfiguration,
            ITaskLoop<JpegPlayTask> taskLoop,
            ITucsonConfig configuration,
            JpegPullMessageReceiver messageReceiver,
            VideoEndPoint endPoint,
            PlayParameter param) :
            base(configuration, param, clock, videoConfiguration, messageReceiver, endPoint)
        {
            JpegPullController = jpegPullController;
            PlayTaskLoop = taskLoop;
            // Started here so that PlayInternal can await StartTask before the first task is
            // added.
            PlayTaskLoop.Start();
        }

        protected IJpegPullController JpegPullController { get; }

        protected override Task<string> PrimaryUri => JpegPullController.FramePullUri();

        protected ITaskLoop<JpegPlayTask> PlayTaskLoop { get; }

        public override Task Play(PlayParameter param, bool waitForVideoOut = false)
        {
            return PlayInternal(param, waitForVideoOut);
        }

        public override Task Queue(PlayParameter param)
        {
            // Runs on the thread pool. It queues a play task that skips the base Play and waits
            // for AddTask to complete, then calls the base Queue and waits for that too.
            return Task.Run(() =>
            {
                PlayInternal(param, false, false).Wait();
                base.Queue(param).Wait();
            });
        } 

        private async Task PlayInternal(PlayParameter param, bool waitForVideoOut, bool callBase = true)
        {
            // The task loop runs this action. It blocks its thread on both tasks, so a failure in
            // either surfaces as an AggregateException from Wait.
            var playTask = new JpegPlayTask(() =>
            {
                Task baseTask = Task.CompletedTask;
                if (callBase)
                {
                    baseTask = base.Play(param, waitForVideoOut);
                }

                Task jpegPullTask = JpegPullController.Play(param);

                Task.WhenAll(baseTask, jpegPullTask).Wait();
            }, param, new System.Threading.CancellationTokenSource());

            // The loop must have started before a task is handed over. The returned task completes
            // when AddTask completes.
            await PlayTaskLoop.StartTask.ConfigureAwait(false);
            await PlayTaskLoop.AddTask(playTask).ConfigureAwait(false);
        }

        public override Task StepForward(Instant anchor)
        {
            return Task.CompletedTask;
        }

        public override Task StepBackward(Instant anchor)
        {
            return Task.CompletedTask;
        }

        public override Task Downgrade()
        {
            return Task.CompletedTask;
        }

        public override Task Upgrade()
        {
            return Task.CompletedTask;
        }

        public override async Task Delete()
        {
            // The base delete completes before the controller's session is stopped.
            await base.Delete().ConfigureAwait(false);
            await JpegPullController.StopSession().ConfigureAwait(false);
        }

        public override Task Reset()
        {
            // The session stop and the base reset run concurrently, and the result completes when
            // both are done.
            return Task.WhenAll(JpegPullController.StopSession(), base.Reset());
        }

        protected override async Task OnAdded()
        {
            var playParameter = LastRequestedPlayParameter;
            // When the last requested speed is exactly 0, Pause is called at that request's anchor
            // before the base OnAdded runs. A null parameter compares unequal to 0 and skips this
            // step.
            if (playParameter?.Speed == 0d)
            {
                await Pause(LastRequestedPlayParameter.Anchor).ConfigureAwait(false);
            }

            await base.OnAdded().ConfigureAwait(false);
        }

        public override Task EnterGap()
        {
            return JpegPullController.EnterGap();
        }

        public override Task DisposeAsync()
        {
            // The session stop is handed to RunAsync rather than awaited. The loop is then
            // disposed, and only the base dispose task is returned.
            JpegPullController.StopSession().RunAsync();
            PlayTaskLoop.Dispose();

            return base.DisposeAsync();
        }
    }
}
